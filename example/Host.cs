// The host's part, played here instead of the engine's editor and the device: builds the scene that
// the scripts look up, starts the content server stand-in, runs the frames, and plays the device,
// the gaze and the network from typed lines.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the content server and the camera control that commands act on, and remembers the collider
/// the gaze is in, so the next look can send it the exit first.
/// </summary>
public class Host
{
	public readonly ContentServer server;
	/// <summary>
	/// Tilt and turn write this object's angles directly, and Show reads them back as the head's
	/// roll and yaw.
	/// </summary>
	GameObject cameraControl;
	/// <summary>
	/// The collider last sent OnTriggerEnter by Look; null while the gaze is on nothing.
	/// </summary>
	Collider gazed;

	/// <summary>
	/// Order matters: Reset empties any earlier scene and sets time to 0 before anything is built,
	/// the data folder exists before scripts write hotels.json into persistentDataPath, and the
	/// server listens before the first frame, where HotelsManager's connection check calls it. No
	/// frame runs here, so Awake and Start wait for the first command.
	/// </summary>
	public Host(string repository, string dataFolder, int port)
	{
		PlayerLoop.Reset();
		Directory.CreateDirectory(dataFolder);
		Application.persistentDataPath = dataFolder;
		server = new ContentServer(repository, port);
		server.Start();
		BuildScene();
	}

