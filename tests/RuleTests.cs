/*
 * Each test checks one rule that the user jobs rely on. It either edits the sample content before
 * start (through Edit or App.Hotels) or calls components directly, then reads screen dumps, log
 * counts, saved files or transform angles. Images of different sizes stand in for tiles, so the
 * size shown on a sphere tells which file landed there.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
	const string Menu = "wait 8";

	/// <summary>
	/// Parses the file, lets the test change the token in place, then writes it back indented.
	/// </summary>
	static void Edit(string file, System.Action<JToken> change)
	{
		JToken json = JToken.Parse(File.ReadAllText(file));
		change(json);
		File.WriteAllText(file, json.ToString());
	}

	[Fact]
	public void EachTileGoesToTheSlotOfTheDigitInItsPathInItsResolutionsArray()
	{
		using (App app = new App(content =>
		{
			Edit(Path.Combine(content, "panos", "p2.json"), json =>
			{
				JArray parts = (JArray)json["panoParts"];
				// The tiles are reordered as 3, 1, 4, 2, so their array order no longer matches
				// the digits in their paths.
				json["panoParts"] = new JArray(parts[2], parts[0], parts[3], parts[1]);
			});
			string hd = Path.Combine(content, "panos", "p2", "HD");
			File.Copy(Path.Combine(content, "panos", "hotspots", "p1.png"), Path.Combine(hd, "part1.png"), true);
			File.Copy(Path.Combine(content, "thumbnails", "hotel01.png"), Path.Combine(hd, "part2.png"), true);
			// HD tiles 1 to 3 become 16x16, 32x32 and 64x32 images, and tile 4 keeps its 128x64,
			// so each sphere's size shows which file it got.
			File.Copy(Path.Combine(content, "panos", "p2", "SD", "part1.png"), Path.Combine(hd, "part3.png"), true);
		}))
		{
			string screen = app.Run(Menu, "look Thumbnail_Les Lilas", "magnet", "wait 4", "screen");
			Assert.Contains("Sphere1: _Texture1 MenuBackground 2048x1024, _Texture2 16x16, blend 1\n", screen);
			Assert.Contains("Sphere2: _Texture1 MenuBackground 2048x1024, _Texture2 32x32, blend 1\n", screen);
			Assert.Contains("Sphere3: _Texture1 MenuBackground 2048x1024, _Texture2 64x32, blend 1\n", screen);
			Assert.Contains("Sphere4: _Texture1 MenuBackground 2048x1024, _Texture2 128x64, blend 1\n", screen);
		}
	}

	[Fact]
	public void VersionFileIsWrittenWhenMissingOrChangedAndThenAsksForADownload()
	{
		using (App app = new App())
		{
			// Lets the scene objects come into being before one is looked up.
			app.Run("wait 0.1");
			PanoramaManager panoramaManager = App.Get<PanoramaManager>("[PanoramaManager]");
			PanoramaContainer pano = new PanoramaContainer { id = "p9", version = 3 };
			string version = Path.Combine(app.Data, "panos", "p9", "Version.txt");
			Directory.CreateDirectory(Path.GetDirectoryName(version));
			// No Version.txt yet, so it is written with "3" and a download is asked for; the same
			// version next gives false, and version 4 rewrites the file and asks again.
			Assert.True(panoramaManager.isPanoNeedToBeDownloaded(pano));
			Assert.Equal("3", File.ReadAllText(version));
			Assert.False(panoramaManager.isPanoNeedToBeDownloaded(pano));
			pano.version = 4;
			Assert.True(panoramaManager.isPanoNeedToBeDownloaded(pano));
			Assert.Equal("4", File.ReadAllText(version));
		}
	}

	[Fact]
	public void NothingIsWrittenOutsideTheDataFolder()
	{
		using (App app = new App(content =>
		{
			File.Copy(Path.Combine(content, "panos", "p2.json"), Path.Combine(content, "outside.json"));
			// outside.json sits one folder above panos, and evil.json's id climbs two folders up.
			File.WriteAllText(Path.Combine(content, "panos", "evil.json"), File.ReadAllText(Path.Combine(content, "panos", "p2.json")).Replace("\"id\": \"p2\"", "\"id\": \"../../evil\""));
			Edit(Path.Combine(content, "hotels.json"), hotels =>
			{
				hotels[0]["linkedURL"] = "/../outside.json";
				hotels[1]["linkedURL"] = "/panos/evil.json";
			});
		}))
		{
			string parent = Path.GetDirectoryName(app.Data);
			app.Run(Menu, "look Thumbnail_Les Lilas", "magnet", "wait 4");
			Assert.Equal(SceneManager.SceneStatus.Pano, App.Status);
			// The escaping link still opens a panorama, yet no copy of the file lands beside the
			// data folder.
			Assert.False(File.Exists(Path.Combine(parent, "outside.json")));
			string screen = app.Run("look HomeButton", "magnet", "wait 1.5", "look Thumbnail_Le Phare", "magnet", "look", "wait 1", "screen");
			Assert.Equal(SceneManager.SceneStatus.Menu, App.Status);
			// The climbing id ends like a failed download: the app stays on the menu, shows the
			// message and creates no folder.
			Assert.Contains("no-connection message: shown", screen);
			Assert.False(Directory.Exists(Path.Combine(parent, "evil")));
		}
	}

	[Fact]
	public void ShortPagesTakeTheLayoutAndLabelAnglesOfTheirOwnCount()
	{
		// 20 hotels in C0 make pages of 9, 9 and 2; C1's 5 fit on one page.
		using (App app = new App(content => App.Hotels(content, 20, 5)))
		{
			app.Run(Menu);
			Transform grid = GameObject.Find("ThumbnailGrid").transform;
			Assert.Equal(new[] { 9, 9, 2, 5 }, grid.Cast<Transform>().Select(page => page.Cast<Transform>().Count()));
			Transform lastPage = grid.Cast<Transform>().ElementAt(2);
			// A two-tile page places its tiles at -15 and 15 degrees of yaw.
			Assert.Equal(new[] { -15f, 15f }, lastPage.Cast<Transform>().Select(tile => tile.GetComponent<InitOrientation>().InitEulerOrientation.y));
			Transform country = GameObject.Find("FatherCountry").transform, logo = GameObject.Find("FatherSolvatorHotelLogo").transform;
			Assert.Equal(new[] { -30f, 45f }, new[] { country.localEulerAngles.x, logo.localEulerAngles.x });
			// Two page turns, 0.6 s apart to clear the trigger lock, reach C0's two-tile page; the
			// next turn reaches C1's five-tile page with its own angles.
			app.Run("look RightButton", "magnet", "wait 0.6", "magnet", "wait 1", "look");
			Assert.Equal(new[] { 0f, 20f }, new[] { country.localEulerAngles.x, logo.localEulerAngles.x });
			app.Run("look RightButton", "magnet", "wait 1", "look");
			Assert.Equal(new[] { -20f, 35f }, new[] { country.localEulerAngles.x, logo.localEulerAngles.x });
		}
	}

	[Fact]
	public void WithOneCountryOfOnePageBothSideLabelsNameItAndPagingKeepsThePage()
	{
		using (App app = new App(content => App.Hotels(content, 1)))
		{
			string screen = app.Run(Menu, "screen");
			// With a single page, both side labels name that country, and paging either way comes
			// back to it.
			Assert.Contains("text NextCountryText in FatherCountry: C0\ntext PreviousCountryText in FatherCountry: C0\n", screen);
			Assert.Contains("thumbnails: Thumbnail_H0_1\n", app.Run("look RightButton", "magnet", "look", "wait 1.5", "screen"));
			Assert.Contains("thumbnails: Thumbnail_H0_1\n", app.Run("look LeftButton", "magnet", "look", "wait 1.5", "screen"));
		}
	}

	[Fact]
	public void ABlendStoppedMidwayGoesOnFromWhereItStood()
	{
		using (App app = new App())
		{
			app.Run("wait 0.1");
			SwitchToNextPano blend = App.Get<SwitchToNextPano>("Spheres");
			// A blend starts towards the panorama and is reversed after 0.3 s; it must settle at
			// 0, and the mirrored run must settle at 1.
			blend.MenuToPano();
			app.Run("wait 0.3");
			blend.PanoToMenu();
			app.Run("wait 1.1");
			Assert.Equal(0f, blend.value);
			blend.value = 1f;
			blend.PanoToMenu();
			app.Run("wait 0.3");
			blend.MenuToPano();
			app.Run("wait 1.1");
			Assert.Equal(1f, blend.value);
		}
	}

	[Fact]
	public void DwellRestartsWhenTheGazeMovesAndWaitsWhileTheNoConnectionMessageIsUp()
	{
		using (App app = new App())
		{
			// 1.5 s on each button doesn't fire, because moving the gaze restarts the dwell; 0.7 s
			// more on LeftButton, 2.2 s in all, fires once.
			app.Run(Menu, "look RightButton", "wait 1.5", "look LeftButton", "wait 1.5");
			Assert.Equal(0, app.Count("NextThumbnail") + app.Count("PreviousThumbnail"));
			app.Run("wait 0.7", "look");
			Assert.Equal(1, app.Count("PreviousThumbnail"));

			SceneManager sceneManager = App.Get<SceneManager>("[SceneManager]");
			// The ten-second message is started directly; 9 s of dwell while it is up gives
			// nothing, and 3.2 s more gives one page turn.
			sceneManager.StartCoroutine(sceneManager.HideMessageInternetAfter10());
			app.Run("look RightButton", "wait 9");
			Assert.Equal(0, app.Count("NextThumbnail"));
			app.Run("wait 3.2");
			Assert.Equal(1, app.Count("NextThumbnail"));
		}
	}

	[Fact]
	public void OneTriggerIsUsedPerHitAndTheNextWaitsForTheHalfSecondLock()
	{
		using (App app = new App())
		{
			app.Run(Menu, "look RightButton");
			// GetTriggerEvent and then a click give two triggers for one gaze, but only one page
			// turn.
			GameObject.Find("[SceneManager]").SendMessage("GetTriggerEvent");
			app.Run("click");
			Assert.Equal(1, app.Count("NextThumbnail"));
			// A further trigger inside the lock doesn't page at once; by 0.6 s a second
			// NextThumbnail has been logged.
			app.Run("magnet", "wait 0.3");
			Assert.Equal(1, app.Count("NextThumbnail"));
			app.Run("wait 0.3");
			Assert.Equal(2, app.Count("NextThumbnail"));
		}
	}
}
