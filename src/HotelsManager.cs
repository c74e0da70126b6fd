using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Loads the hotel list and thumbnails, from the content server or from the device's copy when
/// offline, and hands them to the thumbnail grid grouped by country.
/// </summary>
public class HotelsManager : MonoBehaviour {

	public string mHotelBaseURL;				//Content server
	public string pathToPanoramaRepository;		//A hotel linkedURL is appended to it

	InternetChecker mInternetChecker;
	ThumbnailGridManager mThumbnailGridManager;
	SceneManager mSceneManager;

	/// <summary>
	/// The managers are found by name, so they must be active at the first frame; a missing one
	/// makes GetComponent throw NullReferenceException.
	/// </summary>
	void Awake () {
		mInternetChecker = GameObject.Find("[InternetConnectionManager]").GetComponent<InternetChecker>();
		mThumbnailGridManager = GameObject.Find("[ThumbnailGridManager]").GetComponent<ThumbnailGridManager>();
		mSceneManager = GameObject.Find("[SceneManager]").GetComponent<SceneManager>();
	}

	void Start () {
		// Started by name, so StopCoroutine("LoadHotels") can end it.
		StartCoroutine("LoadHotels");
	}

	IEnumerator LoadHotels () {
		yield return StartCoroutine(mInternetChecker.CheckConnection());
		bool online = mInternetChecker.isInternetAvailable;

		//Hotel list from the server, or its copy on the device
		string localHotels = Application.persistentDataPath + "/hotels.json";
		WWW hotelsRequest = new WWW(online ? mHotelBaseURL + "/hotels.json" : "file://" + localHotels);
		yield return hotelsRequest;
		// A failed list ends loading here, with the no-connection message shown and no grid built.
		if (hotelsRequest.error != null) {
			Debug.Log("No hotel list on the server nor on the device : " + hotelsRequest.error);
			mSceneManager.MessageInternetVisibility(true);
			yield break;
		}
		if (online) {
			// The device copy is replaced only after a successful download, so offline runs read
			// the last list fetched online.
			File.WriteAllBytes(localHotels, hotelsRequest.bytes);
		}
		List<Hotel> hotels = JsonConvert.DeserializeObject<List<Hotel>>(hotelsRequest.text);

		//Thumbnails, grouped by country in the order the hotels come
		List<HotelsByCountry> hotelsByCountry = new List<HotelsByCountry>();
		foreach (Hotel hotel in hotels) {
			HotelThumbnail hotelThumbnail = new HotelThumbnail();
			hotelThumbnail.hotel = hotel;

			string localThumbnail = Application.persistentDataPath + "/" + hotel.thumbnail;
			WWW thumbnailRequest = new WWW(online ? mHotelBaseURL + "/" + hotel.thumbnail : "file://" + localThumbnail);
			yield return thumbnailRequest;
			// A failed thumbnail leaves thumbnailSprite null, but the hotel stays in the grid.
			if (thumbnailRequest.error != null) {
				Debug.Log("Error loading hotel thumbnail " + hotel.thumbnail + " : " + thumbnailRequest.error);
			} else {
				if (online) {
					// The thumbnail name may contain folders: "img/a.jpg" is saved under
					// persistentDataPath/img.
					GimbalCubeUtils.CheckDirectoryAndCreateIfDoesNotExists(Path.GetDirectoryName(localThumbnail));
					File.WriteAllBytes(localThumbnail, thumbnailRequest.bytes);
				}
				Texture2D picture = thumbnailRequest.texture;
				hotelThumbnail.thumbnailSprite = Sprite.Create(picture, new Rect(0, 0, picture.width, picture.height), new Vector2(0.5f, 0.5f));
			}

			// Countries keep the order in which they first appear: hotels in A, B, A give A with
			// two hotels, then B.
			HotelsByCountry country = hotelsByCountry.Find(c => c.country == hotel.country);
			if (country == null) {
				country = new HotelsByCountry();
				country.country = hotel.country;
				country.hotelsThumbnail = new List<HotelThumbnail>();
				hotelsByCountry.Add(country);
			}
			country.hotelsThumbnail.Add(hotelThumbnail);
		}

		mThumbnailGridManager.GenerateAllThumbnail(hotelsByCountry);
	}
}