	/// <summary>
	/// Objects are named exactly as the scripts and Show find them with GameObject.Find, so
	/// renaming one breaks those lookups. Every field set here is in place before any Awake,
	/// because components only wake on the first frame.
	/// </summary>
	void BuildScene()
	{
		GameObject cardboardMain = Add("CardboardMain", null);
		cardboardMain.AddComponent<Cardboard>();
		cameraControl = Add("CameraControl", cardboardMain);
		cameraControl.AddComponent<DetectExit90DegreeMvt>();
		GameObject head = Add("Head", cameraControl);
		head.AddComponent<CollisionDetector>();
		Camera camCenter = Add("Main Camera Center", head).AddComponent<Camera>();
		Camera camLeft = Add("Main Camera Left", head).AddComponent<Camera>();
		Camera camRight = Add("Main Camera Right", head).AddComponent<Camera>();
		GameObject target = Add("Target", head);
		target.AddComponent<Renderer>();

		GameObject spheres = Add("Spheres", null);
		SwitchToNextPano blend = spheres.AddComponent<SwitchToNextPano>();
		blend.sphere = spheres;
		// One texture serves as the menu background: every sphere part's _Texture1 and the
		// SceneManager's menuBackground point at it, so Show prints "MenuBackground 2048x1024"
		// until something replaces it.
		Texture2D menuBackground = new Texture2D(2048, 1024) { name = "MenuBackground" };
		GameObject[] sphereParts = new GameObject[4];
		// Sphere1 to Sphere4 in order; sphereParts[0] becomes mSphere1, and so on below.
		for (int i = 0; i < 4; i++)
		{
			sphereParts[i] = Add("Sphere" + (i + 1), spheres);
			sphereParts[i].AddComponent<Renderer>().material.SetTexture("_Texture1", menuBackground);
		}

		GameObject mainMenu = Add("MainMenu", null);
		mainMenu.AddComponent<Reorientate>().CameraControl = cameraControl;
		GameObject mainMenuObject = Add("MainMenuObject", mainMenu);
		GameObject cardboardButton = Button("WithOrWithoutCardboardButton", mainMenuObject);
		Texture2D textWithCardboard = new Texture2D(256, 64) { name = "TextWithCardboard" };
		Texture2D textWithoutCardboard = new Texture2D(256, 64) { name = "TextWithoutCardboard" };
		// The app starts without cardboard: the button shows that texture, and only the
		// WithoutCardboardText label is enabled.
		cardboardButton.renderer.material.mainTexture = textWithoutCardboard;
		Label("WithoutCardboardText", mainMenuObject, "SANS CARDBOARD", "WITHOUT CARDBOARD", true);
		Label("WithCardboardText", mainMenuObject, "AVEC CARDBOARD", "WITH CARDBOARD", false);
		Button("LeftButton", mainMenuObject);
		Button("RightButton", mainMenuObject);
		GameObject fatherCountry = Add("FatherCountry", mainMenuObject);
		Add("CountryText", fatherCountry).AddComponent<Text>();
		Add("NextCountryText", fatherCountry).AddComponent<Text>();
		Add("PreviousCountryText", fatherCountry).AddComponent<Text>();
		Add("FatherSolvatorHotelLogo", mainMenuObject).AddComponent<Renderer>();
		// It sits under MainMenu, so while the menu is inactive GameObject.Find misses it and Show
		// leaves out the thumbnail line.
		Add("ThumbnailGrid", mainMenu);

		GameObject homeButton = Button("HomeButton", null);
		homeButton.renderer.enabled = false;
		Label("HomeText", null, "ACCUEIL", "HOME", false);
		Label("LoadingInfo", null, "CHARGEMENT...", "LOADING...", false);
		GameObject allHotspots = Add("AllHotspots", null);

		GameObject guiHowToUse = Add("GUIHowToUse", null);
		// It starts disabled; GUIHowToUse enables it in its Start, and Show reports this as the
		// intro.
		guiHowToUse.AddComponent<GUITexture>().enabled = false;
		guiHowToUse.AddComponent<GUIHowToUse>();
		WithoutCardboardButton guiButton = Add("WithoutCardboardButton", null).AddComponent<WithoutCardboardButton>();
		// These are screen coordinates from the top left; a click with no position lands at (960,
		// 540) on the 1920x1080 screen, outside this 400x100 rectangle.
		guiButton.buttonPos = new Rect(0, 0, 400, 100);
		guiButton.guiskin = new GUISkin();

		GameObject thumbnailManager = Add("[ThumbnailGridManager]", null);
		thumbnailManager.AddComponent<ThumbnailGridManager>().ThumbnailPrefab = ThumbnailPrefab();
		PanoramaManager panoramaManager = Add("[PanoramaManager]", null).AddComponent<PanoramaManager>();
		panoramaManager.PanoramaPrefab = Add("PanoramaPrefab", null);
		panoramaManager.PanoramaPrefab.AddComponent<PanoLink>();
		panoramaManager.mHotspotPrefab = HotspotPrefab();
		HotelsManager hotelsManager = Add("[HotelsManager]", null).AddComponent<HotelsManager>();
		hotelsManager.mHotelBaseURL = server.BaseURL;
		hotelsManager.pathToPanoramaRepository = server.BaseURL;
		GameObject connectionManager = Add("[InternetConnectionManager]", null);
		InternetChecker checker = connectionManager.AddComponent<InternetChecker>();
		// The trailing slash asks for the repository folder itself, which the server answers with
		// an empty success, so the check passes while the server listens and fails after offline.
		checker.url = server.BaseURL + "/";
		checker.NoInternetConnexionMsg = Label("NoInternetConnexionMsg", connectionManager, "PAS DE CONNEXION INTERNET", "NO INTERNET CONNECTION", true);
		// Because it is inactive, GameObject.Find cannot see it, and Show reads that as hidden.
		checker.NoInternetConnexionMsg.SetActive(false);

		SceneManager sceneManager = Add("[SceneManager]", null).AddComponent<SceneManager>();
		sceneManager.MainMenu = mainMenu;
		sceneManager.MainMenuObject = mainMenuObject;
		// It goes on Target, whose Renderer material receives the _Fill value the reticle sets.
		sceneManager.mTarget = target.AddComponent<AnimateTarget>();
		sceneManager.mSphere = spheres;
		sceneManager.mSphere1 = sphereParts[0];
		sceneManager.mSphere2 = sphereParts[1];
		sceneManager.mSphere3 = sphereParts[2];
		sceneManager.mSphere4 = sphereParts[3];
		sceneManager.mCamCtrl = cameraControl;
		sceneManager.menuBackground = menuBackground;
		sceneManager.All_Hotspots_Father = allHotspots;
		sceneManager.camCenter = camCenter;
		sceneManager.camLeft = camLeft;
		sceneManager.camRight = camRight;
		sceneManager.guiHowToUse = guiHowToUse;
		sceneManager.TextWithCardboard = textWithCardboard;
		sceneManager.TextWithoutCardboard = textWithoutCardboard;
		sceneManager.NoInternetConnexionMsg = checker.NoInternetConnexionMsg;
	}

