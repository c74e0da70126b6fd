/*
 * Each test starts an App over a fresh copy of the sample content, types command lines into it
 * through App.Run ("wait", "look", "magnet", "click", "tilt", "offline", "screen" and so on) and
 * checks the printed screen dump, counts of log lines or scene objects found by name. A few tests
 * share one data folder between two App instances in turn, so the second run sees what the first
 * one saved. Tests run one after another, which is why process-wide state such as the UI culture
 * can be swapped for a single test.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test a job, typed as a user would.</summary>
public class JobTests
{
	/// <summary>
	/// Eight seconds of simulated time: enough for the intro to give way to the menu, as the first
	/// test checks.
	/// </summary>
	const string Menu = "wait 8";
	/// <summary>
	/// Gaze at the hotel's thumbnail, trigger it with the magnet, then give the panorama four
	/// seconds to download and blend in.
	/// </summary>
	static readonly string[] OpenLilas = { "look Thumbnail_Les Lilas", "magnet", "wait 4" };

	/// <summary>
	/// CurrentUICulture is process-wide, so it is put back in finally even when an assertion inside
	/// the test throws.
	/// </summary>
	static void InFrench(Action test)
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
		try { test(); }
		finally { CultureInfo.CurrentUICulture = culture; }
	}

	[Fact]
	public void StartShowsTheIntroThenTheMenuInStereo()
	{
		using (App app = new App())
		{
			// Checked after one second, before Menu's eight further seconds bring up the menu.
			Assert.Contains("intro: shown", app.Run("wait 1", "screen"));
			string screen = app.Run(Menu, "screen");
			Assert.Equal(SceneManager.SceneStatus.Menu, App.Status);
			// Stereo is the starting mode: two eye cameras, with VR mode and distortion both on.
			Assert.Contains("cameras: Main Camera Left, Main Camera Right; VR mode on; distortion on", screen);
			Assert.Contains("intro: hidden", screen);
			Assert.Contains("thumbnails: Thumbnail_Les Lilas, Thumbnail_Le Phare, Thumbnail_La Bastide,", screen);
		}
	}

	[Fact]
	public void GridHasPagesOfNinePerCountryWithLabelsAndFrenchDescriptions()
	{
		// The App is created inside InFrench so the culture is already French when the program
		// starts and reads it.
		InFrench(() =>
		{
			using (App app = new App())
			{
				string screen = app.Run(Menu, "screen");
				// France comes first with two pages, so "next" still names France; "previous"
				// wraps to Spain, the last country.
				Assert.Contains("text CountryText in FatherCountry: France\ntext NextCountryText in FatherCountry: France\ntext PreviousCountryText in FatherCountry: Spain\n", screen);
				Assert.Contains("text Description in ThumbnailPrefab_Les Lilas: Les Lilas, vue panoramique", screen);
				Assert.Equal(9, screen.Split('\n').First(l => l.StartsWith("thumbnails:")).Split(',').Length);
				Transform grid = GameObject.Find("ThumbnailGrid").transform;
				// Pages are children of ThumbnailGrid, named by country and page index: France's
				// 11 hotels split 9 + 2, while Italy's 3 and Spain's 1 each fit on one page.
				Assert.Equal(new[] { "Hotel_In_France_Group_0 9", "Hotel_In_France_Group_1 2", "Hotel_In_Italy_Group_0 3", "Hotel_In_Spain_Group_0 1" },
					grid.Cast<Transform>().Select(page => page.name + " " + page.Cast<Transform>().Count()));
			}
		});
	}

	[Fact]
	public void PagingByDwellMagnetAndClickWrapsAcrossCountries()
	{
		using (App app = new App())
		{
			// Dwelling on LeftButton from France's first page wraps back to Spain, whose only page
			// holds one hotel; its labels then name France as next and Italy as previous.
			string screen = app.Run(Menu, "look LeftButton", "wait 3.3", "screen");
			Assert.Contains("CountryText in FatherCountry: Spain\ntext NextCountryText in FatherCountry: France\ntext PreviousCountryText in FatherCountry: Italy\n", screen);
			Assert.Contains("thumbnails: Thumbnail_Casa Azul\n", screen);
			// A magnet pull on RightButton pages forward from Spain and wraps round to France.
			screen = app.Run("look RightButton", "magnet", "wait 1.2", "screen");
			Assert.Contains("CountryText in FatherCountry: France\n", screen);
			// "click" is a second kind of trigger and turns to France's second page; the bare
			// "look" moves the gaze off the button before the dump.
			screen = app.Run("click", "wait 1.2", "look", "screen");
			Assert.Contains("thumbnails: Thumbnail_Le Chalet, Thumbnail_La Roseraie\n", screen);
		}
	}

	[Fact]
	public void CardboardButtonSwitchesStereoOffAndOn()
	{
		using (App app = new App())
		{
			// The magnet on this button switches to mono: one centre camera, and the label now
			// offers going back WITH CARDBOARD.
			string screen = app.Run(Menu, "look WithOrWithoutCardboardButton", "magnet", "screen");
			Assert.Contains("cameras: Main Camera Center; VR mode off; distortion off", screen);
			Assert.Contains("text WithCardboardText in MainMenuObject: WITH CARDBOARD", screen);
			Assert.DoesNotContain("WithoutCardboardText", screen);
			// Waiting 0.6 s lets the next trigger get past the lock that stops a second trigger
			// acting within about half a second.
			screen = app.Run("wait 0.6", "magnet", "screen");
			Assert.Contains("cameras: Main Camera Left, Main Camera Right; VR mode on; distortion on", screen);
			Assert.Contains("text WithoutCardboardText in MainMenuObject: WITHOUT CARDBOARD", screen);
			// Each viewer event should log its SceneManager line exactly once.
			app.Run("insert", "remove");
			Assert.Equal(1, app.Count("[SceneManager][onInsertedIntoCardboard]"));
			Assert.Equal(1, app.Count("[SceneManager][onRemovedFromCardboard]"));
		}
	}

	[Fact]
	public void OpeningAHotelSavesItAndShowsHDBlendedWithHotspots()
	{
		using (App app = new App())
		{
			// The menu has to be up first, so that the thumbnail exists to be gazed at.
			app.Run(Menu);
			app.Run(OpenLilas);
			string screen = app.Run("screen");
			Assert.Equal(SceneManager.SceneStatus.Pano, App.Status);
			// Opening Les Lilas, which links to p2, saves its JSON, version file, SD and HD tiles
			// and the hotspot icons under the data folder.
			foreach (string file in new[] { "p2.json", "p2/Version.txt", "p2/SD/part4.png", "p2/HD/part1.png", "hotspots/p1.png" })
				Assert.True(File.Exists(Path.Combine(app.Data, "panos", file)), file);
			// The menu background stays in the first slot and the 128x64 HD tile sits in the
			// second; blend 1 shows the second slot in full.
			Assert.Contains("Sphere4: _Texture1 MenuBackground 2048x1024, _Texture2 128x64, blend 1\n", screen);
			Assert.Equal(1f, App.Sphere(1).material.GetFloat("_Blend"));
			Assert.Contains("hotspot p1: thumbnail 16x16", screen);
			Assert.DoesNotContain("LoadingInfo", screen);
			Assert.DoesNotContain("thumbnails: Thumbnail", screen);
		}
	}

	[Fact]
	public void HotspotShowsItsInfoAndOpensTheLinkedPanorama()
	{
		using (App app = new App())
		{
			app.Run(Menu);
			app.Run(OpenLilas);
			// Gazing at p1 and then away leaves its info hidden; it shows only while the gaze
			// stays on the hotspot.
			Assert.DoesNotContain("info shown", app.Run("look p1", "look", "screen"));
			Assert.Contains("hotspot p1: thumbnail 16x16, info shown", app.Run("look p1", "screen"));
			string screen = app.Run("magnet", "look", "wait 5", "screen");
			Assert.Equal(SceneManager.SceneStatus.Pano, App.Status);
			Assert.Equal("Panorama_p1", App.Get<PanoramaManager>("[PanoramaManager]").mCurrentPanorameToDisplay.name);
			// After a switch from one panorama to another, the first slot is left empty, unlike
			// the switch from the menu.
			Assert.Contains("Sphere1: _Texture1 none, _Texture2 128x64, blend 1\n", screen);
			Assert.Contains("hotspot p2: thumbnail 16x16", screen);
			Assert.Contains("hotspot p3: thumbnail 16x16", screen);
			// The hotspots shown belong to p1, which links to p2 and p3, not back to itself.
			Assert.DoesNotContain("hotspot p1", screen);
		}
	}

	[Fact]
	public void HomeButtonAndTheNinetyDegreeTiltGoBackToTheMenu()
	{
		using (App app = new App())
		{
			app.Run(Menu);
			app.Run(OpenLilas);
			string screen = app.Run("look HomeButton", "magnet", "wait 1.5", "screen");
			Assert.Equal(SceneManager.SceneStatus.Menu, App.Status);
			// Blend 0 means the spheres show the menu background again.
			Assert.Equal(0f, App.Sphere(1).material.GetFloat("_Blend"));
			Assert.Contains("Sphere1: _Texture1 MenuBackground 2048x1024", screen);
			Assert.DoesNotContain("hotspot", screen);
			Assert.Contains("thumbnails: Thumbnail_Les Lilas", screen);
			app.Run("look Thumbnail_Le Phare", "magnet", "wait 4", "look");
			Assert.Equal(SceneManager.SceneStatus.Pano, App.Status);
			// Tilting the head 90 degrees is the other way home.
			app.Run("tilt 90", "wait 1.5");
			Assert.Equal(SceneManager.SceneStatus.Menu, App.Status);
			// Home as soon as a hotspot's panorama is up, while its loading coroutine still runs.
			app.Run("tilt 0", "wait 0.5");
			app.Run(OpenLilas);
			// Home is pressed 1.6 s after the hotspot trigger, and the final 2.5 s lets both the
			// loading and the blend finish; the menu must still be up afterwards, with the blend
			// at 0.
			app.Run("look p1", "magnet", "look", "wait 1.6", "look HomeButton", "magnet", "look", "wait 2.5");
			Assert.Equal(SceneManager.SceneStatus.Menu, App.Status);
			Assert.Equal(0f, App.Sphere(1).material.GetFloat("_Blend"));
		}
	}

	[Fact]
	public void OfflineACachedHotelPlaysAndAnUncachedOneShowsTheMessageFor10Seconds()
	{
		using (App app = new App())
		{
			app.Run(Menu);
			app.Run(OpenLilas);
			// Les Lilas was opened online once, so after "offline" it plays from the saved copies.
			app.Run("look HomeButton", "magnet", "wait 1.5", "offline");
			app.Run(OpenLilas);
			string screen = app.Run("screen");
			Assert.Equal(SceneManager.SceneStatus.Pano, App.Status);
			Assert.Contains("Sphere1: _Texture1 MenuBackground 2048x1024, _Texture2 128x64, blend 1\n", screen);
			// Le Phare was never opened, so offline it can't load and the app stays on the menu.
			app.Run("look HomeButton", "magnet", "wait 1.5", "look Thumbnail_Le Phare", "magnet", "look", "wait 1");
			Assert.Equal(SceneManager.SceneStatus.Menu, App.Status);
			// One second plus 8.5 s after the trigger the message is still up; one second later,
			// past ten seconds, it is gone.
			Assert.Contains("no-connection message: shown", app.Run("wait 8.5", "screen"));
			Assert.Contains("no-connection message: hidden", app.Run("wait 1", "screen"));
			// Removing one tile of the panorama La Bastide opens makes its download fail even
			// online, with the same outcome as having no connection.
			File.Delete(Path.Combine(app.Content, "panos", "p1", "HD", "part3.png"));
			screen = app.Run("online", "look Thumbnail_La Bastide", "magnet", "look", "wait 4", "screen");
			Assert.Equal(SceneManager.SceneStatus.Menu, App.Status);
			Assert.Contains("Sphere1: _Texture1 MenuBackground 2048x1024, _Texture2 none, blend 0\n", screen);
			Assert.DoesNotContain("hotspot", screen);
			Assert.Contains("no-connection message: shown", screen);
		}
	}

	[Fact]
	public void StartWhileOfflineShowsTheGridFromTheSavedCopies()
	{
		// This data folder outlives both Apps; the test deletes it in finally, because an App
		// deletes only a folder it created itself.
		string data = App.Temp();
		try
		{
			// The first run only reaches the menu, leaving saved copies of the menu's content in
			// the data folder.
			using (App app = new App(null, data)) app.Run(Menu);
			using (App app = new App(null, data))
			{
				// Main restarts through Program.Main with "offline" as the first input line, so
				// the program is offline from its start.
				string screen = app.Main("offline", Menu, "screen");
				Assert.Contains("thumbnails: Thumbnail_Les Lilas, Thumbnail_Le Phare", screen);
				Assert.Contains("no-connection message: hidden", screen);
			}
		}
		finally { Directory.Delete(data, true); }
	}

	[Fact]
	public void AChangedPanoramaVersionDownloadsItsTilesAgain()
	{
		string data = App.Temp();
		try
		{
			// The first run saves p2 at version 1.
			using (App app = new App(null, data))
			{
				app.Run(Menu);
				app.Run(OpenLilas);
			}
			// Runs before the second start: it raises p2 to version 2 and swaps its first HD tile
			// for a 32x32 image.
			Action<string> newVersion = content =>
			{
				string json = Path.Combine(content, "panos", "p2.json");
				File.WriteAllText(json, File.ReadAllText(json).Replace("\"version\": 1", "\"version\": 2"));
				File.Copy(Path.Combine(content, "thumbnails", "hotel01.png"), Path.Combine(content, "panos", "p2", "HD", "part1.png"), true);
			};
			using (App app = new App(newVersion, data))
			{
				app.Run(Menu);
				app.Run(OpenLilas);
				string screen = app.Run("screen");
				// The 32x32 tile can only have come from a fresh download, since the saved tile
				// had another size.
				Assert.Contains("Sphere1: _Texture1 MenuBackground 2048x1024, _Texture2 32x32, blend 1\n", screen);
				Assert.Equal("2", File.ReadAllText(Path.Combine(data, "panos", "p2", "Version.txt")));
				Assert.Equal(File.ReadAllBytes(Path.Combine(app.Content, "panos", "p2", "HD", "part1.png")), File.ReadAllBytes(Path.Combine(data, "panos", "p2", "HD", "part1.png")));
			}
		}
		finally { Directory.Delete(data, true); }
	}

	[Fact]
	public void LoadPanoFromMenuOpensTheGazedHotel()
	{
		using (App app = new App())
		{
			app.Run(Menu, "look Thumbnail_Le Phare");
			SceneManager sceneManager = App.Get<SceneManager>("[SceneManager]");
			// The flag is set by hand, because LoadPanoFromMenu is called directly here rather
			// than through a trigger; Le Phare opens p3.
			sceneManager.hasBeenOffOnce = true;
			sceneManager.LoadPanoFromMenu();
			app.Run("wait 4");
			Assert.Equal(SceneManager.SceneStatus.Pano, App.Status);
			Assert.Equal("Panorama_p3", App.Get<PanoramaManager>("[PanoramaManager]").mCurrentPanorameToDisplay.name);
		}
	}

	[Fact]
	public void EscapeQuits()
	{
		using (App app = new App())
		{
			app.Run(Menu, "escape");
			Assert.True(PlayerLoop.hasQuit);
		}
	}

	[Fact]
	public void ClickOnTheWithoutCardboardButtonLogsItsLine()
	{
		using (App app = new App())
		{
			// Clicks use screen coordinates: 100,50 misses the button, 800,900 hits it.
			app.Run("wait 1", "click 100 50");
			Assert.Equal(0, app.Count("WITHOUT CARDBOARD BUTTON HIT"));
			app.Run("click 800 900");
			Assert.Equal(1, app.Count("WITHOUT CARDBOARD BUTTON HIT"));
		}
	}

	[Fact]
	public void LabelsFollowTheSystemLanguage()
	{
		// Under the default culture the label is English; under French it reads SANS CARDBOARD.
		using (App app = new App())
			Assert.Contains("text WithoutCardboardText in MainMenuObject: WITHOUT CARDBOARD", app.Run("wait 1", "screen"));
		InFrench(() =>
		{
			using (App app = new App())
				Assert.Contains("text WithoutCardboardText in MainMenuObject: SANS CARDBOARD", app.Run("wait 1", "screen"));
		});
	}

	[Fact]
	public void MenuKeepsTheStartingHeadingWhenTheHeadTurns()
	{
		using (App app = new App())
		{
			// The head faces 10 degrees when the menu appears and then turns to 50; the menu's
			// local yaw of -40 (10 − 50) keeps it at its starting heading.
			app.Run("turn 10", Menu, "turn 50");
			Assert.Equal(-40f, GameObject.Find("MainMenu").transform.localEulerAngles.y);
		}
	}

	[Fact]
	public void HotspotsFaceTheCentreCamera()
	{
		using (App app = new App())
		{
			app.Run(Menu);
			app.Run(OpenLilas);
			Transform hotspot = GameObject.Find("p1").GetComponentInChildren<lookAtCamera>().transform;
			Vector3 angles = hotspot.localEulerAngles;
			Assert.Equal(90f, angles.x, 3);
			// Abs accepts both 180 and -180 for the same facing; the comparison is to three
			// decimal places.
			Assert.Equal(180f, Math.Abs(angles.y), 3);
		}
	}
}
