// Stand-in for the Unity engine, which can't be had here: only the types and members that the
// scripts in src/ call, plus the engine's own work that they rely on (the frame loop, coroutines,
// message delivery by name, Instantiate, Find, scene loading). Physics, rendering and sound are
// not rebuilt: forces, clips and texture offsets are only kept where the start can show them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float length = MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			return length <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / length);
		}
	}

	public struct Quaternion { public static Quaternion identity; }
	public struct Color { }
	public enum KeyCode { Escape }

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Time {
		public static float time, deltaTime;
	}

	public static class Input {
		internal static readonly HashSet<object> down = new HashSet<object>();
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetMouseButtonDown(int button) => down.Contains(button);
	}

	public static class Application {
		public static int targetFrameRate;
		public static string loadedLevelName;
		public static void LoadLevel(string name) => Engine.pending = name;
		/// <summary>
		/// Unity ends the player here; this stub only sets Engine.quit, which the start's read loop
		/// checks.
		/// </summary>
		public static void Quit() => Engine.quit = true;
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live in memory for this process only, whereas Unity's PlayerPrefs are saved to
		/// disk.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => ints[key] = value;
	}

	public class AudioClip {
		public string name;
		public AudioClip(string name) { this.name = name; }
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Collision2D { public GameObject gameObject; }

	public class GameObject {
		public string name, tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;
		internal readonly List<GameObject> children = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name, GameObject parent = null) {
			this.name = name;
			transform = AddComponent<Transform>();
			if (parent == null) Engine.roots.Add(this);
			else { parent.children.Add(this); transform.parent = parent.transform; }
		}

		public T AddComponent<T>() where T : Component, new() { T c = new T { gameObject = this }; components.Add(c); return c; }
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public void SetActive(bool value) => activeSelf = value;

		string Path => transform.parent == null ? name : transform.parent.gameObject.Path + "/" + name;

		/// <summary>Finds an active object by its name or by its "parent/child" path.</summary>
		public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name || g.Path == name);

		/// <summary>Calls the named method, public or not, on each script of this object.</summary>
		public void SendMessage(string methodName, object value = null) {
			// A message no script can take passes silently here; Unity's SendMessage reports an
			// error for a message with no receiver by default.
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) script.Call(methodName, value);
		}

		internal GameObject Clone(GameObject parent) {
			GameObject copy = new GameObject(name, parent) { tag = tag, activeSelf = activeSelf };
			copy.transform.localPosition = transform.localPosition;
			foreach (Component c in components.Skip(1)) copy.components.Add(c.Clone(copy));
			foreach (GameObject child in children) child.Clone(copy);
			return copy;
		}
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal Component Clone(GameObject owner) { Component c = (Component)MemberwiseClone(); c.gameObject = owner; return c; }
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 position {
			// Only parent offsets are added; Unity also applies each parent's rotation and scale.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
	}

	public class Material { public Vector2 mainTextureOffset; }
	public class Renderer : Component { public bool enabled = true; public Material material = new Material(); }
	public class SpriteRenderer : Renderer { }
	public class TextMesh : Component { public string text; }
	public class Collider2D : Component { public bool isTrigger; }

	public class Rigidbody2D : Component {
		public Vector3 force;
		/// <summary>
		/// Unity applies the force to the body in the physics step; here forces are only summed and
		/// nothing moves.
		/// </summary>
		public void AddForce(Vector3 force) => this.force += force;
	}

	public class Animator : Component {
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.GetValueOrDefault(name);
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public float pitch = 1;
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true until Stop, since nothing plays; in Unity it turns false when the
		/// clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public static void print(object message) => Console.Error.WriteLine(message);

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = original.Clone(null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			return copy;
		}

		/// <summary>Runs the routine to its first yield; the frame loop resumes it when its wait has passed.</summary>
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);

		internal void Call(string methodName, object value = null) {
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
		}
	}

	/// <summary>The engine's own part: the scene, the frame loop and scene loading.</summary>
	public static class Engine {
		public const float step = 0.02f;
		public static readonly List<GameObject> roots = new List<GameObject>();
		/// <summary>Builds the named scene; the start sets it.</summary>
		public static Action<string> build;
		public static bool quit;
		internal static string pending;
		static readonly List<(IEnumerator routine, float at)> coroutines = new List<(IEnumerator, float)>();
		static int frames;

		public static IEnumerable<GameObject> Active() => roots.ToList().SelectMany(Tree);
		static IEnumerable<GameObject> Tree(GameObject g) => g.activeSelf ? g.children.ToList().SelectMany(Tree).Prepend(g) : Enumerable.Empty<GameObject>();

		public static void Load(string scene) {
			roots.Clear();
			coroutines.Clear();
			Application.loadedLevelName = scene;
			build(scene);
		}

		internal static void Resume(IEnumerator routine) {
			if (routine.MoveNext()) coroutines.Add((routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
		}

		/// <summary>One frame with the given key or mouse button down in it.</summary>
		public static void Frame(object down = null) {
			if (down != null) Input.down.Add(down);
			Time.time = ++frames * step;
			Time.deltaTime = step;
			List<MonoBehaviour> scripts = Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour s in scripts.Where(s => !s.started)) { s.started = true; s.Call("Start"); }
			foreach (MonoBehaviour s in scripts) s.Call("FixedUpdate");
			foreach (MonoBehaviour s in scripts) s.Call("Update");
			foreach (var c in coroutines.Where(c => c.at <= Time.time).ToList()) { coroutines.Remove(c); Resume(c.routine); }
			Input.down.Clear();
			if (pending != null) { Load(pending); pending = null; }
		}

		/// <summary>Two objects meet: trigger messages when b is a trigger, else collision messages, to both.</summary>
		public static void Contact(GameObject a, GameObject b) {
			Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
			if (cb.isTrigger) { a.SendMessage("OnTriggerEnter2D", cb); b.SendMessage("OnTriggerEnter2D", ca); }
			else { a.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b }); b.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a }); }
		}
	}
}
