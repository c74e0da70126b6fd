using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Scene manager.
/// </summary>
public class SceneManager : MonoBehaviour
{
	
	//Private, external
	CollisionDetector mCollisionDetector;		
	
	//Public members
	public SceneStatus currentStatus;		
	public GameObject MainMenu;					//Scene manager takes care of a lot of the application
	public GameObject MainMenuObject;			//Gets Thumbnail and Cardboard button
	GameObject HomeButton;						//Collider for going home
	GameObject CardboardButton;					//Collider for going to Cardboard/NonCardboard mode
	public AnimateTarget mTarget;				//Target gameobject
		
	//Sphere renderers
	public GameObject mSphere;					//Renderer to be mainly displayed
	public GameObject mSphere1;					//Left eye first sphere
	public GameObject mSphere2;					//Right eye first sphere
	public GameObject mSphere3;					//Left eye 2nd sphere
	public GameObject mSphere4;				//Right eye 2nd sphere

	//Camera Control
	public GameObject mCamCtrl;					//Camera Control GameObject

	//Textures
	Texture nextPanoTexture1;					//Texture to be loaded on first sphere Left Eye
	Texture nextPanoTexture2;					//Texture to be loaded on first sphere Right Eye
	Texture nextPanoTexture3;					//Texture to be loaded on second sphere Left Eye
	Texture nextPanoTexture4;					//Texture to be loaded on second sphere Right Eye

	//Menu variable
	public Texture menuBackground;				//Texture of the menu (Big Image behind thumbnails)
	public GameObject All_Hotspots_Father;
		
	//Temporary code	
	public Camera camCenter;					//Camera GameObject : No cardboard	
	public Camera camLeft;						//Cardboard left 
	public Camera camRight;						//Cardboard right

	//GuiHowToUse
	public GameObject guiHowToUse;										//Hello screen in the beginning

	//ForTest
	public bool isWithoutCardboard;			//Boolean to check if without cardboard	
	public Texture2D TextWithCardboard;
	public Texture2D TextWithoutCardboard;

	public bool timerBeforeActivateAuto;	//BETA ACTIVATE BUTTON
		
	//Script Reference variable
	Cardboard cardboard;							//Cardboard Script
	ThumbnailGridManager mThumbnailGridManager;
	PanoramaManager mPanoramaManager;
	InternetChecker mInternetChecker;
	
	//External GameObject
	GameObject mThumbnailGrid;				

	Text mLoadingInProgress;
	Text mWithoutCardboard;
	Text mWithCardboard;
	Text mHomeText;
			
	//Enum of scene status : To check where we are and change behaviour regarding that
	public enum SceneStatus
	{
		Intro,
		Menu,
		Pano,
		None,
	};		
		
	//At the beginning Scene Manager Awakes: We search for gameobjects & components in order to get them later		
	void Awake()
	{
		// The app is driven by gaze and the magnet, so without touches the screen would otherwise
		// dim and lock mid-tour.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Every lookup here uses an exact scene object name; renaming any of these objects makes
		// Awake throw a NullReferenceException.
		cardboard = GameObject.Find ("CardboardMain").GetComponent<Cardboard>();
		mThumbnailGridManager = GameObject.Find("[ThumbnailGridManager]").GetComponent<ThumbnailGridManager>();
		mThumbnailGrid = GameObject.Find("ThumbnailGrid");		
		mPanoramaManager = GameObject.Find("[PanoramaManager]").GetComponent<PanoramaManager>();
		mInternetChecker = GameObject.Find ("[InternetConnectionManager]").GetComponent<InternetChecker>();
		CardboardButton = GameObject.Find("WithOrWithoutCardboardButton");	
		HomeButton = GameObject.Find ("HomeButton");

		mLoadingInProgress = GameObject.Find("LoadingInfo").GetComponent<Text>();
		mWithoutCardboard = GameObject.Find("WithoutCardboardText").GetComponent<Text>();
		mWithCardboard = GameObject.Find("WithCardboardText").GetComponent<Text>();
		mHomeText = GameObject.Find("HomeText").GetComponent<Text>();
	}
		
	/// <summary>
	/// Start this instance. 
	/// We start in the Intro stage
	/// </summary>
	void Start ()
	{
		mCollisionDetector = GameObject.Find("Head").GetComponent<CollisionDetector>();
		// While in Intro, Update only waits for the intro to finish; stereo mode is switched on
		// only by WaitBeforeLaunchMenu.
		currentStatus = SceneStatus.Intro;
		
		//Start without cadbord
		//Will be reactivated when press the cardboard button
		camCenter.enabled = true;
		camLeft.enabled = false;
		camRight.enabled = false;
	}
	