	// A thumbnail: the first Text is the description, and the collider's object gets the hotel.
	static GameObject ThumbnailPrefab()
	{
		GameObject prefab = Add("ThumbnailPrefab", null);
		prefab.AddComponent<InitOrientation>();
		Tween(prefab, "ScaleUp", iTweenEvent.TweenType.Scale, new Vector3(0.25f, 0.25f, 1f));
		Tween(prefab, "ScaleDown", iTweenEvent.TweenType.Scale, Vector3.zero);
		Tween(prefab, "MoveToRight", iTweenEvent.TweenType.Move, new Vector3(3f, 0, 0));
		Tween(prefab, "MoveToLeft", iTweenEvent.TweenType.Move, new Vector3(-3f, 0, 0));
		Tween(prefab, "MoveFromLeft", iTweenEvent.TweenType.Move, Vector3.zero);
		Tween(prefab, "MoveFromRight", iTweenEvent.TweenType.Move, Vector3.zero);
		// At this point only the prefab's own six tweens exist; the Frame's hit effects are added
		// later and are not switched off here.
		foreach (iTweenEvent tween in prefab.GetComponentsInChildren<iTweenEvent>()) tween.enabled = false;
		Add("Description", prefab).AddComponent<Text>().enabled = false;
		Add("HotelThumbnail", prefab).AddComponent<Image>().enabled = false;
		GameObject frame = Button("Frame", prefab);
		frame.AddComponent<HotelLink>();
		// Hidden and not gazeable: Look only picks enabled colliders, and Show only lists
		// thumbnails whose renderer is enabled.
		frame.renderer.enabled = false;
		frame.GetComponent<Collider>().enabled = false;
		HitEffects(frame);
		return prefab;
	}

	// A hotspot template, inactive: its collider's object carries the link and the info image.
	static GameObject HotspotPrefab()
	{
		GameObject prefab = Add("HotspotPrefab", null);
		GameObject hotspot = Button("Hotspot", prefab);
		// Eight units along z from its parent, so turning the parent moves it on a circle of
		// radius 8 around the parent's origin.
		hotspot.transform.localPosition = new Vector3(0, 0, 8f);
		hotspot.AddComponent<HotspotLink>();
		hotspot.AddComponent<lookAtCamera>().direction = Vector3.up;
		HitEffects(hotspot);
		Add("HotspotThumbnail", hotspot).AddComponent<Image>();
		Add("HotspotInfo", hotspot).AddComponent<Image>().enabled = false;
		// Inactive, so Find, FindObjectsOfType and the frame loop skip it and its HotspotLink
		// never wakes; Instantiate copies activeSelf, so copies start inactive too.
		prefab.SetActive(false);
		return prefab;
	}

	/// <summary>
	/// The names must match those CollisionDetector plays: the In pair on gaze enter and the Out
	/// pair on exit. Each tween is looked up on a renderer's own object, so the object given needs
	/// a Renderer.
	/// </summary>
	static void HitEffects(GameObject go)
	{
		Tween(go, "HitEffectIn", iTweenEvent.TweenType.Move, new Vector3(0, 0, -0.2f));
		Tween(go, "HitEffectOut", iTweenEvent.TweenType.Move, Vector3.zero);
		Tween(go, "HitEffectScaleIn", iTweenEvent.TweenType.Scale, new Vector3(1.1f, 1.1f, 1f));
		Tween(go, "HitEffectScaleOut", iTweenEvent.TweenType.Scale, Vector3.one);
	}

