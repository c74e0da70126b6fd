using UnityEngine;
using System.Collections;

/// <summary>
/// The gaze reticle: fills over animDuration while an object is gazed.
/// </summary>
public class AnimateTarget : MonoBehaviour {

	public float animDuration = 2f;		//Time to fill the target

	public void TargetOn () {
		StopCoroutine("Fill");
		StartCoroutine("Fill");
	}

	public void TargetOff () {
		StopCoroutine("Fill");
		gameObject.renderer.material.SetFloat("_Fill", 0f);
	}

	IEnumerator Fill () {
		float startTime = Time.time;
		float fill = 0f;
		while (fill < 1f) {
			fill = Mathf.Min(1f, (Time.time - startTime) / animDuration);
			gameObject.renderer.material.SetFloat("_Fill", fill);
			yield return null;
		}
	}
}
