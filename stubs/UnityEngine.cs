// Stand-in for the Unity engine (4.6 API): only the members that the scripts and the example call,
// and a player loop that runs frames at a fixed simulated time step. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class Object
	{
		string mName = "";
		internal bool destroyed;
		public virtual string name { get { return mName; } set { mName = value; } }

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj)
		{
			if (obj == null) return;
			obj.destroyed = true;
			GameObject go = obj as GameObject;
			if ((object)go != null) go.Remove();
		}

		// Components of that type on active objects, in the order they were made.
		public static T[] FindObjectsOfType<T>()
		{
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		// The copy is a new root, named like the original with Unity's suffix.
		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here; Unity's Instantiate also accepts a component
			// and copies its object.
			GameObject copy = ((GameObject)original).Copy();
			copy.name = original.name + "(Clone)";
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		// Sees active objects only, like the engine.
		public static GameObject Find(string name)
		{
			// Compares the whole name, so "Parent/Child" finds nothing, unlike Unity, which reads
			// it as a path.
			return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only sets the flag: unlike Unity, it sends no OnEnable or OnDisable, and Awake waits for
		/// the next frame instead of running at once.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		// This object and its descendants that are active, depth first.
		public T[] GetComponentsInChildren<T>()
		{
			return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in transform)
				foreach (GameObject g in child.gameObject.Tree())
					yield return g;
		}

		/// <summary>
		/// A component without the method is skipped silently; Unity logs a no-receiver error by
		/// default.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
				PlayerLoop.Invoke(mb, methodName, value);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		internal GameObject Copy()
		{
			GameObject copy = new GameObject(name);
			copy.activeSelf = activeSelf;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => !(c is Transform)))
				copy.components.Add(c.Copy(copy));
			foreach (Transform child in transform)
				child.gameObject.Copy().transform.parent = copy.transform;
			return copy;
		}

		internal void Remove()
		{
			transform.parent = null;
			foreach (GameObject g in Tree().ToList())
			{
				g.destroyed = true;
				all.Remove(g);
			}
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		internal virtual Component Copy(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		/// <summary>
		/// Setting it sends no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
			{
				Debug.Log("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			return PlayerLoop.StartCoroutine(this, (IEnumerator)m.Invoke(this, args), methodName);
		}

		public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this, null); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal IEnumerator routine;
		internal object waitFor;
		internal float resumeTime;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// The frames, run by the host: Awake, Start, Update, OnGUI, then the coroutines in the order
	/// they were started. Time moves by a fixed step each frame.
	/// </summary>
	public static class PlayerLoop
	{
		public const float FrameTime = 1f / 60f;
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static Vector2? click;
		public static bool hasQuit;

		/// <summary>Empties the scene and sets time back to 0.</summary>
		public static void Reset()
		{
			GameObject.all.Clear();
			coroutines.Clear();
			keysDown.Clear();
			click = null;
			hasQuit = false;
			Time.time = 0f;
		}

		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static void Click(Vector2 position) { click = position; }

		public static void RunFrame()
		{
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour mb in behaviours.Where(b => !b.awoken))
			{
				mb.awoken = true;
				Invoke(mb, "Awake", null);
			}
			foreach (MonoBehaviour mb in Behaviours().Where(b => b.awoken && !b.started && b.enabled))
			{
				mb.started = true;
				Invoke(mb, "Start", null);
			}
			foreach (MonoBehaviour mb in Behaviours().Where(b => b.started && b.enabled)) Invoke(mb, "Update", null);
			foreach (MonoBehaviour mb in Behaviours().Where(b => b.started && b.enabled)) Invoke(mb, "OnGUI", null);
			// Coroutines resume after OnGUI here; Unity resumes those waiting a frame or some
			// seconds after Update, before OnGUI.
			foreach (Coroutine co in coroutines.ToList())
			{
				if (!co.owner.gameObject.activeInHierarchy || co.owner.destroyed) co.done = true;
				if (!co.done && Ready(co)) Step(co);
			}
			coroutines.RemoveAll(co => co.done);
			keysDown.Clear();
			click = null;
			Time.time += FrameTime;
		}

		public static void RunSeconds(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end - FrameTime / 2f && !hasQuit) RunFrame();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static void Invoke(MonoBehaviour mb, string methodName, object value)
		{
			MethodInfo m = mb.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == owner && (methodName == null || c.methodName == methodName)))
				co.done = true;
		}

		static void Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext())
				{
					co.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.Log(e);
				co.done = true;
				return;
			}
			co.waitFor = co.routine.Current;
			WaitForSeconds wait = co.waitFor as WaitForSeconds;
			if (wait != null) co.resumeTime = Time.time + wait.seconds;
		}

		static bool Ready(Coroutine co)
		{
			if (co.waitFor is WaitForSeconds) return Time.time >= co.resumeTime;
			if (co.waitFor is WWW) return ((WWW)co.waitFor).isDone;
			if (co.waitFor is Coroutine) return ((Coroutine)co.waitFor).done;
			return true;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform mParent;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the local values.
		public Transform parent
		{
			get { return mParent; }
			// Unity instead keeps the world position, rotation and scale and recomputes the local
			// values.
			set
			{
				if (mParent != null) mParent.children.Remove(this);
				mParent = value;
				if (value != null) value.children.Add(this);
			}
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		// Unity's rotation order: Z, then X, then Y, in a left-handed frame.
		internal static float[,] Rotation(Vector3 e)
		{
			float[,] x = Axis(e.x, 1, 2), y = Axis(e.y, 2, 0), z = Axis(e.z, 0, 1);
			return Multiply(y, Multiply(x, z));
		}

		static float[,] Axis(float degrees, int a, int b)
		{
			double r = degrees * Math.PI / 180.0;
			float[,] m = { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
			m[a, a] = m[b, b] = (float)Math.Cos(r);
			m[a, b] = -(float)Math.Sin(r);
			m[b, a] = (float)Math.Sin(r);
			return m;
		}

		static float[,] Multiply(float[,] p, float[,] q)
		{
			float[,] m = new float[3, 3];
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
					for (int k = 0; k < 3; k++)
						m[i, j] += p[i, k] * q[k, j];
			return m;
		}

		static Vector3 Apply(float[,] m, Vector3 v)
		{
			return new Vector3(m[0, 0] * v.x + m[0, 1] * v.y + m[0, 2] * v.z,
				m[1, 0] * v.x + m[1, 1] * v.y + m[1, 2] * v.z,
				m[2, 0] * v.x + m[2, 1] * v.y + m[2, 2] * v.z);
		}

		float[,] WorldRotation()
		{
			float[,] local = Rotation(localEulerAngles);
			return mParent == null ? local : Multiply(mParent.WorldRotation(), local);
		}

		public Vector3 position
		{
			get
			{
				if (mParent == null) return localPosition;
				// A child's offset is scaled by its parent's localScale only; Unity also applies
				// the scales of the ancestors above.
				Vector3 scaled = new Vector3(localPosition.x * mParent.localScale.x, localPosition.y * mParent.localScale.y, localPosition.z * mParent.localScale.z);
				return mParent.position + Apply(mParent.WorldRotation(), scaled);
			}
		}

		// Turns the object so that its forward axis points at the target, its up axis toward worldUp.
		public void LookAt(Transform target, Vector3 worldUp)
		{
			Vector3 f = (target.position - position).normalized;
			Vector3 r = Vector3.Cross(worldUp, f).normalized;
			Vector3 u = Vector3.Cross(f, r);
			float[,] world = { { r.x, u.x, f.x }, { r.y, u.y, f.y }, { r.z, u.z, f.z } };
			float[,] m = world;
			if (mParent != null)
			{
				float[,] p = mParent.WorldRotation();
				float[,] inverse = new float[3, 3];
				for (int i = 0; i < 3; i++)
					for (int j = 0; j < 3; j++)
						inverse[i, j] = p[j, i];
				m = Multiply(inverse, world);
			}
			double x = Math.Asin(Math.Max(-1.0, Math.Min(1.0, -m[1, 2])));
			double y = Math.Atan2(m[0, 2], m[2, 2]);
			double z = Math.Atan2(m[1, 0], m[1, 1]);
			localEulerAngles = new Vector3((float)(x * 180 / Math.PI), (float)(y * 180 / Math.PI), (float)(z * 180 / Math.PI));
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 0 ? this * (1f / m) : zero; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Min(1f, Math.Max(0f, t)); }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		public static float SmoothStep(float from, float to, float t)
		{
			t = Math.Min(1f, Math.Max(0f, t));
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return PlayerLoop.FrameTime; } }
	}

	public enum SleepTimeout { NeverSleep = -1 }

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1920x1080, whatever the display; Unity reports the real screen.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
		public static SleepTimeout sleepTimeout { get; set; }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		/// <summary>
		/// There are never any touches; the only mouse input is the simulated click on button 0.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static bool GetKeyDown(KeyCode key) { return PlayerLoop.keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && PlayerLoop.click != null; }
	}

	public enum SystemLanguage { English, French }

	public static class Application
	{
		public static string persistentDataPath { get; set; }

		public static SystemLanguage systemLanguage
		{
			// Only English or French, taken from the process's UI culture; Unity reports the
			// device language among many more values.
			get { return CultureInfo.CurrentUICulture.Name.StartsWith("fr") ? SystemLanguage.French : SystemLanguage.English; }
		}

		public static void Quit() { PlayerLoop.hasQuit = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Resources
	{
		// Nothing is held apart from the objects themselves, so there is nothing to unload.
		public static void UnloadUnusedAssets() { }
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("[Handheld] vibrate"); }
	}

	/// <summary>A request that completes as it is made: file:// reads the disk, http:// does a GET.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

		/// <summary>
		/// The request is made in this constructor and can block for up to 10 seconds; Unity's WWW
		/// loads in the background, and isDone becomes true later.
		/// </summary>
		public WWW(string url)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					bytes = File.ReadAllBytes(url.Substring("file://".Length));
				}
				else
				{
					HttpResponseMessage answer = client.GetAsync(url).Result;
					if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
					else bytes = answer.Content.ReadAsByteArrayAsync().Result;
				}
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
		}

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				LoadImageIntoTexture(t);
				return t;
			}
		}

		// Sizes the texture to the image; data that is no image gives an 8x8 texture, as the engine does.
		public void LoadImageIntoTexture(Texture2D tex)
		{
			try
			{
				StbImageSharp.ImageResult image = StbImageSharp.ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				tex.width = image.Width;
				tex.height = image.Height;
			}
			catch (Exception)
			{
				tex.width = tex.height = 8;
			}
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { RGB24, ETC2_RGB4 }
	public enum TextureWrapMode { Clamp }
	public enum FilterMode { Bilinear }

	public class Texture2D : Texture
	{
		public TextureWrapMode wrapMode;
		public FilterMode filterMode;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		/// <summary>
		/// The rect and pivot are ignored; the sprite holds only the texture.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
	}

	public class Material
	{
		internal readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0f; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
	}

	public class Renderer : Behaviour
	{
		public Material material = new Material();

		/// <summary>
		/// The copy gets the textures but not the float values such as _Blend, which read 0 on the
		/// clone, unlike Unity, where the clone's material keeps all its properties.
		/// </summary>
		internal override Component Copy(GameObject owner)
		{
			Renderer copy = (Renderer)base.Copy(owner);
			copy.material = new Material();
			foreach (KeyValuePair<string, Texture> t in material.textures) copy.material.SetTexture(t.Key, t.Value);
			return copy;
		}
	}

	public class Collider : Behaviour { }
	public class Camera : Behaviour { }
	public class GUITexture : Behaviour { }
	public class GUISkin : Object { }

	public static class GUI
	{
		public static GUISkin skin { get; set; }

		// True in the frame of a click inside the rectangle (screen coordinates from the top left).
		public static bool Button(Rect position, string text)
		{
			// The text and the skin are ignored; Unity also draws the button.
			return PlayerLoop.click != null && position.Contains(PlayerLoop.click.Value);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}
