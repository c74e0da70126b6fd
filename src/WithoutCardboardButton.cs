/*
 * Draws a skinned IMGUI button, centred horizontally with its top at 80% of screen height; a click
 * only logs.
 */
using UnityEngine;


public class WithoutCardboardButton : MonoBehaviour {

	public GUISkin guiskin;

	public Rect buttonPos;

	// Use this for initialization
	void Start () {
		buttonPos.x = Screen.width/2f - buttonPos.width/2f;
		buttonPos.y = Mathf.RoundToInt(Screen.height * 80f/100f);
	}

	void OnGUI(){
		GUI.skin = guiskin;
		if(GUI.Button(buttonPos, "WITHOUT CARDBOARD")){
			Debug.Log ("WITHOUT CARDBOARD BUTTON HIT");
		}
	}

}
