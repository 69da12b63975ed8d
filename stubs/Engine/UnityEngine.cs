// Stand-in of the Unity engine: only what the game's scripts call, and EngineLoop, which plays the engine's part
// (awakes, starts, updates, coroutines, simulated time). It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

#pragma warning disable 660, 661
namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (Dead(a) && Dead(b)); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		public static void Destroy(Object o)
		{
			if (Dead(o)) return;
			// Destruction takes effect at once here and calls no OnDestroy; Unity delays it to the
			// end of the frame and calls OnDestroy.
			o.destroyed = true;
			if (o is GameObject go)
			{
				EngineLoop.objects.Remove(go);
				foreach (Component c in go.components) c.destroyed = true;
				foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
			}
			else if (o is Component c)
				c.gameObject.components.Remove(c);
		}
	}

	public class GameObject : Object
	{
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			EngineLoop.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		internal bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public static GameObject Find(string name)
		{
			return EngineLoop.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public void SetActive(bool value)
		{
			active = value;
			// Only Awake runs on activation here; Unity also calls OnEnable, and calls OnDisable
			// on deactivation.
			if (activeInHierarchy) Awaken();
		}

		void Awaken()
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray())
				b.Awaken();
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelf) child.gameObject.Awaken();
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b && activeInHierarchy) b.Awaken();
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SendMessage(string methodName, object value = null)
		{
			// A method that no script has is skipped silently here; Unity's default SendMessage
			// logs an error when no component receives the message.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				b.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}

		public Vector3 position
		{
			// Only the parents' offsets are added here; Unity's position also applies the parents'
			// rotation and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform Find(string name)
		{
			return children.FirstOrDefault(t => t.gameObject.name == name);
		}
	}


	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitFor;
		float wakeAt;

		internal bool Ready { get { return waitFor is WWW w ? w.isDone : Time.time >= wakeAt; } }

		// Runs to the next yield; false once the routine has ended (or thrown, which is logged).
		internal bool Step()
		{
			while (stack.Count > 0)
			{
				IEnumerator e = stack.Peek();
				try
				{
					if (!e.MoveNext()) { stack.Pop(); continue; }
				}
				catch (Exception ex)
				{
					Debug.LogError("Exception: " + ex.Message);
					return false;
				}
				waitFor = e.Current;
				if (waitFor is IEnumerator nested) { stack.Push(nested); continue; }
				if (waitFor is WaitForSeconds s) wakeAt = Time.time + s.seconds;
				return true;
			}
			return false;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		internal void Awaken()
		{
			awoken = true;
			Call("Awake");
		}

		// Calls a script's method by name, as the engine does, starting it as a coroutine where it returns one.
		internal void Call(string method, object arg = null)
		{
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			object result;
			try
			{
				result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogError("Exception: " + ex.InnerException.Message);
				return;
			}
			if (result is IEnumerator e) StartCoroutine(e);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this };
			c.stack.Push(routine);
			if (c.Step()) EngineLoop.routines.Add(c);
			return c;
		}

		public void StartCoroutine(string methodName)
		{
			Call(methodName);
		}
	}

	// The host's side of the engine: the scene's objects, the frames and simulated time.
	public static class EngineLoop
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<WWW> requests = new List<WWW>();
		internal static KeyCode? keyDown;

		public static void Frame()
		{
			// Each frame advances time by a fixed 0.02 s; Unity measures deltaTime from real time.
			Time.time += Time.deltaTime;
			MonoBehaviour[] live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
			foreach (MonoBehaviour b in live.Where(b => !b.started))
			{
				b.started = true;
				if (!b.destroyed) b.Call("Start");
			}
			foreach (MonoBehaviour b in live.Where(b => !b.destroyed))
				b.Call("Update");
			keyDown = null;
			// A frame waits up to 10 real seconds for pending requests, so a reply tends to land
			// within one simulated frame; Unity never blocks a frame on a download.
			Task.WaitAll(requests.Select(w => w.task).ToArray(), 10000);
			requests.RemoveAll(w => w.isDone);
			foreach (Coroutine c in routines.ToArray())
				if (c.owner.destroyed || (c.Ready && !c.Step()))
					routines.Remove(c);
		}

		public static void Run(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end) Frame();
		}

		public static void PressKey(KeyCode key)
		{
			keyDown = key;
		}

		// Unloads the scene, and the plug-ins' listeners with it.
		public static void Clear()
		{
			foreach (GameObject g in objects.ToArray()) Object.Destroy(g);
			routines.Clear();
			Messenger.listeners.Clear();
			Unibill.Unibiller.Reset();
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		/// <summary>
		/// Unlike Unity's Vector3.Lerp, t is not clamped to 0..1, so t = 2 from (0,0,0) to (1,0,0)
		/// gives (2,0,0).
		/// </summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Color { }

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return EngineLoop.keyDown == key; }
	}

	public static class Mathf
	{
		public static int Min(int a, int b) { return Math.Min(a, b); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = 0.02f;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class HideInInspector : Attribute { }

	public class Tooltip : Attribute
	{
		public Tooltip(string tooltip) { }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == path) : null;
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		/// <summary>
		/// Preferences live only in memory here and Save does nothing, so every value is lost at
		/// exit; Unity stores them on the device.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void Save() { }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// The machine name serves as the device id here; Unity reads an id from the device.
		/// </summary>
		public static string deviceUniqueIdentifier = Environment.MachineName;
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
	}

	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>
		/// Fixed here; Unity's installerName reports the store that installed the app.
		/// </summary>
		public static string installerName = "com.android.vending";
		public static string openedURL, loadedLevel;

		/// <summary>
		/// OpenURL and LoadLevelAsync only log and record their argument here; Unity opens the URL
		/// and loads the scene.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); openedURL = url; }
		public static void LoadLevelAsync(string level) { Debug.Log("Application.LoadLevelAsync " + level); loadedLevel = level; }
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	// A real HTTP POST on a background task; a coroutine that yields it waits until it is done.
	public class WWW
	{
		static HttpClient http = new HttpClient();
		internal Task task;
		public string text = "";
		public string error;
		public bool isDone { get { return task.IsCompleted; } }

		public WWW(string url, WWWForm form)
		{
			task = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
					text = await r.Content.ReadAsStringAsync();
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e)
				{
					error = e.Message;
				}
			});
			EngineLoop.requests.Add(this);
		}
	}
}

namespace UnityEngine.UI
{
	// A label: what it shows goes to the log, as no screen shows it.
	public class Text : MonoBehaviour
	{
		string shown = "";

		public string text
		{
			get { return shown; }
			set { shown = value; Debug.Log("[" + (transform.parent != null ? transform.parent.gameObject.name + "/" : "") + gameObject.name + "] " + value); }
		}
	}
}
