/*
 * Loads a panorama described by JSON, fetched from the panorama repository or read from a copy
 * under the app's persistent data folder, and shows it on SceneManager's four sphere parts.
 * GetPanorama or GetPanoramaFromHotspot picks the JSON source and starts a coroutine that saves
 * and parses the JSON, creates hidden hotspots and loads the four SD parts, then the four HD
 * parts. The part loaders fill shared texture arrays and ready flags. CreateAndLoadPanorama polls
 * those flags, applies SD, raises isCurrentPanoramaReadyToBeDisplayed so hotspots appear, then
 * swaps in HD and frees SD. Saved JSON, parts and thumbnails are written only after their path is
 * checked to lie inside DownloadPath.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Newtonsoft.Json;
using System.IO;
using System.Linq;
using UnityEngine.UI;


public class PanoramaManager : MonoBehaviour
{

    /// <summary>
    /// Overwritten in Awake with Application.persistentDataPath. JSON copies, version files,
    /// panorama parts and hotspot thumbnails are all stored below it.
    /// </summary>
    public String DownloadPath;
    private String mPathToCurrentPanoramaJson = String.Empty;
    public GameObject PanoramaPrefab;
    private HotelsManager mHotelsManager;
    /// <summary>
    /// Last parsed JSON; CreateAndLoadPanorama reads its id to find the panorama object.
    /// </summary>
    private PanoramaContainer mCurrentPanoramaContainer = null;

    private SceneManager mSceneManager;
    /// <summary>
    /// Set to false when a load starts, and to true by CreateAndLoadPanorama once the SD textures
    /// are on the spheres. Hotspot thumbnail coroutines wait on it before showing hotspots.
    /// </summary>
    public bool isCurrentPanoramaReadyToBeDisplayed = false;
    /// <summary>
    /// One texture per sphere part, indexed 0 to 3 and filled by DownloadPanoPart. The matching
    /// IsSDReady and IsHDReady flags say which slots hold a loaded image for the current pass.
    /// </summary>
    Texture2D[] SD;
    Texture2D[] HD;
    bool[] IsSDReady;
    bool[] IsHDReady;

    private InternetChecker mInternetChecker;
    /// <summary>
    /// Path of the JSON relative to the repository root, reused as its relative path under
    /// DownloadPath.
    /// </summary>
    private String mCurrentJsonUrl = String.Empty;

    private HotelLink mHotelLink;
    private HotspotLink mHotspotLink;

    String prefixFilePath = String.Empty;

    public GameObject mHotspotPrefab;
    public GameObject mCurrentPanorameToDisplay;

    /// <summary>
    /// Holds only hotspots whose thumbnail loaded; hotspots whose thumbnail fails or is missing
    /// offline are never added here, so DestroyHotspots removes every hotspot under
    /// All_Hotspots_Father instead.
    /// </summary>
    private List<GameObject> mHotspots;
    private Text mLoadingInProgress;

    void Awake()
    {
        DownloadPath = Application.persistentDataPath;
        // Each lookup needs a scene object with exactly this name that carries the component. If
        // it is missing, GetComponent is called on null and Awake throws.
        mHotelsManager = GameObject.Find("[HotelsManager]").GetComponent<HotelsManager>();
        mSceneManager = GameObject.Find("[SceneManager]").GetComponent<SceneManager>();
        mInternetChecker = GameObject.Find("[InternetConnectionManager]").GetComponent<InternetChecker>();
        mLoadingInProgress = GameObject.Find("LoadingInfo").GetComponent<Text>();

        prefixFilePath = "file:///";
    }
    
    // Use this for initialization
    void Start()
    {
        // Four slots per quality, one for each of SceneManager's mSphere1 to mSphere4.
        SD = new Texture2D[4];
        HD = new Texture2D[4];
        IsSDReady = new bool[4];
        IsHDReady = new bool[4];
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Removes every child of All_Hotspots_Father. Does nothing before the first load, while
    /// mHotspots is still null. The list itself is left as is; both callers replace it right after.
    /// </summary>
    public void DestroyHotspots()
    {
        if (mHotspots!=null)
        { 
        foreach (Transform item in mSceneManager.All_Hotspots_Father.transform)
        {
            GameObject.Destroy(item.gameObject);
        }
    }
    }

    /// <summary>
    /// Starts loading the panorama linked to a hotel thumbnail. Returns true once the load
    /// coroutine is started, not when the panorama is shown. Returns false only when the JSON must
    /// come from disk but no copy exists.
    /// </summary>
    public bool GetPanorama(GameObject hotelThumbnail)
    {

        // Halts every load still running for an earlier panorama, so its parts cannot land in the
        // shared texture slots of this one.
        this.StopAllCoroutines();


        Debug.Log("GetPanorama hotelThumbnail Name " + hotelThumbnail.name);

        mHotelLink = hotelThumbnail.GetComponent<HotelLink>();

        DestroyHotspots();
        mHotspots = new List<GameObject>();

        mCurrentJsonUrl = mHotelLink.hotel.linkedURL;

        // Remote source by default, built from the repository path plus the hotel's linked URL.
        mPathToCurrentPanoramaJson = mHotelsManager.pathToPanoramaRepository + mCurrentJsonUrl;

        bool isPlayingLocally = false;

        if (!mInternetChecker.isInternetAvailable || mHotelLink.JsonDownloaded)
        {


            if (File.Exists(DownloadPath + "/" + mCurrentJsonUrl) == false)
            {
                return false;
            }

            Debug.Log("Load local Panorama Json there " + prefixFilePath + DownloadPath + "/" + mCurrentJsonUrl);

            mPathToCurrentPanoramaJson = prefixFilePath + DownloadPath + "/" + mCurrentJsonUrl;

            isPlayingLocally = true;
        }

        // Cleared before the coroutine starts so hotspots from this load stay hidden until its SD
        // textures are applied.
        isCurrentPanoramaReadyToBeDisplayed = false;

        StartCoroutine(GetPanoramaCo(mPathToCurrentPanoramaJson, isPlayingLocally));

        return true;
    }


    /// <summary>
    /// Same flow as GetPanorama, but the JSON comes from a hotspot's POI, placed under /panos/, and
    /// the saved flag is the HotspotLink's.
    /// </summary>
    public bool GetPanoramaFromHotspot(GameObject hospotThumbnail)
    {

        this.StopAllCoroutines();

        Debug.Log("GetPanoramaFromHotspot hospotThumbnail Name " + hospotThumbnail.name);

        mHotspotLink = hospotThumbnail.GetComponent<HotspotLink>();

        // For example, a linkedURL of x.json gives /panos/x.json, both on the server and under
        // DownloadPath.
        mCurrentJsonUrl = "/panos/" + mHotspotLink.poi.linkedURL;

        DestroyHotspots();
       mHotspots = new List<GameObject>();

        mPathToCurrentPanoramaJson = mHotelsManager.pathToPanoramaRepository + mCurrentJsonUrl;

        bool isPlayingLocally = false;

        if (!mInternetChecker.isInternetAvailable||mHotspotLink.JsonDownloaded)
        {

            if (File.Exists(DownloadPath + "/" + mCurrentJsonUrl) == false)
            {
                return false;
            }

            Debug.Log("Load local Panorama Json there " + prefixFilePath + DownloadPath + "/" + mCurrentJsonUrl);

            mPathToCurrentPanoramaJson = prefixFilePath + DownloadPath + "/" + mCurrentJsonUrl;

            isPlayingLocally = true;
        }


        isCurrentPanoramaReadyToBeDisplayed = false;

        StartCoroutine(GetPanoramaFromHotspotCo(mPathToCurrentPanoramaJson, isPlayingLocally));

        return true;

    }


    #region Panorama Management

    // Creation Panorama
    public IEnumerator GetPanoramaCo(String panoramaUrl, bool isLoadedLocally)
    {
        
        
        // Fetches the JSON, saves it for offline use, parses and checks it, then drives the
        // SD-then-HD load. On a fetch or parse failure it shows the message and returns to the
        // menu without loading anything.
        WWW panoJsonWebRequest = null;
        
        if (isLoadedLocally)
        {
            panoJsonWebRequest = new WWW(panoramaUrl);
        }
        else
        {
            // Appending a query value makes the URL differ from the cached one so a fresh copy is
            // fetched; the value is Time.time, which differs between calls.
            panoJsonWebRequest = new WWW(panoramaUrl + "?"+ Time.time);
        }

        yield return panoJsonWebRequest;

        // Any request error, including a missing local file, ends the load here.
        if (panoJsonWebRequest.error != null)
        {
            Debug.Log("GetPanoramaCo request error : " + panoJsonWebRequest.error + " at URL = " + panoramaUrl);

            StartCoroutine(mSceneManager.HideMessageInternetAfter10());
            mSceneManager.BackToMenu();

            yield break;
        }

        // Makes sure the folder exists before the JSON is written into it.
        GimbalCubeUtils.CheckDirectoryAndCreateIfDoesNotExists(DownloadPath + "/panos");

        // The bytes are written to the same path that GetPanorama checks. That is why
        // JsonDownloaded makes later calls read the local copy.
        if (mHotelLink.JsonDownloaded == false)
        {

            Debug.Log("Panorama Json does not exist at URL = " + DownloadPath + "/panos");

            string fullPath = DownloadPath + "/" + mCurrentJsonUrl;
            // The relative URL could contain .. segments. When the resolved path leaves
            // DownloadPath, both the write and the flag are skipped.
            if (IsInsideDownloadPath(fullPath))
            {
                File.WriteAllBytes(fullPath, panoJsonWebRequest.bytes);

                mHotelLink.JsonDownloaded = true;
            }
        }

        bool jsonParsed = false;

        try
        {
            // Any exception here, such as malformed JSON or a null result whose id is then read,
            // lands in the catch.
            mCurrentPanoramaContainer = JsonConvert.DeserializeObject<PanoramaContainer>(panoJsonWebRequest.text);
            // The id becomes a folder name for the parts and Version.txt, so an id resolving
            // outside DownloadPath is rejected like malformed JSON.
            if (!IsInsideDownloadPath(DownloadPath + "/panos/" + mCurrentPanoramaContainer.id + "/"))
            {
                throw new IOException("Panorama id points outside the download folder");
            }
            jsonParsed = true;
        }
        catch
        {
            Debug.Log("Panorama json error : at URL = " + panoramaUrl);
            StartCoroutine(mSceneManager.HideMessageInternetAfter10());
            mSceneManager.BackToMenu();
        }


        // jsonParsed is false only after the catch has already sent the user back to the menu, so
        // nothing more runs.
        if (jsonParsed)
        {

        // Creation pano */-panoId-*/SD - HD
        GimbalCubeUtils.CheckDirectoryAndCreateIfDoesNotExists(DownloadPath + "/panos");
        GimbalCubeUtils.CheckDirectoryAndCreateIfDoesNotExists(DownloadPath + "/panos/hotspots");
        // Layout per panorama: panos/<id>/SD and panos/<id>/HD hold the parts, and
        // panos/<id>/Version.txt holds the version.
        GimbalCubeUtils.CheckDirectoryAndCreateIfDoesNotExists(DownloadPath + "/panos/" + mCurrentPanoramaContainer.id);
        GimbalCubeUtils.CheckDirectoryAndCreateIfDoesNotExists(DownloadPath + "/panos/" + mCurrentPanoramaContainer.id + "/SD");
        GimbalCubeUtils.CheckDirectoryAndCreateIfDoesNotExists(DownloadPath + "/panos/" + mCurrentPanoramaContainer.id + "/HD");

        // Hotspots are created before the textures load, and their thumbnails load in parallel
        // with the parts.
        DownloadHotspots(mCurrentPanoramaContainer);

        // New or changed version: every part is fetched from baseURL. Same version: parts are read
        // from disk, and each missing file falls back to baseURL.
        if (isPanoNeedToBeDownloaded(mCurrentPanoramaContainer))
        {
            DownloadPanoramaParts(mCurrentPanoramaContainer, false, false);

            // SD is loaded and awaited first, so the panorama can be shown at low resolution
            // before HD starts.
            while (!checkIfSDReady())
            {
                yield return null;
            }

            DownloadPanoramaParts(mCurrentPanoramaContainer, true, false);
        }
        else
        {
            DownloadPanoramaParts(mCurrentPanoramaContainer, false, true);

            while (!checkIfSDReady())
            {
                yield return null;
            }

            DownloadPanoramaParts(mCurrentPanoramaContainer, true, true);
        }

        while (!checkIfHDReady())
        {
            yield return null;
        }

        // The loading label is hidden only when all four HD parts are in. A failing part stops
        // this coroutine before it gets here.
        mLoadingInProgress.enabled = false;

        }

    }


    // Creation Panorama
    public IEnumerator GetPanoramaFromHotspotCo(String panoramaUrl, bool isLoadedLocally)
    {

        // Same steps as GetPanoramaCo, except that the saved-JSON flag is set on mHotspotLink.
        WWW panoJsonWebRequest = null;

        if (isLoadedLocally)
        {
            panoJsonWebRequest = new WWW(panoramaUrl);
        }
        else
        {
            panoJsonWebRequest = new WWW(panoramaUrl + "?" + Time.time);
        }

        yield return panoJsonWebRequest;

        if (panoJsonWebRequest.error != null)
        {
            Debug.Log("GetPanoramaCo request error : " + panoJsonWebRequest.error + " at URL = " + panoramaUrl);
            StartCoroutine(mSceneManager.HideMessageInternetAfter10());
            mSceneManager.BackToMenu();
            yield break;
        }

        GimbalCubeUtils.CheckDirectoryAndCreateIfDoesNotExists(DownloadPath + "/panos");

        // When the hotspot's JSON was already saved, the copy read from disk is not written again.
        if (mHotspotLink.JsonDownloaded==false)
        {

            Debug.Log("Download Panorama Json here " + DownloadPath + "/panos");

            String fullPath = DownloadPath + "/" + mCurrentJsonUrl;
            if (IsInsideDownloadPath(fullPath))
            {
                File.WriteAllBytes(fullPath, panoJsonWebRequest.bytes);

                mHotspotLink.JsonDownloaded = true;
            }
        }

        bool jsonParsed = false;

        try
        {
            mCurrentPanoramaContainer = JsonConvert.DeserializeObject<PanoramaContainer>(panoJsonWebRequest.text);
            if (!IsInsideDownloadPath(DownloadPath + "/panos/" + mCurrentPanoramaContainer.id + "/"))
            {
                throw new IOException("Panorama id points outside the download folder");
            }
            jsonParsed = true;
        }
        catch
        {
            Debug.Log("GetPanoramaCo json error : ");
            StartCoroutine(mSceneManager.HideMessageInternetAfter10());
            mSceneManager.BackToMenu();

        }

        if (jsonParsed)
        {

        // Creation pano */-panoId-*/SD - HD
        GimbalCubeUtils.CheckDirectoryAndCreateIfDoesNotExists(DownloadPath + "/panos");
        GimbalCubeUtils.CheckDirectoryAndCreateIfDoesNotExists(DownloadPath + "/panos/hotspots");
        GimbalCubeUtils.CheckDirectoryAndCreateIfDoesNotExists(DownloadPath + "/panos/" + mCurrentPanoramaContainer.id);
        GimbalCubeUtils.CheckDirectoryAndCreateIfDoesNotExists(DownloadPath + "/panos/" + mCurrentPanoramaContainer.id + "/SD");
        GimbalCubeUtils.CheckDirectoryAndCreateIfDoesNotExists(DownloadPath + "/panos/" + mCurrentPanoramaContainer.id + "/HD");

        DownloadHotspots(mCurrentPanoramaContainer);

        if (isPanoNeedToBeDownloaded(mCurrentPanoramaContainer))
        {
            DownloadPanoramaParts(mCurrentPanoramaContainer, false, false);

            while (!checkIfSDReady())
            {
                yield return null;
            }

            DownloadPanoramaParts(mCurrentPanoramaContainer, true, false);
        }
        else
        {
            DownloadPanoramaParts(mCurrentPanoramaContainer, false, true);

            while (!checkIfSDReady())
            {
                yield return null;
            }

            DownloadPanoramaParts(mCurrentPanoramaContainer, true, true);
        }

        while (!checkIfHDReady())
        {
            yield return null;
        }

        mLoadingInProgress.enabled = false;

        }

    }

    /// <summary>
    /// Starts one loader per part for the chosen quality, then starts CreateAndLoadPanorama. With
    /// isLoadedLocally, each part is read from DownloadPath/panos/&lt;id&gt;/ if the file exists
    /// there; otherwise it is fetched from baseURL and saved.
    /// </summary>
    void DownloadPanoramaParts(PanoramaContainer panoContainer, bool isHD, bool isLoadedLocally)
    {

        String baseURL = panoContainer.baseURL;

        List<PanoramaPart> panoParts = panoContainer.panoParts;


        // Every call clears both the SD and the HD flags of all four slots, whichever quality it
        // loads.
        for (int i = 0; i < 4; i++)
        {
            IsSDReady[i] = false;
            IsHDReady[i] = false;
        }


        // Remote loaders get isLoadedLocally false, so DownloadPanoPart saves what they fetch.
        if (isLoadedLocally == false)
        {
            foreach (PanoramaPart panoPart in panoParts)

            {
                if (!isHD)
                {
                    StartCoroutine(DownloadPanoPart(baseURL, panoContainer.id, panoPart.textures.SD.url, false));
                }
                else
                {
                    StartCoroutine(DownloadPanoPart(baseURL, panoContainer.id, panoPart.textures.HD.url, false));
                }
            }
        }
        else
        {
            // Local Url
        String localURL = DownloadPath + "/panos/" + panoContainer.id + "/";

            foreach (PanoramaPart panoPart in panoParts)
               
            {
                if (isHD)
                {
                    if(File.Exists(localURL+panoPart.textures.HD.url))
                    { 
                    StartCoroutine(DownloadPanoPart(prefixFilePath + localURL, panoContainer.id, panoPart.textures.HD.url,true));
                    }
                    else
                    {
                        StartCoroutine(DownloadPanoPart(baseURL, panoContainer.id, panoPart.textures.HD.url, false));
                    }
                }
                else
                {
                    if (File.Exists(localURL + panoPart.textures.SD.url))
                    {
                        StartCoroutine(DownloadPanoPart(prefixFilePath + localURL, panoContainer.id, panoPart.textures.SD.url, true));
                    }
                    else
                    {
                        StartCoroutine(DownloadPanoPart(baseURL, panoContainer.id, panoPart.textures.SD.url, false));
                    }
                }
            }

        }


        // Started by name, once per call. Each panorama therefore gets one instance for the SD
        // pass and one for the HD pass, and each waits on the shared flags.
        StartCoroutine("CreateAndLoadPanorama", panoContainer);

    }

    /// <summary>
    /// Compares the JSON's version with panos/&lt;id&gt;/Version.txt, and updates the file to the
    /// JSON's version whenever it returns true. For example, stored 3 and JSON 4 writes 4 and
    /// returns true; stored 4 and JSON 4 returns false.
    /// </summary>
    public bool isPanoNeedToBeDownloaded(PanoramaContainer panoContainer)
    {

        
        String localPanoVersionPath = DownloadPath + "/panos/" + panoContainer.id + "/Version.txt";

        // No file means the panorama was never stored, so it counts as needing a download.
        if (File.Exists(localPanoVersionPath) == false)
        {
            File.WriteAllText(localPanoVersionPath, panoContainer.version.ToString());

            Debug.Log("Creating localPanoVersionPath for PanoId = " + panoContainer.id);
            return true;
        }

        // The file holds only the number written by this method.
        int localPanoVersion = int.Parse(File.ReadAllText(localPanoVersionPath));

        if (localPanoVersion != panoContainer.version)
        {
            File.WriteAllText(localPanoVersionPath, panoContainer.version.ToString());
            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads one part image from BaseUrl + PanoPartPath and saves it under panos/&lt;PanoID&gt;/
    /// when it came from the network. It then places the image in a slot chosen by the digits in
    /// its path.
    /// </summary>
    IEnumerator DownloadPanoPart(String BaseUrl, String PanoID, String PanoPartPath, bool isLoadedLocally)
    {
        Debug.Log("DownloadPanoPart WWW " + BaseUrl + PanoPartPath);

        WWW www = new WWW(BaseUrl + PanoPartPath);

        // Polls once per frame until the request finishes.
        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            Debug.Log("Error downloading Pano Picture at URL " + BaseUrl + PanoPartPath);
            // Without this tile the panorama never gets ready: the other loads stop and, as when
            // the JSON fails, the menu comes back with the message.
            this.StopAllCoroutines();
            StartCoroutine(mSceneManager.HideMessageInternetAfter10());
            mSceneManager.BackToMenu();
        }
        else
        {
            if (!isLoadedLocally)
            {
                // PanoPartPath is relative, so a part such as SD/1.jpg is saved to
                // DownloadPath/panos/<id>/SD/1.jpg. That is the path DownloadPanoramaParts checks
                // on later local loads.
                string fullPath = DownloadPath + "/panos/" + PanoID + "/" + PanoPartPath;
                if (IsInsideDownloadPath(fullPath))
                {
                    File.WriteAllBytes(fullPath, www.bytes);
                }
            }

            // The 4x4 size is a placeholder; LoadImageIntoTexture resizes the texture to the
            // loaded image.
            Texture2D picture = new Texture2D(4, 4, TextureFormat.ETC2_RGB4, true);

            www.LoadImageIntoTexture(picture);

            picture.wrapMode = TextureWrapMode.Clamp;
            picture.filterMode = FilterMode.Bilinear;

            // The slot is chosen by substrings: a path containing SD and 3 fills SD[2]. A path
            // with several of the digits 1 to 4 fills each matching slot, and one containing both
            // SD and HD fills both arrays.
            if (PanoPartPath.Contains("SD"))
            {
                if (PanoPartPath.Contains("1"))
                {
                    SD[0] = picture;
                    IsSDReady[0] = true;
                }
                if (PanoPartPath.Contains("2"))
                {
                    SD[1] = picture;
                    IsSDReady[1] = true;
                }
                if (PanoPartPath.Contains("3"))
                {
                    SD[2] = picture;
                    IsSDReady[2] = true;
                }
                if (PanoPartPath.Contains("4"))
                {
                    SD[3] = picture;
                    IsSDReady[3] = true;
                }

            }

            if (PanoPartPath.Contains("HD"))
            {
                if (PanoPartPath.Contains("1"))
                {
                    HD[0] = picture;
                    IsHDReady[0] = true;
                }
                if (PanoPartPath.Contains("2"))
                {
                    HD[1] = picture;
                    IsHDReady[1] = true;
                }
                if (PanoPartPath.Contains("3"))
                {
                    HD[2] = picture;
                    IsHDReady[2] = true;
                }
                if (PanoPartPath.Contains("4"))
                {
                    HD[3] = picture;
                    IsHDReady[3] = true;
                }
            }

        }
    }

    /// <summary>
    /// Creates one hidden hotspot per POI under All_Hotspots_Father and starts loading its
    /// thumbnail. A null pois list creates none.
    /// </summary>
    private void DownloadHotspots(PanoramaContainer panoContainer)
    {

        if(panoContainer.pois != null)
        {
        // Remote thumbnails are addressed relative to the hotel base URL. Local copies use the
        // same relative name under DownloadPath/panos/.
        String mHotspotFolder = mHotelsManager.mHotelBaseURL + "/panos/";

        foreach (POI currentPOI in panoContainer.pois)
        {
            GameObject hotspot = Instantiate(mHotspotPrefab) as GameObject;

            // Named after the panorama it links to.
            hotspot.name = currentPOI.linkedPanoId;

            hotspot.SetActive(true);

            GimbalCubeUtils.setVisible(hotspot, false);
            HotspotLink hotspotLink = hotspot.GetComponentInChildren<HotspotLink>();
            hotspotLink.poi = currentPOI;

            // POI x is used as yaw with a 180 degree offset, and y as pitch. For example, x 90, y
            // 10 and z 0 give angles (10, 270, 0).
            hotspot.transform.localEulerAngles = new Vector3(currentPOI.y, currentPOI.x + 180.0f, currentPOI.z);
            // Setting parent keeps the world rotation, so the angles above act as world angles.
            // Being under All_Hotspots_Father lets DestroyHotspots remove it.
            hotspot.transform.parent = mSceneManager.All_Hotspots_Father.transform;

                // lire sur le device et si cela n'existe pas le télécharger depuis le JSON
                if (!hotspot.GetComponentInChildren<HotspotLink>().HotspotDownloaded && mInternetChecker.isInternetAvailable)
                {
                    // Fetched remotely only while online and not yet saved. Otherwise a local copy
                    // is used if present; with neither, the thumbnail is never loaded.
                    StartCoroutine(DownloadHotspotThumbnail(mHotspotFolder, currentPOI.thumbnail, hotspot,false));
                }
                else
                {

                    String localFile = DownloadPath + "/panos/" + currentPOI.thumbnail;

                    if ( File.Exists(localFile))
                    {
                        String localFolder = prefixFilePath + DownloadPath + "/panos/";

                        StartCoroutine(DownloadHotspotThumbnail(localFolder, currentPOI.thumbnail, hotspot,true));
                    }

                }            

        }

        }
    }


    /// <summary>
    /// Loads one thumbnail, saves it once under DownloadPath/panos/, puts it on the hotspot's
    /// HotspotThumbnail image and adds the hotspot to mHotspots. It then waits until the panorama
    /// is displayed and shows every hotspot in the list.
    /// </summary>
    private IEnumerator DownloadHotspotThumbnail(String baseURL, String hotspotUrl, GameObject hotspotGameObject,bool isLoadedLocally)
    {

        Debug.Log("Download Hostpot " + baseURL + hotspotUrl);

        WWW www = new WWW(baseURL + hotspotUrl);

        while (!www.isDone)
        {
            yield return null;
        }

        // A failed thumbnail is only logged. Its hotspot is not added to mHotspots, yet this
        // coroutine still goes on to show the others.
        if (www.error != null)
        {
            Debug.Log("Error downloading Hostpot Picture at URL " + baseURL + hotspotUrl);
        }
        else
        {

            String fullPath = DownloadPath + "/panos/" + hotspotUrl;

            // Only a file not yet on disk is written, and only then is HotspotDownloaded set; a
            // thumbnail read locally is never rewritten.
            if (IsInsideDownloadPath(fullPath) && !File.Exists(fullPath))
            {
                File.WriteAllBytes(fullPath, www.bytes);
                hotspotGameObject.GetComponentInChildren<HotspotLink>().HotspotDownloaded = true;

            }

            // LoadImageIntoTexture replaces the 256x256 size with the image's own.
            Texture2D picture = new Texture2D(256, 256, TextureFormat.RGB24, false);
            www.LoadImageIntoTexture(picture);
            picture.wrapMode = TextureWrapMode.Clamp;
            picture.filterMode = FilterMode.Bilinear;

            // The sprite covers the whole texture, with its pivot at the centre.
            Sprite sprite = Sprite.Create(picture, new Rect(0, 0, picture.width, picture.height), new Vector2(0.5f, 0.5f));

            // Every child Image named HotspotThumbnail gets the sprite; other images are left
            // alone.
            foreach (Image img in hotspotGameObject.GetComponentsInChildren<Image>())
           {
                if (img.gameObject.name == "HotspotThumbnail")
                {
                    img.sprite = sprite;
                }
            }

            hotspotGameObject.GetComponentInChildren<HotspotLink>().hotspotTexture = picture;

            mHotspots.Add(hotspotGameObject);

        }

        // Hotspots stay hidden until CreateAndLoadPanorama has applied the SD textures.
        while (!isCurrentPanoramaReadyToBeDisplayed)
        {
            yield return null;
        }


        // Each finishing coroutine shows the whole list, so the last one to finish makes every
        // loaded hotspot visible.
        foreach (GameObject hotspot in mHotspots)
        {
            GimbalCubeUtils.setVisible(hotspot, true);
        }


    }

    /// <summary>
    /// True when path resolves inside DownloadPath. The base gets a trailing separator so a sibling
    /// folder such as DownloadPath2 does not match. DownloadPath/panos/../../x resolves above
    /// DownloadPath and returns false, and a path GetFullPath rejects also returns false.
    /// </summary>
    private bool IsInsideDownloadPath(String path)
    {
        try
        {
            String basePath = Path.GetFullPath(DownloadPath + "/");
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// True only when all four SD flags are set; any one false gives false.
    /// </summary>
    public bool checkIfSDReady()
    {
        bool bResult = true;

        foreach (bool res in IsSDReady)
        {
            if (res == false)
            {
                bResult = false;
                break;
            }
        }

        return (bResult);
    }

    /// <summary>
    /// Same check over the four HD flags.
    /// </summary>
    public bool checkIfHDReady()
    {
        bool bResult = true;

        foreach (bool res in IsHDReady)
        {
            if (res == false)
            {
                bResult = false;
                break;
            }
        }

        return (bResult);
    }

    /// <summary>
    /// Finds or creates the object named Panorama_&lt;id&gt;, waits for the SD set, puts it on the
    /// four spheres and marks the panorama displayable. It then does the same with the HD set and
    /// destroys the SD textures.
    /// </summary>
    IEnumerator CreateAndLoadPanorama(PanoramaContainer pano)
    {
        GameObject currentPanorama;

        // An existing object for this id is reused, so revisiting a panorama keeps one object per
        // id.
        if (GameObject.Find("Panorama_" + mCurrentPanoramaContainer.id) != null)
        {
            currentPanorama = GameObject.Find("Panorama_" + mCurrentPanoramaContainer.id);


        }
        else
        {
            currentPanorama = Instantiate(PanoramaPrefab) as GameObject;
            currentPanorama.name = "Panorama_" + pano.id;

        }

        // Get Panorama Links and Manage Textures

        PanoLink currentPanoLink = GameObject.Find("Panorama_" + pano.id).GetComponent<PanoLink>();
        // The PanoLink is found by name, so it must sit on the panorama's root object.
        currentPanoLink.currentHotspotsToDisplay = currentPanorama;
        mCurrentPanorameToDisplay = currentPanorama;

        while (!checkIfSDReady())
        {
            yield return null;
        }

        currentPanoLink.panoTexture1 = SD[0];
        currentPanoLink.panoTexture2 = SD[1];
        currentPanoLink.panoTexture3 = SD[2];
        currentPanoLink.panoTexture4 = SD[3];

        // Each sphere part gets its slot through the material's _Texture2 property.
        mSceneManager.mSphere1.GetComponent<Renderer>().material.SetTexture("_Texture2", currentPanoLink.panoTexture1);
        mSceneManager.mSphere2.GetComponent<Renderer>().material.SetTexture("_Texture2", currentPanoLink.panoTexture2);
        mSceneManager.mSphere3.GetComponent<Renderer>().material.SetTexture("_Texture2", currentPanoLink.panoTexture3);
        mSceneManager.mSphere4.GetComponent<Renderer>().material.SetTexture("_Texture2", currentPanoLink.panoTexture4);

        // Releases the hotspot thumbnail coroutines waiting in DownloadHotspotThumbnail.
        isCurrentPanoramaReadyToBeDisplayed = true;

        while (!checkIfHDReady())
        {
            yield return null;
        }

        currentPanoLink.panoTexture1 = HD[0];
        currentPanoLink.panoTexture2 = HD[1];
        currentPanoLink.panoTexture3 = HD[2];
        currentPanoLink.panoTexture4 = HD[3];

        mSceneManager.mSphere1.GetComponent<Renderer>().material.SetTexture("_Texture2", currentPanoLink.panoTexture1);
        mSceneManager.mSphere2.GetComponent<Renderer>().material.SetTexture("_Texture2", currentPanoLink.panoTexture2);
        mSceneManager.mSphere3.GetComponent<Renderer>().material.SetTexture("_Texture2", currentPanoLink.panoTexture3);
        mSceneManager.mSphere4.GetComponent<Renderer>().material.SetTexture("_Texture2", currentPanoLink.panoTexture4);

        // SD textures are destroyed only after this wait, once the HD set is already on the
        // materials.
        yield return new WaitForSeconds(0.1f);

        UnloadHotelPanoTexturesSD();

    }

    // Unloads the SD textures of the 4 sphere parts 
    private void UnloadHotelPanoTexturesSD()
    {
        Debug.Log("UnloadHotelPanoTexturesSD");

        // SD keeps references to the destroyed textures until the next SD pass fills the slots
        // again.
        Destroy(SD[0]);
        Destroy(SD[1]);
        Destroy(SD[2]);
        Destroy(SD[3]);


        // Liberation de la mémoire
        Resources.UnloadUnusedAssets();
    }

    #endregion

}
