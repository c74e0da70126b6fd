using UnityEngine;

/// <summary>
/// On the "Head": keeps what the gaze is on and plays the hit effects of what it enters and leaves.
/// </summary>
public class CollisionDetector : MonoBehaviour {

	public string currentObjectName = string.Empty;		//Gazed object, empty when nothing is gazed
	public GameObject currentObjectHit;					//Last gazed object, kept when the gaze leaves

	void OnTriggerEnter (Collider other) {
		currentObjectName = other.name;
		currentObjectHit = other.gameObject;
		PlayHitEffect(other.gameObject, "HitEffectIn", "HitEffectScaleIn");
	}

	void OnTriggerExit (Collider other) {
		currentObjectName = string.Empty;
		PlayHitEffect(other.gameObject, "HitEffectOut", "HitEffectScaleOut");
	}

	//Only the renderers that carry the effect play it
	void PlayHitEffect (GameObject target, string moveEffect, string scaleEffect) {
		foreach (Renderer rdr in target.GetComponentsInChildren<Renderer>()) {
			foreach (string effect in new string[] { moveEffect, scaleEffect }) {
				iTweenEvent tween = iTweenEvent.GetEvent(rdr.gameObject, effect);
				if (tween != null) {
					tween.Play();
				}
			}
		}
	}
}
