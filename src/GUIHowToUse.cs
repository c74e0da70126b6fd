using UnityEngine;
using System.Collections;

/// <summary>
/// The intro screen: shown at start, it has played once duration has passed.
/// </summary>
public class GUIHowToUse : MonoBehaviour {

	public float duration = 3f;
	public bool FinishPlayedAndWaitingForInteraction;

	void Start () {
		gameObject.guiTexture.enabled = true;
		StartCoroutine("Play");
	}

	IEnumerator Play () {
		yield return new WaitForSeconds(duration);
		FinishPlayedAndWaitingForInteraction = true;
	}
}
