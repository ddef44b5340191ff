// Stand-in for the Unity engine: not Unity, only the parts that the level scripts call, run on a
// simulated clock of fixed frames. The screen is a texture that the host sets; sounds print a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Stand-in only: the scene, the saved values, the screen and the clock, for the host.</summary>
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		public static double time;
		public static List<GameObject> objects = new List<GameObject>();
		public static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static Texture2D screen;
		internal static List<(MonoBehaviour owner, string method, double due)> invokes = new();
		internal static List<(MonoBehaviour owner, IEnumerator steps, object wait, double due)> routines = new();

		/// <summary>Advances the clock by the given seconds in fixed frames.</summary>
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--)
			{
				time += FrameTime;
				var comps = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.comps).ToList();
				foreach (var c in comps) if (!c.awoken && c.gameObject.activeInHierarchy) c.Wake();
				foreach (var c in comps) if (!c.started && c.gameObject.activeInHierarchy) { c.started = true; c.Send("Start"); }
				foreach (var i in invokes.Where(i => i.due <= time + 1e-6).ToList())
				{
					invokes.Remove(i);
					if (i.owner) i.owner.Send(i.method);
				}
				Resume(false);
				foreach (var c in comps) if (c.gameObject.activeInHierarchy) c.Send("Update");
				Resume(true);
			}
		}

		static void Resume(bool endOfFrame)
		{
			foreach (var r in routines.Where(r => r.wait is WaitForEndOfFrame == endOfFrame && r.due <= time + 1e-6).ToList())
			{
				routines.Remove(r);
				if (r.owner.gameObject.activeInHierarchy) Step(r.owner, r.steps);
			}
		}

		internal static void Step(MonoBehaviour owner, IEnumerator steps)
		{
			if (!steps.MoveNext()) return;
			var wait = steps.Current;
			routines.Add((owner, steps, wait, time + (wait is WaitForSeconds w ? w.seconds : wait is WaitForEndOfFrame ? 0 : FrameTime)));
		}

		/// <summary>Destroys every object, clears the saved values and restarts the clock.</summary>
		public static void Reset()
		{
			foreach (var o in objects.ToList()) o.Destroy();
			prefs.Clear(); invokes.Clear(); routines.Clear();
			time = 0; screen = null;
		}
	}

	public class Object
	{
		public string name;
		internal bool dead;

		public static implicit operator bool(Object o) => o != null && !o.dead;
		/// <summary>
		/// Only GameObjects can be cloned here; any other Object fails the cast, whereas Unity's
		/// Instantiate copies any Object.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object => (T)(Object)((GameObject)(Object)original).Clone(original.name + "(Clone)", null);
		/// <summary>
		/// Only flags the object: it stays in Engine.objects and gets no OnDisable or OnDestroy.
		/// Unity instead destroys it after the current frame's updates.
		/// </summary>
		public static void Destroy(Object obj) { if (obj != null) obj.dead = true; }
		/// <summary>
		/// Takes only a GameObject, and a component fails the cast. Unity instead keeps the
		/// component's GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
	}

	public class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool kept;
		public bool activeSelf { get; private set; } = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		/// <summary>Stand-in only: an object kept out of the scene, as a prefab is.</summary>
		public static GameObject Asset(string name)
		{
			var asset = new GameObject(name);
			Engine.objects.Remove(asset);
			return asset;
		}

		public bool activeInHierarchy => !dead && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (activeInHierarchy == wasActive) return;
			foreach (var c in comps.ToList())
				if (c.awoken) c.Send(value ? "OnEnable" : "OnDisable");
				else if (value) c.Wake();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			comps.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component => comps.OfType<T>().FirstOrDefault();
		/// <summary>
		/// Searches inactive children too, unlike Unity's default, which skips inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component => GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

		/// <summary>Calls the method on every component that has it; a missing receiver is an error.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A missing receiver throws MissingMethodException here, whereas Unity logs an error
			// and goes on.
			if (!comps.Aggregate(false, (found, c) => c.Send(methodName, value) | found))
				throw new MissingMethodException(name + " has no receiver for " + methodName);
		}

		internal GameObject Clone(string cloneName, Transform parent)
		{
			var clone = new GameObject(cloneName) { activeSelf = activeSelf };
			clone.transform.position = transform.position;
			clone.transform.localScale = transform.localScale;
			clone.transform.parent = parent;
			foreach (var c in comps.Skip(1)) clone.comps.Add(c.Copy(clone));
			foreach (var child in transform.children) child.gameObject.Clone(child.gameObject.name, clone.transform);
			return clone;
		}

		internal void Destroy()
		{
			if (activeInHierarchy) foreach (var c in comps) if (c.awoken) c.Send("OnDisable");
			dead = true;
			foreach (var c in comps) c.dead = true;
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;
		public Transform transform => gameObject.transform;

		internal void Wake()
		{
			awoken = true;
			Send("Awake");
			Send("OnEnable");
		}

		internal bool Send(string methodName, object value = null)
		{
			var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return false;
			method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			return true;
		}

		internal Component Copy(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public class Transform : Component
	{
		public Vector3 position, localScale = Vector3.one;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}
	}

	public class MonoBehaviour : Component
	{
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
		public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
		public static void print(object message) => Debug.Log(message);
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>Saved values, kept in memory.</summary>
	public static class PlayerPrefs
	{
		public static int GetInt(string key, int defaultValue) => Engine.prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => Engine.prefs[key] = value;
		public static string GetString(string key, string defaultValue) => Engine.prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => Engine.prefs[key] = value;
		public static bool HasKey(string key) => Engine.prefs.ContainsKey(key);
	}

	/// <summary>The screen shows the host's texture, or a blank 1280 x 720 frame.</summary>
	public static class Screen
	{
		public static int width => Engine.screen?.width ?? 1280;
		public static int height => Engine.screen?.height ?? 720;
	}

	public enum TextureFormat { RGB24 }

	/// <summary>RGBA pixels stored top row first, as PNG has them; y counts up from the bottom, as in Unity.</summary>
	public class Texture2D : Object
	{
		public int width, height;
		byte[] pixels;

		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new byte[width * height * 4]; }
		/// <summary>
		/// Format, mip chain and linear are ignored, and pixels are always four bytes each.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear) : this(width, height) { }

		/// <summary>Copies the screen region into this texture at (destX, destY), clipped to both.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			var from = Engine.screen ?? new Texture2D(Screen.width, Screen.height);
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y;
					if (sx < from.width && sy < from.height && destX + x < width && destY + y < height)
						Array.Copy(from.pixels, from.Index(sx, sy), pixels, Index(destX + x, destY + y), 4);
				}
		}

		int Index(int x, int y) => ((height - 1 - y) * width + x) * 4;

		/// <summary>
		/// Does nothing, since pixels are written straight into the array; Unity uploads them to
		/// the GPU here.
		/// </summary>
		public void Apply() { }
		public byte[] EncodeToPNG()
		{
			var png = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray();
		}

		public bool LoadImage(byte[] data)
		{
			var image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			width = image.Width; height = image.Height; pixels = image.Data;
			// Returns true whenever it returns, whereas Unity returns false for data it can't
			// read.
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
	}

	public class GUITexture : Component { }

	public class AudioClip : Object { }

	/// <summary>The sound device's stand-in: it prints what it would play or stop.</summary>
	public class AudioSource : Component
	{
		public AudioClip clip;

		public void Stop() => Debug.Log("sound: stop " + clip?.name);
		public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log("sound: play " + clip.name + " at " + volumeScale);
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text = ""; }

	public class Image : Component { public Sprite sprite, overrideSprite; }

	public class Button : Component { public bool interactable = true; }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Scenes are not written: the loaded scene holds only what was kept.</summary>
		public static void LoadScene(string sceneName)
		{
			Debug.Log("scene: " + sceneName);
			// Destroys at once, whereas Unity finishes a LoadScene in the next frame. No new scene
			// objects are made.
			foreach (var o in Engine.objects.Where(o => !o.kept).ToList()) o.Destroy();
		}
	}
}
