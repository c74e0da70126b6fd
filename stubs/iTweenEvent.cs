// Stand-in for iTween's iTweenEvent: a named tween set on an object that moves, scales or rotates
// its transform from where it is toward a target over a time, in simulated frames.
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
	public enum TweenType { Move, Scale, Rotate }

	public string tweenName = "";
	public TweenType type;
	public Vector3 to;
	public float time = 0.5f;

	// The object's tween of that name, or null when it has none.
	public static iTweenEvent GetEvent(GameObject obj, string name)
	{
		return obj.GetComponentsInChildren<iTweenEvent>().FirstOrDefault(e => e.gameObject == obj && e.tweenName == name);
	}

	public void Play()
	{
		StopCoroutine("Tween");
		StartCoroutine("Tween");
	}

	public void Stop()
	{
		StopCoroutine("Tween");
	}

	IEnumerator Tween()
	{
		Vector3 from = Value();
		float start = Time.time;
		while (Time.time - start < time)
		{
			Set(Vector3.Lerp(from, to, (Time.time - start) / time));
			yield return null;
		}
		Set(to);
	}

	Vector3 Value()
	{
		return type == TweenType.Move ? transform.localPosition : type == TweenType.Scale ? transform.localScale : transform.localEulerAngles;
	}

	void Set(Vector3 v)
	{
		if (type == TweenType.Move) transform.localPosition = v;
		else if (type == TweenType.Scale) transform.localScale = v;
		else transform.localEulerAngles = v;
	}
}
