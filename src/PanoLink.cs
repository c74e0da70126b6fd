using UnityEngine;

public class PanoLink : MonoBehaviour {

	public GameObject currentHotspotsToDisplay;
	//One texture per sphere part
	public Texture2D panoTexture1;
	public Texture2D panoTexture2;
	public Texture2D panoTexture3;
	public Texture2D panoTexture4;
}
