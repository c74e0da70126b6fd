using UnityEngine;

/// <summary>
/// The host puts it on each thumbnail's Frame, beside the collider.
/// </summary>
public class HotelLink : MonoBehaviour {

	public Hotel hotel;					//Hotel opened by this thumbnail
	public bool JsonDownloaded;			//Its panorama JSON is saved on the device
}
