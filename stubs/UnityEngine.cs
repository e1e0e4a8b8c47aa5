// Stand-in for the Unity engine (UnityEngine): only what the game's scripts, the example host and the
// tests call, in the plainest form that lets them run. Not Unity: no gravity, rotation or bounce.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// The rotation is ignored and the original must be a GameObject or the cast throws;
			// Unity applies the rotation and can also clone from a component.
			var copy = ((GameObject)(Object)original).Copy (null);
			copy.transform.position = position;
			return copy as T;
		}

		// The object and its children leave the scene; they stay counted among their parent's children.
		public static void Destroy (Object obj)
		{
			// Only a GameObject can be passed here, and it leaves at once; Unity also destroys
			// single components and delays destruction until the end of the current frame.
			var g = (GameObject)obj;
			GameObject.all.Remove (g);
			foreach (var child in g.transform.children)
				Destroy (child.gameObject);
		}

		public static T[] FindObjectsOfType<T> () => GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()).ToArray ();
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf = true;

		public GameObject (string name)
		{
			this.name = name;
			this.transform = new Transform { gameObject = this };
			all.Add (this);
		}

		public bool activeInHierarchy => all.Contains (this) && this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Only the flag changes, so no OnEnable or OnDisable is sent, unlike Unity, which sends
		/// them when the object's active state changes.
		/// </summary>
		public void SetActive (bool value) => this.activeSelf = value;

		public T GetComponent<T> () => this.components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T { gameObject = this };
			this.components.Add (c);
			return c;
		}

		/// <summary>
		/// A tag that no object has gives null here; Unity throws when the tag itself is not
		/// defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) => all.FirstOrDefault (g => g.activeInHierarchy && g.tag == tag);

		public static GameObject Find (string name) => all.FirstOrDefault (g => g.activeInHierarchy && g.name == name);

		internal GameObject Copy (Transform parent)
		{
			var g = new GameObject (this.name) { tag = this.tag, activeSelf = this.activeSelf };
			g.transform.position = this.transform.position;
			g.transform.localScale = this.transform.localScale;
			g.transform.SetParent (parent);
			foreach (var c in this.components) {
				var k = c.Clone ();
				k.gameObject = g;
				k.started = false;
				g.components.Add (k);
			}
			foreach (var child in this.transform.children)
				child.gameObject.Copy (g.transform);
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool started;

		public Transform transform => this.gameObject.transform;
		public new string name => this.gameObject.name;

		public T GetComponent<T> () => this.gameObject.GetComponent<T> ();

		internal Component Clone () => (Component)this.MemberwiseClone ();
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform> ();
		private Vector3 world;
		public Vector3 localScale = new Vector3 (1f, 1f, 1f);
		public Transform parent;

		// Children move with their parent.
		public Vector3 position {
			get => this.world;
			set {
				var delta = value - this.world;
				this.world = value;
				foreach (var child in this.children)
					child.position += delta;
			}
		}

		public Transform GetChild (int index) => this.children[index];

		public void SetParent (Transform p)
		{
			this.parent?.children.Remove (this);
			this.parent = p;
			p?.children.Add (this);
		}
	}

	public class Behaviour : Component
	{
		private bool on = true;

		public bool enabled {
			get => this.on;
			set {
				// Turning a behaviour off sends nothing here, whereas Unity calls OnDisable.
				bool was = this.on;
				this.on = value;
				if (value && !was && this.gameObject.activeInHierarchy)
					Engine.Send (this, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke (string methodName, float time) => Engine.invokes.Add ((this, methodName, Time.time + time));
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
		public Vector3 size = new Vector3 (1f, 1f, 1f);

		internal Rigidbody attachedRigidbody {
			get {
				for (var t = this.transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody> () is Rigidbody r)
						return r;
				return null;
			}
		}

		internal bool Touches (Collider other)
		{
			Vector3 d = this.transform.position - other.transform.position;
			return Math.Abs (d.x) * 2f < this.size.x + other.size.x && Math.Abs (d.y) * 2f < this.size.y + other.size.y && Math.Abs (d.z) * 2f < this.size.z + other.size.z;
		}
	}

	public class MeshCollider : Collider { }

	public class MeshRenderer : Behaviour { }

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public bool isKinematic;
		public Vector3 velocity;
		private Vector3 force;

		public void AddForce (Vector3 f) => this.force += f;

		internal void Move (float dt)
		{
			if (!this.isKinematic) {
				this.velocity += this.force * (dt / this.mass);
				this.velocity *= 1f - this.drag * dt;
				this.transform.position += this.velocity * dt;
			}
			this.force = new Vector3 ();
		}
	}

	public class Animator : Behaviour
	{
		public string state;

		public void Play (string stateName) => this.state = stateName;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

		public static float Distance (Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", this.x, this.y, this.z);
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	// Kept in a key=value text file: $PLAYERPREFS, else playerprefs.txt in the current folder.
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;

		private static string file => Environment.GetEnvironmentVariable ("PLAYERPREFS") ?? "playerprefs.txt";

		private static Dictionary<string, string> Values => values ??= File.Exists (file)
			? File.ReadAllLines (file).Select (l => l.Split ('=', 2)).Where (p => p.Length == 2).ToDictionary (p => p[0].Trim (), p => p[1].Trim ())
			: new Dictionary<string, string> ();

		private static void Save () => File.WriteAllLines (file, Values.Select (p => p.Key + "=" + p.Value));

		public static int GetInt (string key) => Values.TryGetValue (key, out var v) ? int.Parse (v) : 0;

		public static float GetFloat (string key) => Values.TryGetValue (key, out var v) ? float.Parse (v, CultureInfo.InvariantCulture) : 0f;

		public static void SetInt (string key, int value)
		{
			Values[key] = value.ToString ();
			// Every set writes the file at once; Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting.
			Save ();
		}

		public static void SetFloat (string key, float value)
		{
			Values[key] = value.ToString (CultureInfo.InvariantCulture);
			Save ();
		}

		public static void DeleteAll ()
		{
			Values.Clear ();
			Save ();
		}
	}

	public static class Resources
	{
		// A blank object, outside the scene, when src/Resources holds a file of that name.
		public static Object Load (string path)
		{
			if (!Directory.EnumerateFiles (Path.Combine (AppContext.BaseDirectory, "Resources"), path + ".*").Any ())
				return null;
			var g = new GameObject (path);
			GameObject.all.Remove (g);
			return g;
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public static class Application
	{
		public static int loadedLevel;
		// The host's scene builder, standing in for the scene files.
		public static Action<int> levelBuilder;

		public static void OpenURL (string url) => Console.WriteLine ("open " + url);

		public static void LoadLevel (int index)
		{
			GameObject.all.Clear ();
			Engine.invokes.Clear ();
			loadedLevel = index;
			levelBuilder (index);
			foreach (var b in Object.FindObjectsOfType<MonoBehaviour> ())
				if (b.enabled)
					Engine.Send (b, "OnEnable");
		}
	}

	// One frame of the engine's loop, stepped by the host.
	public static class Engine
	{
		internal static List<(MonoBehaviour b, string method, float at)> invokes = new List<(MonoBehaviour, string, float)> ();
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		internal static void Send (object target, string method, params object[] args) =>
			target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (target, args);

		private static void SendAll (GameObject g, string method, object arg)
		{
			foreach (var b in g.components.OfType<MonoBehaviour> ().ToList ())
				Send (b, method, arg);
		}

		public static void Step (float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (var b in Object.FindObjectsOfType<MonoBehaviour> ())
				if (b.enabled && !b.started) {
					b.started = true;
					Send (b, "Start");
				}
			foreach (var r in Object.FindObjectsOfType<Rigidbody> ())
				r.Move (deltaTime);
			Contacts ();
			foreach (var method in new[] { "Update", "LateUpdate" })
				foreach (var b in Object.FindObjectsOfType<MonoBehaviour> ())
					if (b.enabled && b.gameObject.activeInHierarchy)
						Send (b, method);
			foreach (var i in invokes.Where (i => i.at <= Time.time).ToList ()) {
				invokes.Remove (i);
				if (GameObject.all.Contains (i.b.gameObject))
					Send (i.b, i.method);
			}
		}

		// First touches of this frame; a body's own colliders never touch each other.
		private static void Contacts ()
		{
			// Only enter events are sent; Unity also sends the Stay and Exit messages for triggers
			// and collisions.
			var cs = Object.FindObjectsOfType<Collider> ().Where (c => c.enabled).ToList ();
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++) {
					Collider a = cs[i], b = cs[j];
					if (a.attachedRigidbody == b.attachedRigidbody || !a.Touches (b) || !now.Add ((a, b)) || touching.Contains ((a, b)))
						continue;
					if (a.isTrigger || b.isTrigger) {
						SendAll (a.gameObject, "OnTriggerEnter", b);
						SendAll (b.gameObject, "OnTriggerEnter", a);
					} else {
						SendAll (a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
						SendAll (b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
					}
				}
			touching = now;
		}
	}
}
