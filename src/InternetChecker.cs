using UnityEngine;
using System.Collections;

public class InternetChecker : MonoBehaviour {

	public string url;							//Content server address asked for the check
	public bool isInternetAvailable;
	public GameObject NoInternetConnexionMsg;	//Shown when nothing can be loaded, inactive at start

	/// <summary>
	/// Requests the content server and keeps whether it answered.
	/// </summary>
	public IEnumerator CheckConnection () {
		WWW request = new WWW(url);
		yield return request;
		isInternetAvailable = request.error == null;
		Debug.Log("[InternetChecker] isInternetAvailable = " + isInternetAvailable);
	}
}
