using UnityEngine;

/// <summary>
/// Sits on the hotspot object that also carries its collider and renderer.
/// </summary>
public class HotspotLink : MonoBehaviour {

	public POI poi;						//Panorama opened by this hotspot
	public bool JsonDownloaded;			//Its panorama JSON is saved on the device
	public bool HotspotDownloaded;		//Its thumbnail is saved on the device
	public Texture2D hotspotTexture;
}
