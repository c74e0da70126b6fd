using UnityEngine;

/// <summary>
/// On the camera control: detects the head rolled by 90 degrees or more, either side.
/// </summary>
public class DetectExit90DegreeMvt : MonoBehaviour {

	public bool isExitMoveDetected;

	void Update () {
		float roll = transform.localEulerAngles.z % 360f;
		if (roll > 180f) {
			roll -= 360f;
		} else if (roll < -180f) {
			roll += 360f;
		}
		isExitMoveDetected = Mathf.Abs(roll) >= 90f;
	}
}