	/// <summary>
	/// Each call adds one more iTweenEvent; several events on one object are told apart only by
	/// tweenName.
	/// </summary>
	static void Tween(GameObject go, string name, iTweenEvent.TweenType type, Vector3 to)
	{
		iTweenEvent tween = go.AddComponent<iTweenEvent>();
		tween.tweenName = name;
		tween.type = type;
		tween.to = to;
	}

	/// <summary>
	/// A null parent leaves a root object; a child keeps its local values when parented.
	/// </summary>
	static GameObject Add(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// The Renderer lets it be shown and hidden, and the Collider lets Look gaze at it.
	/// </summary>
	static GameObject Button(string name, GameObject parent)
	{
		GameObject go = Add(name, parent);
		go.AddComponent<Renderer>();
		go.AddComponent<Collider>();
		return go;
	}

	/// <summary>
	/// Returns the object so callers can keep it or deactivate it; enabled applies only to the
	/// Text.
	/// </summary>
	static GameObject Label(string name, GameObject parent, string textFR, string textEN, bool enabled)
	{
		GameObject go = Add(name, parent);
		go.AddComponent<Text>().enabled = enabled;
		TextTraduction traduction = go.AddComponent<TextTraduction>();
		traduction.textFR = textFR;
		traduction.textEN = textEN;
		return go;
	}

	/// <summary>Plays one typed line; returns what it prints.</summary>
	public string Run(string line)
	{
		// Splits into at most two parts: "click 100 200" gives the command "click" and the
		// argument "100 200", and the argument is trimmed.
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string command = words.Length > 0 ? words[0] : "";
		string argument = words.Length > 1 ? words[1].Trim() : "";
		string output = "";
		switch (command)
		{
			case "look": output = Look(argument); break;
			case "click":
				string[] xy = argument.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				// Two numbers give a position; anything else clicks the screen centre, (960, 540).
				// The click lasts only for the frame run below.
				PlayerLoop.Click(xy.Length == 2 ? new Vector2(Number(xy[0]), Number(xy[1])) : new Vector2(Screen.width / 2f, Screen.height / 2f));
				break;
			// Each MonoBehaviour on the SceneManager object that has this method receives the
			// call.
			case "magnet": GameObject.Find("[SceneManager]").SendMessage("GetTriggerEvent"); break;
			case "insert": GameObject.Find("[SceneManager]").SendMessage("onInsertedIntoCardboard"); break;
			case "remove": GameObject.Find("[SceneManager]").SendMessage("onRemovedFromCardboard"); break;
			// Writes the roll directly. For example, tilt 270 is folded to -90 by
			// DetectExit90DegreeMvt on the next Update, which then reports the exit move.
			case "tilt": cameraControl.transform.localEulerAngles.z = Number(argument); break;
			case "turn": cameraControl.transform.localEulerAngles.y = Number(argument); break;
			// It runs its own frames, so no extra frame follows; for example, wait 1 runs 60
			// frames of 1/60 s.
			case "wait": PlayerLoop.RunSeconds(Number(argument)); return "";
			// Closing the listener makes the next connection check and every http request fail;
			// online starts a fresh listener.
			case "offline": server.Stop(); break;
			case "online": server.Start(); break;
			case "escape": PlayerLoop.PressKey(KeyCode.Escape); break;
			// Reading the screen runs no frame, so it can be repeated without moving time.
			case "screen": return Show();
			case "": return "";
			// Unknown and empty commands return without running a frame.
			default: return "unknown command: " + command + "\n";
		}
		// One frame follows each other command, so that frame's Update and OnGUI see a click or
		// key press before the loop clears it.
		PlayerLoop.RunFrame();
		return output;
	}

	static float Number(string s)
	{
		// With the invariant culture, "0.5" reads the same on every locale; text that is not a
		// number throws FormatException, which Run does not catch.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// The gaze leaves what it was on, then enters the first enabled collider of the named object.
	string Look(string name)
	{
		GameObject head = GameObject.Find("Head");
		// The exit goes out before a new target is chosen, so CollisionDetector clears its name
		// and plays the Out effects even when the same object is looked at again.
		if (gazed != null) head.SendMessage("OnTriggerExit", gazed);
		gazed = null;
		// A bare look only ends the gaze.
		if (name == "") return "";
		GameObject go = GameObject.Find(name);
		// Only the first active object with that name is searched, depth first through its active
		// children; if its colliders are disabled the look fails, even when another object of that
		// name has an enabled one.
		gazed = go == null ? null : go.GetComponentsInChildren<Collider>().FirstOrDefault(c => c.enabled);
		if (gazed == null) return "nothing to look at named " + name + "\n";
		head.SendMessage("OnTriggerEnter", gazed);
		return "";
	}

	// What a screen would show.
	public string Show()
	{
		StringBuilder s = new StringBuilder();
		Cardboard cardboard = GameObject.Find("CardboardMain").GetComponent<Cardboard>();
		string cameras = string.Join(", ", GameObject.Find("Head").GetComponentsInChildren<Camera>().Where(c => c.enabled).Select(c => c.name));
		s.AppendLine("cameras: " + cameras + "; VR mode " + (cardboard.VRModeEnabled ? "on" : "off") + "; distortion " + (cardboard.DistortionCorrection ? "on" : "off"));
		// Angles are printed as stored, not folded: after tilt 270 the roll prints as 270.
		s.AppendLine("head: yaw " + cameraControl.transform.localEulerAngles.y + ", roll " + cameraControl.transform.localEulerAngles.z
			+ "; menu yaw " + GameObject.Find("MainMenu").transform.localEulerAngles.y);
		s.AppendLine("intro: " + (GameObject.Find("GUIHowToUse").guiTexture.enabled ? "shown" : "hidden"));
		// Every enabled Text on an active object, in the order the objects were made, with its
		// parent's name when it has one.
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled))
			s.AppendLine("text " + text.name + (text.transform.parent == null ? "" : " in " + text.transform.parent.name) + ": " + text.text);
		GameObject grid = GameObject.Find("ThumbnailGrid");
		if (grid != null)
			s.AppendLine("thumbnails: " + string.Join(", ", grid.GetComponentsInChildren<HotelLink>().Where(l => l.GetComponent<Renderer>().enabled).Select(l => l.name)));
		// Spheres itself has no Renderer, so there is one line per part. A missing _Blend reads 0,
		// and "0.###" prints 0.5 as 0.5 and 1/3 as 0.333.
		foreach (Renderer part in GameObject.Find("Spheres").GetComponentsInChildren<Renderer>())
			s.AppendLine(part.name + ": _Texture1 " + Describe(part.material.GetTexture("_Texture1")) + ", _Texture2 " + Describe(part.material.GetTexture("_Texture2"))
				+ ", blend " + part.material.GetFloat("_Blend").ToString("0.###", CultureInfo.InvariantCulture));
		// Hotspots whose renderer is enabled, each named by the hotspot's parent object.
		foreach (HotspotLink link in GameObject.Find("AllHotspots").GetComponentsInChildren<HotspotLink>().Where(l => l.GetComponent<Renderer>().enabled))
		{
			Image info = link.GetComponentsInChildren<Image>().First(i => i.name == "HotspotInfo");
			s.AppendLine("hotspot " + link.transform.parent.name + ": thumbnail " + Describe(link.hotspotTexture) + (info.enabled ? ", info shown" : ""));
		}
		// This relies on Find seeing only active objects.
		s.AppendLine("no-connection message: " + (GameObject.Find("NoInternetConnexionMsg") != null ? "shown" : "hidden"));
		return s.ToString();
	}

	static string Describe(Texture t)
	{
		if (t == null) return "none";
		return (t.name == "" ? "" : t.name + " ") + t.width + "x" + t.height;
	}
}
