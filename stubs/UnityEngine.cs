// Stand-in for the Unity engine, which is not on this machine: only the members that src/ and the example use, a plain frame loop with box triggers, and PlayerPrefs kept in a text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public static readonly Vector3 forward = new Vector3 (0, 0, 1);

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator * (Vector3 v, float f) {
			return new Vector3 (v.x * f, v.y * f, v.z * f);
		}

		public static float Distance (Vector3 a, Vector3 b) {
			return (float)Math.Sqrt ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
		}
	}

	public class Object {
		public string name;

		public static implicit operator bool (Object obj) {
			// Unity also gives false for a destroyed object; here only null is false, so an object
			// passed to Destroy stays true.
			return obj != null;
		}

		/// <summary>Finds a component of type T on an active object of the scene.</summary>
		public static T FindObjectOfType<T> () where T : Component {
			return Engine.Active ().Select (o => o.GetComponent<T> ()).FirstOrDefault (c => c != null);
		}

		public static void Destroy (GameObject obj) {
			// Unity destroys at the end of the frame and calls OnDestroy; here the object leaves
			// the list at once with no message.
			Engine.objects.Remove (obj);
		}
	}

	public class GameObject : Object {
		public Transform transform;
		public bool activeSelf = true;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name, GameObject parent = null) {
			this.name = name;
			transform = AddComponent<Transform> ();
			if (parent) {
				transform.parent = parent.transform;
				parent.transform.children.Add (transform);
			}
			Engine.objects.Add (this);
		}

		public GameObject gameObject {
			get { return this; }
		}

		/// <summary>A hidden parent hides its children.</summary>
		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			// Unity sends OnDisable or OnEnable when the state changes; this stub sends neither.
			activeSelf = value;
			if (value)
				Engine.Wake ();
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new () {
			// Unity runs Awake inside AddComponent when the object is active; here it waits for
			// Engine.Wake.
			var component = new T { name = name, gameObject = this };
			components.Add (component);
			return component;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localEulerAngles;
		internal Transform parent;
		internal List<Transform> children = new List<Transform> ();

		public Transform GetChild (int index) {
			return children [index];
		}

		/// <summary>Moves along the object's own axes, turned by its y angle.</summary>
		public void Translate (Vector3 v) {
			// Only the y angle is used; Unity's Translate follows the whole rotation.
			double a = localEulerAngles.y * Math.PI / 180;
			position.x += (float)(v.x * Math.Cos (a) + v.z * Math.Sin (a));
			position.y += v.y;
			position.z += (float)(v.z * Math.Cos (a) - v.x * Math.Sin (a));
		}

		public void LookAt (Vector3 point) {
			// Unity turns the whole rotation toward the point; here only the y angle changes.
			localEulerAngles.y = (float)(Math.Atan2 (point.x - position.x, point.z - position.z) * 180 / Math.PI);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		static string last;

		public static void print (object message) {
			// Unity logs every call; this stub skips a message equal to the last one printed.
			if (message.ToString () != last)
				Console.WriteLine (last = message.ToString ());
		}

		/// <summary>Calls the method after the given seconds of scaled time.</summary>
		public void Invoke (string methodName, float time) {
			Engine.invokes.Add ((this, methodName, Time.time + time));
		}

		internal void Call (string methodName, params object[] args) {
			GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, args);
		}
	}

	public class Camera : Behaviour {
	}

	public class AudioSource : Behaviour {
		public float volume = 1;
	}

	public class Animator : Behaviour {
		/// <summary>
		/// Unity plays the state; this body does nothing.
		/// </summary>
		public void Play (string stateName) {
		}
	}

	public class Rigidbody : Component {
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	/// <summary>A box of size around the object's position.</summary>
	public class BoxCollider : Collider {
		public Vector3 size = new Vector3 (1, 1, 1);
	}

	public static class Time {
		public static float deltaTime, time, timeScale = 1;
	}

	public static class QualitySettings {
		static int level;

		public static void SetQualityLevel (int index, bool applyExpensiveChanges) {
			level = index;
		}

		public static int GetQualityLevel () {
			return level;
		}
	}

	public static class Application {
		/// <summary>Ends the example's command loop.</summary>
		public static bool quit;

		public static void Quit () {
			// Unity closes the player; here only the flag is set.
			quit = true;
		}
	}

	/// <summary>Saved choices, kept in a text file beside the program so that they survive a restart.</summary>
	public static class PlayerPrefs {
		static readonly string file = Path.Combine (AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, string> prefs;

		static string Get (string key) {
			prefs ??= File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('\t')).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
			return prefs.TryGetValue (key, out var value) ? value : null;
		}

		static void Set (string key, object value) {
			Get (key);
			prefs [key] = Convert.ToString (value, CultureInfo.InvariantCulture);
			File.WriteAllLines (file, prefs.Select (p => p.Key + "\t" + p.Value));
		}

		public static int GetInt (string key) {
			return int.TryParse (Get (key), out var value) ? value : 0;
		}

		public static float GetFloat (string key, float defaultValue = 0) {
			return float.TryParse (Get (key), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
		}

		public static string GetString (string key) {
			return Get (key) ?? "";
		}

		public static void SetInt (string key, int value) {
			Set (key, value);
		}

		public static void SetFloat (string key, float value) {
			Set (key, value);
		}

		public static void SetString (string key, string value) {
			Set (key, value);
		}

		public static void DeleteAll () {
			prefs = new Dictionary<string, string> ();
			File.Delete (file);
		}
	}

	/// <summary>
	/// The engine's loop, for the example and the tests: scenes registered by name and built in code,
	/// and frames of 1/60 s.
	/// </summary>
	public static class Engine {
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static string scene;
		internal static string next;
		public static List<GameObject> objects = new List<GameObject> ();
		internal static List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)> ();
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)> ();

		public static List<GameObject> Active () {
			return objects.Where (o => o.activeInHierarchy).ToList ();
		}

		public static List<MonoBehaviour> Behaviours () {
			return Active ().SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
		}

		/// <summary>Replaces every object with the scene's, then wakes its active behaviours.</summary>
		public static void Load (string name) {
			objects.Clear ();
			invokes.Clear ();
			touching.Clear ();
			scene = name;
			next = null;
			scenes [name] ();
			Wake ();
		}

		internal static void Wake () {
			foreach (var b in Behaviours ().Where (b => !b.awoken)) {
				b.awoken = true;
				b.Call ("Awake");
			}
		}

		public static void Frame () {
			Time.deltaTime = Time.timeScale / 60;
			Time.time += Time.deltaTime;
			// Unity calls Start only once a behaviour is enabled; here disabled ones are started
			// too.
			foreach (var b in Behaviours ().Where (b => !b.started)) {
				b.started = true;
				b.Call ("Start");
			}
			foreach (var b in Behaviours ().Where (b => b.enabled && b.started))
				b.Call ("Update");

			// Trigger messages go to both objects of each pair of overlapping boxes of which one has a Rigidbody.
			var boxes = Active ().SelectMany (o => o.components.OfType<BoxCollider> ()).Where (c => c.enabled).ToList ();
			var now = new HashSet<(BoxCollider, BoxCollider)> ();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
					if ((boxes [i].GetComponent<Rigidbody> () || boxes [j].GetComponent<Rigidbody> ()) && Overlap (boxes [i], boxes [j]))
						now.Add ((boxes [i], boxes [j]));
			foreach (var pair in now)
				Send (pair, touching.Contains (pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var pair in touching.Except (now))
				Send (pair, "OnTriggerExit");
			touching = now;

			foreach (var call in invokes.Where (c => c.time <= Time.time).ToList ()) {
				invokes.Remove (call);
				call.behaviour.Call (call.method);
			}
			if (next != null)
				Load (next);
		}

		static bool Overlap (BoxCollider a, BoxCollider b) {
			Vector3 p = a.transform.position, q = b.transform.position;
			return Math.Abs (p.x - q.x) * 2 < a.size.x + b.size.x && Math.Abs (p.y - q.y) * 2 < a.size.y + b.size.y && Math.Abs (p.z - q.z) * 2 < a.size.z + b.size.z;
		}

		static void Send ((BoxCollider a, BoxCollider b) pair, string message) {
			foreach (var m in pair.a.gameObject.components.OfType<MonoBehaviour> ().ToList ())
				m.Call (message, pair.b);
			foreach (var m in pair.b.gameObject.components.OfType<MonoBehaviour> ().ToList ())
				m.Call (message, pair.a);
		}
	}
}

namespace UnityEngine.UI {

	public class Slider : Component {
		/// <summary>
		/// Unity clamps value between minValue and maxValue; this stub stores any number.
		/// </summary>
		public float value, maxValue = 1;
	}

	public class Toggle : Component {
		public bool isOn;
	}

	public class Text : Component {
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		/// <summary>The scene is loaded at the end of the frame.</summary>
		public static void LoadScene (string sceneName) {
			Engine.next = sceneName;
		}
	}
}