	/// <summary>
	/// Called once per frame and checks the current level state
	/// </summary>
	void Update ()
	{
		//ForTest: To QUIT the Application with phone back button
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit(); 		
		}


		/**
		 * Intro state manager
		 */
		//If currentStatus == Intro
		if(currentStatus == SceneStatus.Intro)
		{
			//If the guiHowToUse is displayed and waiting for Interaction && If the thumbnailsBars are loaded
			if(guiHowToUse.GetComponent<GUIHowToUse>().FinishPlayedAndWaitingForInteraction && mThumbnailGridManager.HotelGridReady == true)
			{
				//Wait for Transition && then we are on Menu State
				currentStatus = SceneStatus.None;	//waiting for end transition
				// Status is set to None first so this branch cannot start the coroutine again on
				// later frames. The menu takes input only after 2 s here plus 2 s in
				// WaitForEndTransitionIntroToMenu.
				StartCoroutine("WaitBeforeLaunchMenu");
			}
		}


		/**
		 * Menu state 
		 */
		//If currentStatus == Menu
		else if(currentStatus == SceneStatus.Menu && readyForNextHit)
		{

			// Gaze dwell: the timer restarts only when the gazed name changes. "none" marks
			// nothing gazed, so looking back at the same object starts a fresh timer.
			if(mCollisionDetector.currentObjectName != string.Empty)
			{

				if(mCollisionDetector.currentObjectName != currentObjectHit)
				{	
				
					currentObjectHit = mCollisionDetector.currentObjectName;
					// Coroutines started by name can only be stopped by name, so keep both calls
					// in the string form.
					StopCoroutine("TimerBeforeActivateAuto");
					StartCoroutine("TimerBeforeActivateAuto", currentObjectHit);
				}	
			}
			else
			{
				currentObjectHit = "none";	
			}
				

			//If the Cardboard is activated - Magnet pushed/unpushed on Samsung Galaxy - or Click
			if(isMagnetButtonActivated || Input.touchCount > 0 || Input.GetMouseButtonDown(0) || timerBeforeActivateAuto == true)
			{	

				// Each trigger source is cleared once consumed so it fires once, and the dwell
				// timer restarts on whatever is still gazed.
				isMagnetButtonActivated = false;
				timerBeforeActivateAuto = false;
				currentObjectHit = "none";	


				//If the object hit is the LeftContainer ScrollButton
				if(mCollisionDetector.currentObjectName == "LeftButton")
				{
					Debug.Log("PreviousThumbnail");

					//Then display the previous Thumbnail Group
					mThumbnailGridManager.DisplayPreviousThumbnailGroup();
				}
				//Else if the object hit is the RightContainer ScrollButton 
				else if(mCollisionDetector.currentObjectName == "RightButton")
				{								
					Debug.Log("NextThumbnail");

					//Then display the next Thumbnail Group
					mThumbnailGridManager.DisplayNextThumbnailGroup();
				}
				//Else if the object hit is the WithOrWithoutCardboardButton 
				else if(mCollisionDetector.currentObjectName == "WithOrWithoutCardboardButton")
				{																	
					Debug.Log("WithoutCardboardButton");
					//Then display trigger the change of Camera
					CardboardButtonTriggered();
				}
				//Else go to an other Pano
				else if(mCollisionDetector.currentObjectName != "HomeButton" && mCollisionDetector.currentObjectName != string.Empty)
				{
					Debug.Log("Display Panorama");
					MenuVisibility(false);
					HomeButtonVisibility(true);

					//Then And Only then Load the Panorama 
					StartCoroutine("ApplyPanoramaToSpheres");
				}
				
				//Avoid multiple trigger in 1 second
				StopCoroutine("waitForNextHitTest");
				// Locks both Menu and Pano input for 0.5 s; restarting instead of stacking keeps a
				// single lock.
				StartCoroutine("waitForNextHitTest");
			}//End If input

		}//End If Menu State



