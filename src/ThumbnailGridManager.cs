/*
 * Builds paged thumbnail grids of hotels, one country at a time, and pages through them with
 * iTween animations. GenerateAllThumbnail must run first. It clones ThumbnailPrefab once per
 * hotel, splits each country into pages of at most nine, and angles each clone by its slot. It
 * then hides every page, stores the pages per country in mHotelThumbnailGroupList, and shows the
 * first page. The next and previous coroutines share the two current indices with
 * UpdateTextPreviousNext and ResetCurrentGridButton. Paging wraps from the last page of the last
 * country to the first and back, and the thumbnail count on each shown page also tilts the country
 * label and logo parents.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ThumbnailGridManager : MonoBehaviour {

	/// <summary>
	/// Set true only once the first page has been shown and its labels filled; nothing here sets it
	/// back to false.
	/// </summary>
	public bool HotelGridReady;

	public GameObject ThumbnailPrefab;

	/// <summary>
	/// Keeps the last list passed to GenerateAllThumbnail.
	/// </summary>
	private List<HotelsByCountry> mHotelsByCountry;

	/// <summary>
	/// One entry per country, in input order, each holding that country's page objects with page 0
	/// first.
	/// </summary>
	private List<ThumbnailCountryGroupList> mHotelThumbnailGroupList;

	private Text mCountryText;

	/// <summary>
	/// Index of the shown country in mHotelThumbnailGroupList; together with the page index below
	/// it picks the visible page.
	/// </summary>
	private int currentCountryDisplayedId;

	private int currentCountryGroupDisplayedId;

	private Text mNextCountryText;
	
	private Text mPreviousCountryText;

	private GameObject mThumbnailGridFather;

	private GameObject mFatherSolvatorHotelLogo;

	private GameObject mFatherCountry;

	/// <summary>
	/// Selects the French description over the English one when thumbnails are built; Awake only
	/// ever sets it to true, so a true value set in the inspector also stays.
	/// </summary>
	public bool isFR;

	/// <summary>
	/// Finds the label texts and parent objects by scene name; GetComponent on a name that is not
	/// found throws, so these objects must exist when this component wakes.
	/// </summary>
	void Awake(){
		mHotelsByCountry = new List<HotelsByCountry> ();
		mHotelThumbnailGroupList = new List<ThumbnailCountryGroupList>();
		mCountryText = GameObject.Find ("CountryText").GetComponent<Text>();
		mNextCountryText = GameObject.Find("NextCountryText").GetComponent<Text>();
		mPreviousCountryText = GameObject.Find("PreviousCountryText").GetComponent<Text>();
		mThumbnailGridFather = GameObject.Find("ThumbnailGrid");
		mFatherSolvatorHotelLogo = GameObject.Find("FatherSolvatorHotelLogo");
		mFatherCountry = GameObject.Find("FatherCountry");
		if (Application.systemLanguage == SystemLanguage.French) {
			isFR = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void GenerateAllThumbnail(List<HotelsByCountry> _hotelsByCountry){
		mHotelsByCountry = _hotelsByCountry;
		foreach(HotelsByCountry hotelByCountry in mHotelsByCountry){
			// DisplayedRectoNumber is the 1-based slot on the current page; NumberOfPlace is the
			// number of hotels from the current page's first one to the country's end, and it
			// selects the layout.
			int DisplayedGroupNumber = 0;
			int DisplayedRectoNumber = 0;
			int NumberOfPlace = hotelByCountry.hotelsThumbnail.Count;
			string mCountryName = hotelByCountry.country;
			List<GameObject> mHotelListInCountry = new List<GameObject>();

			// A first page is made before the loop, so a country with no hotels still gets one
			// empty page.
			GameObject mHotelGroup = new GameObject("Hotel_In_"+mCountryName+"_Group_"+DisplayedGroupNumber);
			mHotelListInCountry.Add(mHotelGroup);
			mHotelGroup.transform.parent = mThumbnailGridFather.transform;
			mHotelGroup.transform.localPosition = Vector3.zero;
			mHotelGroup.transform.localScale = Vector3.one;

			foreach(HotelThumbnail hotelThumbnail in hotelByCountry.hotelsThumbnail){
				GameObject newInstancedGameObject = (GameObject)Instantiate(ThumbnailPrefab);

				Image[] pictures = newInstancedGameObject.GetComponentsInChildren<Image>();

				// Only the child Image named HotelThumbnail gets the hotel sprite; other images
				// keep the prefab's.
				foreach(Image pic in pictures){
					if(pic.gameObject.name == "HotelThumbnail"){
						pic.sprite = hotelThumbnail.thumbnailSprite;
					}
				}

				if (isFR == true) {
					newInstancedGameObject.GetComponentInChildren<Text>().text = hotelThumbnail.hotel.description.FR;
				} else {
					newInstancedGameObject.GetComponentInChildren<Text>().text = hotelThumbnail.hotel.description.EN;
				}
				// The first collider found is renamed after the hotel and its HotelLink receives
				// the hotel, so the prefab needs a collider child that carries HotelLink.
				newInstancedGameObject.GetComponentInChildren<Collider>().gameObject.name = "Thumbnail_"+hotelThumbnail.hotel.name;
				newInstancedGameObject.GetComponentInChildren<Collider>().gameObject.GetComponent<HotelLink>().hotel = hotelThumbnail.hotel;

				// The clone first copies the prefab's parent and local transform; it is moved
				// under its page further down.
				newInstancedGameObject.transform.parent = ThumbnailPrefab.transform.parent;

				newInstancedGameObject.transform.localScale = ThumbnailPrefab.transform.localScale;
				newInstancedGameObject.transform.localPosition = ThumbnailPrefab.transform.localPosition;
				newInstancedGameObject.transform.localEulerAngles = ThumbnailPrefab.transform.localEulerAngles;

				// Every iTweenEvent in the clone is enabled, since the paging code later plays
				// these events by name.
				iTweenEvent[] iTweenEvents = newInstancedGameObject.GetComponentsInChildren<iTweenEvent> ();
				foreach(iTweenEvent tween in iTweenEvents){
					tween.enabled = true;
				}
				newInstancedGameObject.name = ThumbnailPrefab.name + "_" + hotelThumbnail.hotel.name;

				//if there is 9 thumbnail on a recto
				DisplayedRectoNumber++;
				// Example with 12 hotels: the tenth reaches slot 10, so it becomes slot 1 of page
				// 1 and NumberOfPlace drops from 12 to 3; hotels 10 to 12 then use the three-slot
				// layout.
				if(DisplayedRectoNumber > 9){
					DisplayedRectoNumber = 1;
					NumberOfPlace = NumberOfPlace - 9;
					DisplayedGroupNumber++;
					
					mHotelGroup = new GameObject("Hotel_In_"+mCountryName+"_Group_"+DisplayedGroupNumber);
					mHotelListInCountry.Add(mHotelGroup);
					mHotelGroup.transform.parent = mThumbnailGridFather.transform;
					mHotelGroup.transform.localPosition = Vector3.zero;
					mHotelGroup.transform.localScale = Vector3.one;
				}

				// Slots differ by rotation alone, because every clone ends at local position zero:
				// the x angle picks the row and the y angle the column. A full page is a 3 by 3
				// grid at plus or minus 30 degrees. Smaller counts use fewer rows: two rows at
				// plus or minus 15 for four to six, or one row at zero for up to three. A short
				// last row is spread by 15 degrees.
				if(NumberOfPlace >= 9){
					if(DisplayedRectoNumber == 1){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(30f,-30f,0f);
					} else if(DisplayedRectoNumber == 2){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(30f,0f,0f);
					}else if(DisplayedRectoNumber == 3){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(30f,30f,0f);
					}else if(DisplayedRectoNumber == 4){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(0f,-30f,0f);
					}else if(DisplayedRectoNumber == 5){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(0f,0f,0f);
					}else if(DisplayedRectoNumber == 6){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(0f,30f,0f);
					}else if(DisplayedRectoNumber == 7){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(-30f,-30f,0f);
					}else if(DisplayedRectoNumber == 8){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(-30f,0f,0f);
					}else if(DisplayedRectoNumber == 9){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(-30f,30f,0f);
					}
				} else if(NumberOfPlace == 8){
					if(DisplayedRectoNumber == 1){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(30f,-30f,0f);
					} else if(DisplayedRectoNumber == 2){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(30f,0f,0f);
					}else if(DisplayedRectoNumber == 3){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(30f,30f,0f);
					}else if(DisplayedRectoNumber == 4){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(0f,-30f,0f);
					}else if(DisplayedRectoNumber == 5){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(0f,0f,0f);
					}else if(DisplayedRectoNumber == 6){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(0f,30f,0f);
					}else if(DisplayedRectoNumber == 7){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(-30f,-15f,0f);
					}else if(DisplayedRectoNumber == 8){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(-30f,15f,0f);
					}
				} else if(NumberOfPlace == 7){
					if(DisplayedRectoNumber == 1){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(30f,-30f,0f);
					} else if(DisplayedRectoNumber == 2){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(30f,0f,0f);
					}else if(DisplayedRectoNumber == 3){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(30f,30f,0f);
					}else if(DisplayedRectoNumber == 4){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(0f,-30f,0f);
					}else if(DisplayedRectoNumber == 5){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(0f,30f,0f);
					}else if(DisplayedRectoNumber == 6){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(0f,0f,0f);
					}else if(DisplayedRectoNumber == 7){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(-30f,0f,0f);
					}
				} else if(NumberOfPlace  == 6){
					if(DisplayedRectoNumber == 1){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(15f,-30f,0f);
					} else if(DisplayedRectoNumber == 2){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(15f,0f,0f);
					}else if(DisplayedRectoNumber == 3){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(15f,30f,0f);
					}else if(DisplayedRectoNumber == 4){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(-15f,-30f,0f);
					}else if(DisplayedRectoNumber == 5){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(-15f,30f,0f);
					}else if(DisplayedRectoNumber == 6){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(-15f,0f,0f);
					}
				} else if(NumberOfPlace == 5){
					if(DisplayedRectoNumber == 1){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(15f,-30f,0f);
					} else if(DisplayedRectoNumber == 2){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(15f,0f,0f);
					}else if(DisplayedRectoNumber == 3){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(15f,30f,0f);
					}else if(DisplayedRectoNumber == 4){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(-15f,-15f,0f);
					}else if(DisplayedRectoNumber == 5){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(-15f,15f,0f);
					}
				} else if(NumberOfPlace == 4){
					if(DisplayedRectoNumber == 1){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(15f,-30f,0f);
					} else if(DisplayedRectoNumber == 2){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(15f,0f,0f);
					}else if(DisplayedRectoNumber == 3){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(15f,30f,0f);
					}else if(DisplayedRectoNumber == 4){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(-15f,0f,0f);
					}
				} else if(NumberOfPlace == 3){
					if(DisplayedRectoNumber == 1){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(0f,-30f,0f);
					} else if(DisplayedRectoNumber == 2){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(0f,0f,0f);
					}else if(DisplayedRectoNumber == 3){
						newInstancedGameObject.transform.localEulerAngles = new Vector3(0f,30f,0f);
					}
				} else if(NumberOfPlace == 2){
				if(DisplayedRectoNumber == 1){
					newInstancedGameObject.transform.localEulerAngles = new Vector3(0f,-15f,0f);
				} else if(DisplayedRectoNumber == 2){
					newInstancedGameObject.transform.localEulerAngles = new Vector3(0f,15f,0f);
				}
				} else if(NumberOfPlace == 1){
				newInstancedGameObject.transform.localEulerAngles = Vector3.zero;
				}
				// Assigning parent keeps the world rotation, so the slot angle becomes relative to
				// the page; position is then zeroed so all slots share the page origin.
				newInstancedGameObject.transform.parent = mHotelGroup.transform;
				newInstancedGameObject.transform.localPosition = Vector3.zero;
				newInstancedGameObject.transform.localScale = new Vector3(0.25f,0.25f,1f);

				// The slot angle is saved so the paging coroutines can set each thumbnail back to
				// it before it enters again.
				newInstancedGameObject.GetComponent<InitOrientation>().InitEulerOrientation = newInstancedGameObject.transform.localEulerAngles;


			}
			// Once every clone is placed, each page's rotation is zeroed and the page is hidden;
			// only pages chosen later are shown.
			foreach(GameObject go in mHotelListInCountry){
				go.transform.localEulerAngles = Vector3.zero;
				GimbalCubeUtils.setVisible(go,false,true,false,false,false);
			}
			// Appended per country, so the country order matches the input list.
			ThumbnailCountryGroupList groupList = new ThumbnailCountryGroupList(mCountryName, mHotelListInCountry);
			mHotelThumbnailGroupList.Add(groupList);
		}
		DisplayFirstThumbnailCountryGroup ();
	}

	/// <summary>
	/// Resets to the first page of the first country, which throws if no country was generated.
	/// Each thumbnail plays ScaleUp and is counted so the label tilt fits the page size.
	/// </summary>
	public void DisplayFirstThumbnailCountryGroup(){
		currentCountryDisplayedId = 0;
		currentCountryGroupDisplayedId = 0;
		mCountryText.text = mHotelThumbnailGroupList[currentCountryDisplayedId].CountryName;
		GimbalCubeUtils.setVisible(mHotelThumbnailGroupList[currentCountryDisplayedId].GroupOfThumbnails[currentCountryGroupDisplayedId],true,true,false,false,false);
		int numberOfObjectInGroup = 0;
		foreach(Transform childGO in mHotelThumbnailGroupList[currentCountryDisplayedId].GroupOfThumbnails[currentCountryGroupDisplayedId].transform){
			iTweenEvent.GetEvent(childGO.gameObject,"ScaleUp").Play();
			numberOfObjectInGroup++;
		}
		DisplaySolvatorLogoAndCountryText(numberOfObjectInGroup);
		UpdateTextPreviousNext(currentCountryDisplayedId, currentCountryGroupDisplayedId);
		HotelGridReady = true;
	}

	/// <summary>
	/// Paging runs as a coroutine so the exit and enter tweens can be spaced by waits.
	/// </summary>
	public void DisplayNextThumbnailGroup(){
		StartCoroutine("DisplayNextThumbnailGroupCo");
	}

	/// <summary>
	/// Fills the arrow labels with neighbouring country names. Next stays on this country unless
	/// the page is its last; previous stays unless the page is its first. Example with three
	/// countries: at the last page of country 2, next is (2 + 1) % 3 = 0; at page 0 of country 0,
	/// previous wraps to country 2.
	/// </summary>
	void UpdateTextPreviousNext(int currentCountryId, int currentCountryGroupId){
		int nextCountryId = currentCountryId;
		if(currentCountryGroupId+1 >= mHotelThumbnailGroupList[currentCountryId].GroupOfThumbnails.Count){
			nextCountryId = (currentCountryId + 1) % mHotelThumbnailGroupList.Count;
		}
		mNextCountryText.text = mHotelThumbnailGroupList[nextCountryId].CountryName;
		int previousCountryId = currentCountryId;
		if(currentCountryGroupId-1 < 0){
			if(currentCountryId-1 < 0){
				previousCountryId = mHotelThumbnailGroupList.Count-1;
			} else {
				previousCountryId = currentCountryId-1;
			} 
		}
		mPreviousCountryText.text = mHotelThumbnailGroupList[previousCountryId].CountryName;
	}

	IEnumerator DisplayNextThumbnailGroupCo(){
		// The old indices are kept so the page that leaves can still be hidden after the indices
		// move on.
		int oldCountryDisplayedId = currentCountryDisplayedId;
		int oldCountryGroupDisplayedId = currentCountryGroupDisplayedId;
		foreach(Transform childGO in mHotelThumbnailGroupList[currentCountryDisplayedId].GroupOfThumbnails[currentCountryGroupDisplayedId].transform){
			iTweenEvent.GetEvent(childGO.gameObject,"MoveToRight").Play();
			iTweenEvent.GetEvent(childGO.gameObject,"ScaleDown").Play();
		}

		// Advances one page, rolling over to page 0 of the next country and from the last country
		// back to the first.
		currentCountryGroupDisplayedId ++;
		if( currentCountryGroupDisplayedId >= mHotelThumbnailGroupList[currentCountryDisplayedId].GroupOfThumbnails.Count){
			currentCountryGroupDisplayedId = 0;
			currentCountryDisplayedId ++;
			if(currentCountryDisplayedId >= mHotelThumbnailGroupList.Count){
				currentCountryDisplayedId = 0;
			}
		}

		// Arrow labels change at once, while the country label waits for the new page to enter.
		UpdateTextPreviousNext(currentCountryDisplayedId, currentCountryGroupDisplayedId);

		// The half-second wait lets the exit tweens run before the new page enters.
		yield return new WaitForSeconds (0.5f);

		mCountryText.text = mHotelThumbnailGroupList[currentCountryDisplayedId].CountryName;
		int numberOfObjectInGroup = 0;
		foreach(Transform childGO in mHotelThumbnailGroupList[currentCountryDisplayedId].GroupOfThumbnails[currentCountryGroupDisplayedId].transform){
			// Each thumbnail gets back the slot angle saved at build time before its enter tweens
			// play.
			childGO.transform.localEulerAngles = childGO.GetComponent<InitOrientation>().InitEulerOrientation;
			iTweenEvent.GetEvent(childGO.gameObject,"MoveFromLeft").Play();
			iTweenEvent.GetEvent(childGO.gameObject,"ScaleUp").Play();
			numberOfObjectInGroup++;
		}
		DisplaySolvatorLogoAndCountryText(numberOfObjectInGroup);
		GimbalCubeUtils.setVisible(mHotelThumbnailGroupList[currentCountryDisplayedId].GroupOfThumbnails[currentCountryGroupDisplayedId],true,true,false,false,false);
		
		// The old page is hidden only after a second delay, so its exit animation can finish. The
		// old ids were captured before the indices moved; a page shown again by then stays.
		yield return new WaitForSeconds (0.5f);

		// Example with one country of one page: the indices wrap back to 0 and 0, equal to the old
		// ones, so the page just shown stays visible.
		if(oldCountryDisplayedId != currentCountryDisplayedId || oldCountryGroupDisplayedId != currentCountryGroupDisplayedId)
			GimbalCubeUtils.setVisible(mHotelThumbnailGroupList[oldCountryDisplayedId].GroupOfThumbnails[oldCountryGroupDisplayedId],false,true,false,false,false);

	}

	public void DisplayPreviousThumbnailGroup(){
		StartCoroutine("DisplayPreviousThumbnailGroupCo");
	}

	/// <summary>
	/// Mirrors the next-page coroutine, with the left and right tweens swapped.
	/// </summary>
	IEnumerator DisplayPreviousThumbnailGroupCo(){

		int oldCountryDisplayedId = currentCountryDisplayedId;
		int oldCountryGroupDisplayedId = currentCountryGroupDisplayedId;

		foreach(Transform childGO in mHotelThumbnailGroupList[currentCountryDisplayedId].GroupOfThumbnails[currentCountryGroupDisplayedId].transform){
			iTweenEvent.GetEvent(childGO.gameObject,"MoveToLeft").Play();
			iTweenEvent.GetEvent(childGO.gameObject,"ScaleDown").Play();
		}

		// Stepping back from page 0 goes to the last page of the previous country, wrapping from
		// the first country to the last.
		currentCountryGroupDisplayedId --;
		if( currentCountryGroupDisplayedId < 0){
			currentCountryDisplayedId --;
			if(currentCountryDisplayedId < 0){
				currentCountryDisplayedId = mHotelThumbnailGroupList.Count-1;
			}
			currentCountryGroupDisplayedId = mHotelThumbnailGroupList[currentCountryDisplayedId].GroupOfThumbnails.Count-1;
		}

		UpdateTextPreviousNext(currentCountryDisplayedId, currentCountryGroupDisplayedId);

		yield return new WaitForSeconds (0.5f);

		mCountryText.text = mHotelThumbnailGroupList[currentCountryDisplayedId].CountryName;
		int numberOfObjectInGroup = 0;
		foreach(Transform childGO in mHotelThumbnailGroupList[currentCountryDisplayedId].GroupOfThumbnails[currentCountryGroupDisplayedId].transform){
			childGO.transform.localEulerAngles = childGO.GetComponent<InitOrientation>().InitEulerOrientation;
			iTweenEvent.GetEvent(childGO.gameObject,"MoveFromRight").Play();
			iTweenEvent.GetEvent(childGO.gameObject,"ScaleUp").Play();
			numberOfObjectInGroup++;
		}
		DisplaySolvatorLogoAndCountryText(numberOfObjectInGroup);
		GimbalCubeUtils.setVisible(mHotelThumbnailGroupList[currentCountryDisplayedId].GroupOfThumbnails[currentCountryGroupDisplayedId],true,true,false,false,false);
		
		yield return new WaitForSeconds (0.5f);

		// The same check as in the forward case keeps a page visible when paging lands back on it.
		if(oldCountryDisplayedId != currentCountryDisplayedId || oldCountryGroupDisplayedId != currentCountryGroupDisplayedId)
			GimbalCubeUtils.setVisible(mHotelThumbnailGroupList[oldCountryDisplayedId].GroupOfThumbnails[oldCountryGroupDisplayedId],false,true,false,false,false);
		
	}

	/// <summary>
	/// Tilts the country label and logo parents about x by page size. Seven to nine thumbnails
	/// (three rows) give -30 and 45 degrees, four to six (two rows) give -20 and 35, and up to
	/// three (one row) give 0 and 20.
	/// </summary>
	public void DisplaySolvatorLogoAndCountryText(int numberOfObjectInGroup){
		if(numberOfObjectInGroup > 6){
			mFatherCountry.transform.localEulerAngles = new Vector3(-30f,0,0);
			mFatherSolvatorHotelLogo.transform.localEulerAngles = new Vector3(45f,0,0);
		} else if (numberOfObjectInGroup > 3 ){
			mFatherCountry.transform.localEulerAngles = new Vector3(-20f,0,0);
			mFatherSolvatorHotelLogo.transform.localEulerAngles = new Vector3(35f,0,0);
		} else {
			mFatherCountry.transform.localEulerAngles = new Vector3(0f,0,0);
			mFatherSolvatorHotelLogo.transform.localEulerAngles = new Vector3(20f,0,0);
		}
	}

	/// <summary>
	/// For every renderer under every thumbnail of the shown page, stops the HitEffectIn tweens and
	/// plays the HitEffectOut ones.
	/// </summary>
	public void ResetCurrentGridButton(){
		foreach(Transform childGO in mHotelThumbnailGroupList[currentCountryDisplayedId].GroupOfThumbnails[currentCountryGroupDisplayedId].transform){
			foreach(Renderer rdr in childGO.GetComponentsInChildren<Renderer>()){
				iTweenEvent.GetEvent(rdr.gameObject,"HitEffectIn").Stop();
				iTweenEvent.GetEvent(rdr.gameObject,"HitEffectScaleIn").Stop();
				iTweenEvent.GetEvent(rdr.gameObject,"HitEffectOut").Play();
				iTweenEvent.GetEvent(rdr.gameObject,"HitEffectScaleOut").Play();
			}
		}
	}

}
