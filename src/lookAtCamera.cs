/*
 * Each frame faces the object named Main Camera Center, using direction as up, then adds 90
 * degrees about x.
 */
using UnityEngine;

public class lookAtCamera : MonoBehaviour {

	private GameObject mCam;

	public Vector3 direction;

	void Awake(){
		mCam = GameObject.Find("Main Camera Center");
	}

	void Update () {
		this.transform.LookAt(mCam.transform,direction);
		this.transform.localEulerAngles = this.transform.localEulerAngles + new Vector3(90f,0,0);
	}
}