		//If currentStatus == Pano
		else if(currentStatus == SceneStatus.Pano && readyForNextHit)
		{
			// Runs on every unlocked Pano frame, before input is handled.
			DisplayHotSpotInfo(); 


			if(mCollisionDetector.currentObjectName != string.Empty)
			{
				if(mCollisionDetector.currentObjectName != currentObjectHit)
				{
					currentObjectHit = mCollisionDetector.currentObjectName;
					StopCoroutine("TimerBeforeActivateAuto");
					StartCoroutine("TimerBeforeActivateAuto", currentObjectHit);
				}	
			}
			else
			{
				currentObjectHit = "none";	
			}


			// A 90 degree exit move counts as a trigger on its own, without gaze or touch.
			if(isMagnetButtonActivated || Input.touchCount > 0 || Input.GetMouseButtonDown(0) || 
			   mCamCtrl.GetComponent<DetectExit90DegreeMvt>().isExitMoveDetected || timerBeforeActivateAuto == true)
			{
				
				isMagnetButtonActivated = false;
				timerBeforeActivateAuto = false;
				currentObjectHit = "none";	

				//If ObjectHit is the homeButton OR if it is a 90 degree exit
				if(mCollisionDetector.currentObjectName == HomeButton.name || mCamCtrl.GetComponent<DetectExit90DegreeMvt>().isExitMoveDetected)
				{
					//Go back to the Menu
					BackToMenu();
				}
				else if(mCollisionDetector.currentObjectName.Contains("Hotspot"))
				{
					StartCoroutine("moveToNextPano");
				}
				//Avoid multiple trigger in 1 second
				StopCoroutine("waitForNextHitTest");
				StartCoroutine("waitForNextHitTest");
			}
		}//End If Pano State
	}//Update

	//**********************************************
	//Get back to Menu State
	//**********************************************
	public void BackToMenu()
	{		
		// A panorama still being applied would otherwise blend back in over the menu.
		StopCoroutine("ApplyPanoramaToSpheres");
		StopCoroutine("ApplyPanoramaToSpheresFromSphere");
		MenuVisibility(true);
		HomeButtonVisibility(false);

		mLoadingInProgress.enabled = false;

		//Come back on Original Menu Texture
		mSphere1.renderer.material.SetTexture("_Texture1", menuBackground);
		mSphere2.renderer.material.SetTexture("_Texture1", menuBackground);
		mSphere3.renderer.material.SetTexture("_Texture1", menuBackground);
		mSphere4.renderer.material.SetTexture("_Texture1", menuBackground);
		
		//Blend Transition with the Shader		
		mSphere.GetComponent<SwitchToNextPano>().PanoToMenu();	

		HideAllHotspots();
		// Keeps the status at None until the blend value is back at exactly 0, then frees the
		// panorama's textures.
		StartCoroutine("WaitForEndTransitionMenu");		//Wait for end transition
		Handheld.Vibrate();
	}

	void MenuVisibility(bool visible)
	{
		MainMenuObject.SetActive(visible);
		mThumbnailGrid.SetActive(visible);

		if(visible == true)
		{
			mThumbnailGridManager.ResetCurrentGridButton();
		}
	}

	void HomeButtonVisibility(bool visible)
	{
		// The home and cardboard buttons are always shown in opposite states.
		GimbalCubeUtils.setVisible(HomeButton, visible, false, false, false, false);
		mHomeText.enabled = visible;
		GimbalCubeUtils.setVisible(CardboardButton, !visible, false, false, false, false);
	}

	void DisplayHotSpotInfo()
	{	
		// Shows the "HotspotInfo" image of a gazed hotspot. Otherwise it hides that image on
		// whatever object CollisionDetector reports, which may be none.
		if(mCollisionDetector.currentObjectName.Contains("Hotspot") == true)
		{	
			if(mCollisionDetector.currentObjectHit != null)
			{			
				foreach(Image images in mCollisionDetector.currentObjectHit.GetComponentsInChildren<Image>())
				{					
					if(images.name == "HotspotInfo")
					{
						images.enabled = true;	
					}					
				}			
			}		
		}
		else
		{
			if(mCollisionDetector.currentObjectHit != null)
			{			
				foreach(Image images in mCollisionDetector.currentObjectHit.GetComponentsInChildren<Image>())
				{
					if(images.name == "HotspotInfo")
					{
						images.enabled = false;
					}					
				}			
			}
		}
	}

	/// <summary>
	/// Toggles between the single centre camera and the stereo pair with Cardboard VR and
	/// distortion correction. The button texture shows the mode it would switch to.
	/// </summary>
	public void CardboardButtonTriggered()
	{
		if(isWithoutCardboard)
		{
			Debug.Log("With Carboard");
			isWithoutCardboard = false;

			camCenter.enabled = false;
			camLeft.enabled = true;
			camRight.enabled = true;

			cardboard.VRModeEnabled = true;
			cardboard.DistortionCorrection = true;	

			CardboardButton.renderer.material.mainTexture = TextWithoutCardboard;
			mWithoutCardboard.enabled = true;	
			mWithCardboard.enabled = false;
		}
		else
		{
			Debug.Log("Without Carboard");
			isWithoutCardboard = true;

			camCenter.enabled = true;
			camLeft.enabled = false;
			camRight.enabled = false;

			cardboard.VRModeEnabled = false;
			cardboard.DistortionCorrection = false;	

			CardboardButton.renderer.material.mainTexture = TextWithCardboard;
			mWithoutCardboard.enabled = false;
			mWithCardboard.enabled = true;
		}		
	}
		
	/// <summary>
	/// Wait the last click to launch menu state
	/// </summary>
	IEnumerator WaitBeforeLaunchMenu()
	{	
		//Wait 2 seconds before launch menu			
		yield return new WaitForSeconds(2f);	
		Debug.Log("With Carboard");
		// The intro always ends in stereo mode, whatever isWithoutCardboard held before.
		isWithoutCardboard = false;
		
		camCenter.enabled = false;
		camLeft.enabled = true;
		camRight.enabled = true;
		
		cardboard.VRModeEnabled = true;
		cardboard.DistortionCorrection = true;	
		
		//Reorient Camera towards the first thumbnail
		MainMenu.GetComponent<Reorientate>().ResetOrientationCamOnStart();

		//Hide guiHowTo
		guiHowToUse.guiTexture.enabled = false;
		
		StartCoroutine("WaitForEndTransitionIntroToMenu");
	}		
		
	/// <summary>
	/// Load the panorama of the thumbnail hit from the menu
	/// </summary>		 
	public void LoadPanoFromMenu()
	{		
		//If we are at meanu and readyForHit to true
		if(currentStatus == SceneStatus.Menu && hasBeenOffOnce == true)
		{
			//If hit = Thumbnails
			if(mCollisionDetector.currentObjectName != string.Empty)
			{
				MenuVisibility(false);
				HomeButtonVisibility(true);

				//Then And Only then Load the Panorama 
				StartCoroutine("ApplyPanoramaToSpheres");
			}
			
			//Reset right hit
			StopCoroutine("waitForNextHitTest");
			// The lock restarts even when nothing is gazed.
			StartCoroutine("waitForNextHitTest");
		}			
	}

	public void LoadNextPano()
	{
		StartCoroutine("moveToNextPano");
	}
		
	//**********************************************
	//Move to an other Panorama : Blend blend !
	//**********************************************	
	private IEnumerator moveToNextPano()
	{
			// Sets the status to None at once, which blocks Update input until the new blend
			// reaches 1.
			StartCoroutine("WaitForEndTransitionPano");
			// Hotspots of the panorama being left are hidden and their textures freed before the
			// next panorama is requested.
			HideAllHotspots();		

			yield return new WaitForSeconds(0.1f);
			StartCoroutine("ApplyPanoramaToSpheresFromSphere");
		
			yield return new WaitForSeconds(1.5f);
	}
		
	//Wait for the hitTest to be false
	IEnumerator waitForNextHitTest(){
		// readyForNextHit gates both the Menu and Pano branches of Update.
		readyForNextHit = false;
		yield return new WaitForSeconds(0.5f);
		readyForNextHit = true;
	}

	//Magnet Event
	void GetTriggerEvent()
	{
		// The flag stays set through Intro and None and is consumed on the next unlocked Menu or
		// Pano frame.
		isMagnetButtonActivated = true;
	}
		
	void onInsertedIntoCardboard()
	{
		Debug.Log("[SceneManager][onInsertedIntoCardboard]");
	}
	
	void onRemovedFromCardboard()
	{
		Debug.Log("[SceneManager][onRemovedFromCardboard]");
	}
		
		
	//******************************************//
	// COROUTINES												
	//=============								//

	//Wait before happen State
	public bool hasBeenOffOnce;
	IEnumerator WaitForEndTransitionIntroToMenu()
	{
		//* Transition 
		currentStatus = SceneStatus.None;
		// Together with the 2 s in WaitBeforeLaunchMenu, menu input starts about 4 s after the
		// intro is acknowledged.
		yield return new WaitForSeconds(2f);
		//* End Transition 

		//* We launch the State
		currentStatus = SceneStatus.Menu;
	}

	//Wait for the texture to be blend
	IEnumerator WaitForEndTransitionPano()
	{
		currentStatus = SceneStatus.None;
		yield return new WaitForSeconds(1f);
		// The exact comparison works because SmoothStep clamps its time, so a blend ends on
		// exactly 1.
		while(mSphere.GetComponent<SwitchToNextPano>().value != 1)
		{		
			yield return null;
		}
		
		currentStatus = SceneStatus.Pano;					
	}
	
	IEnumerator WaitForEndTransitionMenu()
	{		
		currentStatus = SceneStatus.None;	
		// Same rule for the fade back to the menu, which ends on exactly 0.
		while(mSphere.GetComponent<SwitchToNextPano>().value != 0)
		{
			yield return null;
		}
		
		UnloadHotelPanoTextures();
		currentStatus = SceneStatus.Menu;
	}


	IEnumerator loadTexture(string url, int _Index, System.Action<int, Texture2D> onTextureLoaded) 
	{
		WWW www = new WWW(url);
		yield return www;
			
		// The index travels with the texture so the caller can place results that finish out of
		// order.
		onTextureLoaded(_Index, www.texture);
	}



	bool isMagnetButtonActivated;
	bool readyForNextHit = true;

	public GameObject currentHotspot;					//Hotspot number
	public GameObject currentHotspotsToDisplay;
	public string currentHotel;
	public GameObject NoInternetConnexionMsg;
	public string currentObjectHit = "none";
	IEnumerator ApplyPanoramaToSpheres()
	{
		// The target is read before the first yield because the gaze can move while the connection
		// is checked.
		GameObject hotelThumbnail = mCollisionDetector.currentObjectHit;	//The Hit object				
		
		
		//First, check the internet connexion before loading the pano		
		mLoadingInProgress.enabled = true;

		// The connection check finishes before the panorama is requested.
		yield return StartCoroutine(mInternetChecker.CheckConnection());

		if(mPanoramaManager.GetPanorama(hotelThumbnail) == true)
		{		
			while(mPanoramaManager.isCurrentPanoramaReadyToBeDisplayed == false)
			{ 
				yield return null;
			}

			yield return new WaitForSeconds(0.1f);
			// The blend starts 0.1 s after the panorama is ready. With the default 1 s duration it
			// ends before the 1.5 s wait below.
			mSphere.GetComponent<SwitchToNextPano>().MenuToPano();
			
			yield return new WaitForSeconds(1.5f);
			
			//Set the Hotspots visible
			GameObject currentPanoToDisplay = mPanoramaManager.mCurrentPanorameToDisplay;
			
			//Active renderers
			Renderer[] r = currentPanoToDisplay.GetComponentsInChildren<Renderer>();
			foreach(Renderer render in r)
			{
				render.enabled = true;
			}
			
			//Active colliders
			Collider[] c = currentPanoToDisplay.GetComponentsInChildren<Collider>();
			foreach(Collider collide in c)
			{
				collide.enabled = true;
			}
			
			// Status goes to None for at least another 1 s before Pano input is accepted.
			StartCoroutine("WaitForEndTransitionPano");		//Wait for end transition					
		}
		else
		{
			// Any failure to get the panorama returns to the menu and shows the no-connection
			// message for 10 s.
			BackToMenu();
			StartCoroutine("HideMessageInternetAfter10");
		}
	}








	

	IEnumerator ApplyPanoramaToSpheresFromSphere()
	{
		// The panorama on screen moves from _Texture2 to _Texture1 and the blend snaps to 0. The
		// view does not change while _Texture2 takes the next panorama.
		Texture currentPanoTexture1 = mSphere1.renderer.material.GetTexture("_Texture2");
		Texture currentPanoTexture2 = mSphere2.renderer.material.GetTexture("_Texture2");
		Texture currentPanoTexture3 = mSphere3.renderer.material.GetTexture("_Texture2");
		Texture currentPanoTexture4 = mSphere4.renderer.material.GetTexture("_Texture2");

		mSphere1.renderer.material.SetTexture("_Texture1", currentPanoTexture1);
		mSphere2.renderer.material.SetTexture("_Texture1", currentPanoTexture2);
		mSphere3.renderer.material.SetTexture("_Texture1", currentPanoTexture3);
		mSphere4.renderer.material.SetTexture("_Texture1", currentPanoTexture4);

		yield return new WaitForSeconds(0.01f);
		// Update in SwitchToNextPano pushes this value to the shaders on its next frame, hence the
		// short waits around it.
		mSphere.GetComponent<SwitchToNextPano>().value = 0f;
		yield return new WaitForSeconds(0.01f);
		
		// Read before the connection check, since the gaze can move during it.
		GameObject hospotThumbnail = mCollisionDetector.currentObjectHit;	//The Hit object
			
		
		//First, check the internet connexion before loading the pano		
		mLoadingInProgress.enabled = true;

		yield return StartCoroutine(mInternetChecker.CheckConnection());

		if(mPanoramaManager.GetPanoramaFromHotspot(hospotThumbnail) == true)
		{
			while(mPanoramaManager.isCurrentPanoramaReadyToBeDisplayed == false)
			{ 
				yield return null;
			}

			yield return new WaitForSeconds(0.1f);
			mSphere.GetComponent<SwitchToNextPano>().MenuToPano();
			
			yield return new WaitForSeconds(1.5f);
			
			//Set the Hotspots visible
			GameObject currentPanoToDisplay = mPanoramaManager.mCurrentPanorameToDisplay;

			
			//Active renderers
			Renderer[] r = currentPanoToDisplay.GetComponentsInChildren<Renderer>();
			foreach(Renderer render in r)
			{
				render.enabled = true;
			}
			
			//Active colliders
			Collider[] c = currentPanoToDisplay.GetComponentsInChildren<Collider>();
			foreach(Collider collide in c)
			{
				collide.enabled = true;
			}

			yield return new WaitForSeconds(0.01f);
			// changeToPano does nothing at 1, so this second call has an effect only if value has
			// moved off 1.
			mSphere.GetComponent<SwitchToNextPano>().MenuToPano();
			StartCoroutine("WaitForEndTransitionPano");		//Wait for end transition	

			// The old textures are freed only after the new blend has run. They stay on _Texture1,
			// which is not shown once value is 1.
			Destroy(currentPanoTexture1);
			Destroy(currentPanoTexture2);
			Destroy(currentPanoTexture3);
			Destroy(currentPanoTexture4);
			Resources.UnloadUnusedAssets();
		}
		else
		{
			BackToMenu();
			StartCoroutine("HideMessageInternetAfter10");
		}			
	}

	void UnloadHotelPanoTextures()
	{
		Destroy(mSphere1.renderer.material.GetTexture("_Texture2"));
		Destroy(mSphere2.renderer.material.GetTexture("_Texture2"));
		Destroy(mSphere3.renderer.material.GetTexture("_Texture2"));
		Destroy(mSphere4.renderer.material.GetTexture("_Texture2"));
		Resources.UnloadUnusedAssets();
	}

	void HideAllHotspots()
	{	
		// Hides the whole hotspot tree and frees every hotspot texture.
		GimbalCubeUtils.setVisible(All_Hotspots_Father, false, false, false, false, false);

		foreach(HotspotLink link in All_Hotspots_Father.GetComponentsInChildren<HotspotLink>())
		{
			Destroy(link.hotspotTexture);
		}

		Resources.UnloadUnusedAssets();
	}

	IEnumerator TimerBeforeActivateAuto(string ObjectHitName){
		// Dwell selection: sets timerBeforeActivateAuto once the same name has been gazed for
		// mTarget.animDuration seconds.
		float time = 0.0f;

		mTarget.TargetOn();


		// Time does not count while the no-connection message is up.
		while(mInternetChecker.NoInternetConnexionMsg.activeInHierarchy == true)
		{
			yield return null;
		}

		// With animDuration 2, this takes about 120 frames at 60 fps. Targets are compared by
		// name, so two objects sharing a name count as one target.
		while(ObjectHitName == mCollisionDetector.currentObjectName && time < mTarget.animDuration){
			time+= Time.deltaTime;
			yield return null;
		}

		if(ObjectHitName == mCollisionDetector.currentObjectName){
			timerBeforeActivateAuto = true;
		}else{
			// After a successful dwell the target stays on; it is turned off here only when the
			// gaze moved away.
			mTarget.TargetOff();
		}

	}

	public void MessageInternetVisibility(bool visible)
	{
		mInternetChecker.NoInternetConnexionMsg.SetActive(visible);
	}

	public IEnumerator HideMessageInternetAfter10()
	{
		MessageInternetVisibility(true);
		yield return new WaitForSeconds(10f);
		mInternetChecker.NoInternetConnexionMsg.SetActive(false);
	}
}
