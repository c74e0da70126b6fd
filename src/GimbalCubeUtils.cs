using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class GimbalCubeUtils
{
	public static void CheckDirectoryAndCreateIfDoesNotExists(string path)
	{
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
	}

	/// <summary>
	/// Shows or hides the renderers, texts, images and colliders of the whole tree.
	/// </summary>
	public static void setVisible(GameObject go, bool visible)
	{
		setVisible(go, visible, true, false, false, false);
	}

	/// <summary>
	/// Shows or hides the whole tree; colliders are switched too when asked, and each keep flag
	/// leaves that kind as it is.
	/// </summary>
	public static void setVisible(GameObject go, bool visible, bool colliders, bool keepTexts, bool keepImages, bool keepRenderers)
	{
		if (colliders)
		{
			foreach (Collider c in go.GetComponentsInChildren<Collider>()) { c.enabled = visible; }
		}
		if (!keepTexts)
		{
			foreach (Text t in go.GetComponentsInChildren<Text>()) { t.enabled = visible; }
		}
		if (!keepImages)
		{
			foreach (Image i in go.GetComponentsInChildren<Image>()) { i.enabled = visible; }
		}
		if (!keepRenderers)
		{
			foreach (Renderer r in go.GetComponentsInChildren<Renderer>()) { r.enabled = visible; }
		}
	}
}
