/*
 * Stand-in for the Unity engine's types: only the members that src/ and example/ call. Engine.cs
 * runs the frames; GUI.cs draws the screen as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public float sqrMagnitude { get { return x * x + y * y; } }

		public float SqrMagnitude() { return sqrMagnitude; }

		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Quaternion {
		public float x, y, z, w;

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			double half = angle * Math.PI / 360;
			float s = (float)Math.Sin(half);
			return new Quaternion { x = axis.x * s, y = axis.y * s, z = axis.z * s, w = (float)Math.Cos(half) };
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public float xMax { get { return x + width; } }

		public float yMax { get { return y + height; } }
	}

	public struct LayerMask {
		public int value;
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;

		public static float Max(float a, float b) { return Math.Max(a, b); }

		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }

		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int seed { set { random = new System.Random(value); } }

		public static int Range(int min, int max) { return min < max ? random.Next(min, max) : min; }

		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 480 by 800 in this stub, whatever the display; Unity reports the real screen
		/// size.
		/// </summary>
		public static int width { get { return 480; } }

		public static int height { get { return 800; } }
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began }

	public struct Touch {
		public TouchPhase phase;
	}

	public static class Input {
		internal static bool tap, back;

		/// <summary>
		/// Touch input never occurs here: a mouse is always present and touchCount is always 0,
		/// unlike Unity, which reports the device.
		/// </summary>
		public static bool mousePresent { get { return true; } }

		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index) { return new Touch(); }

		public static bool GetMouseButtonDown(int button) { return button == 0 && tap; }

		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && back; }
	}

	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class Application {
		/// <summary>
		/// In this stub loadedLevel is always 0, and LoadLevel ignores the level number and only
		/// flags the engine to reload; Unity loads the given scene.
		/// </summary>
		public static int loadedLevel { get { return 0; } }

		public static void LoadLevel(int level) { Engine.reload = true; }

		public static void Quit() { Engine.quit = true; }
	}

	/// <summary>
	/// Kept in the file that PLAYERPREFS_FILE names (by default one in the temp folder), read again
	/// when that setting changes.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> prefs;
		static string loaded;

		static Dictionary<string, string> Prefs {
			get {
				string file = FileName;
				if (prefs == null || loaded != file) {
					loaded = file;
					prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}

		static string FileName { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(Path.GetTempPath(), "playerprefs.txt"); } }

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

		public static int GetInt(string key) { return HasKey(key) ? int.Parse(Prefs[key], CultureInfo.InvariantCulture) : 0; }

		public static float GetFloat(string key) { return HasKey(key) ? float.Parse(Prefs[key], CultureInfo.InvariantCulture) : 0; }

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		static void Set(string key, string value) {
			Prefs[key] = value;
			// Every Set rewrites the whole file at once; Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting.
			File.WriteAllLines(FileName, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources {
		public static Object Load(string path) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			bool found = Directory.Exists(dir) && Directory.GetFiles(dir).Any(f => Path.GetFileNameWithoutExtension(f) == path);
			// Any file whose name matches yields a 1 by 1 Texture2D here, whatever its type; Unity
			// loads the asset itself.
			return found ? new Texture2D(1, 1) { name = path } : null;
		}
	}

	public static class AndroidJNI {
		public static int AttachCurrentThread() { return 0; }
	}

	/// <summary>
	/// Calls the static methods of the device stand-in class of the same full name in stubs/.
	/// </summary>
	public class AndroidJavaClass {
		Type type;

		public AndroidJavaClass(string className) {
			// Looks up a .NET type of that name in this assembly instead of a Java class, and
			// CallStatic passes no arguments.
			type = typeof(AndroidJavaClass).Assembly.GetType(className);
			if (type == null)
				throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		public T CallStatic<T>(string methodName) {
			return (T)type.GetMethod(methodName).Invoke(null, null);
		}
	}

	public class RequireComponent : Attribute {
		public RequireComponent(Type type) {}
	}

	public class Object {
		public string name;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
			foreach (Component c in source.components.Where(c => !(c is Transform)))
				copy.components.Add(c.Copy(copy));
			copy.transform.localScale = source.transform.localScale;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// A GameObject goes at the end of the frame; other objects need nothing.
		/// </summary>
		public static void Destroy(Object obj) {
			// Unity's Destroy also removes a component from its GameObject; this stub ignores
			// anything but a GameObject.
			if (obj is GameObject)
				Engine.destroyed.Add((GameObject)obj);
		}

		public static T FindObjectOfType<T>() where T : class {
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : class {
			return Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public int layer;
		bool active = true;

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get { return GetComponent<Transform>(); } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public bool activeSelf { get { return active; } }

		public void SetActive(bool value) {
			if (active == value)
				return;
			active = value;
			if (value)
				Engine.Send(this, "OnEnable");
			else
				Engine.StopCoroutines(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class {
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(o => o.active && o.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.objects.Where(o => o.active && o.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		internal bool started;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public Renderer renderer { get { return gameObject.renderer; } }

		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		public T[] GetComponents<T>() where T : class { return gameObject.components.OfType<T>().ToArray(); }

		internal Component Copy(GameObject owner) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			c.started = false;
			return c;
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;
		public Transform parent;

		public Vector3 position {
			// Adds positions only: the parent's rotation and scale are ignored, unlike Unity's
			// Transform.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine(string methodName) { StartCoroutine(methodName, null); }

		public void StartCoroutine(string methodName, object value) {
			var method = Engine.Method(GetType(), methodName);
			StartCoroutine((System.Collections.IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }));
		}

		public void StartCoroutine(System.Collections.IEnumerator routine) { Engine.StartCoroutine(this, routine); }
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate {}

	public class WaitForEndOfFrame {}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float mass = 1, gravityScale = 1, angularVelocity;
		internal Vector2 force;

		public void AddForce(Vector2 f) {
			force.x += f.x;
			force.y += f.y;
		}
	}

	public class BoxCollider2D : Component {
		public Vector2 size = new Vector2(1, 1), offset;
	}

	public struct ContactPoint2D {
		public Vector2 point;
	}

	public class Collision2D {
		public GameObject gameObject;
		public ContactPoint2D[] contacts;
	}

	/// <summary>
	/// A box of size times |scale| around the object, in one colour.
	/// </summary>
	public class Renderer : Component {
		public Vector2 size = new Vector2(1, 1);
		public Color color = new Color(1, 1, 1);

		public bool isVisible { get { return Engine.Visible(Engine.Box(transform, size, new Vector2())); } }
	}

	public class Camera : Component {
		public float orthographicSize = 5;
		public Color backgroundColor;
	}

	public class Animator : Component {
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetBool(string name, bool value) { parameters[name] = value; }

		public void SetFloat(string name, float value) { parameters[name] = value; }
	}

	public class AudioClip : Object {}

	public class AudioSource : Component {
		public AudioClip clip;

		public void Play() { Console.WriteLine("Sound: " + clip.name); }
	}

	public enum TextureFormat { ARGB32 }

	public class Texture2D : Object {
		public int width, height;
		Color[] pixels;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) {}

		/// <summary>
		/// Copies the camera's view: its background colour and each visible renderer's box.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) {
			// The source rectangle and destination offsets are ignored and the view is painted
			// from the scene, unlike Unity, which reads the screen.
			Camera camera = FindObjectOfType<Camera>();
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = camera.backgroundColor;
			Engine.Paint(width, height, (x, y, r) => pixels[y * width + x] = r.color);
		}

		/// <summary>
		/// Apply does nothing here; Unity uploads the pixels to the GPU.
		/// </summary>
		public void Apply() {}

		public Color[] GetPixels() {
			if (System.Threading.Thread.CurrentThread != Engine.main)
				throw new Exception("GetPixels can only be called from the main thread.");
			// Returns the texture's own array; Unity's GetPixels returns a new copy.
			return pixels;
		}
	}
}
