// Stand-in for the Unity engine (UnityEngine): only the members that src/, the other stand-ins and
// the player call. Engine, at the end, is the host's side that the player drives: one scene of
// objects in memory, its frames at 60 a second, taps and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
	}

	public struct Quaternion {
		public float x, y, z, w;

		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }

		// Turns about z, then x, then y, as the engine does.
		public static Quaternion Euler(float x, float y, float z) {
			float h = Mathf.PI / 360, cx = Mathf.Cos(x * h), sx = Mathf.Sin(x * h), cy = Mathf.Cos(y * h), sy = Mathf.Sin(y * h), cz = Mathf.Cos(z * h), sz = Mathf.Sin(z * h);
			return new Quaternion { x = sx * cy * cz + cx * sy * sz, y = cx * sy * cz - sx * cy * sz, z = cx * cy * sz - sx * sy * cz, w = cx * cy * cz + sx * sy * sz };
		}
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Round(float f) { return (float)Math.Round(f); }
	}

	public static class Time {
		public static float time { get; internal set; }
		/// <summary>
		/// Fixed at one sixtieth here, unlike Unity, whose deltaTime is the measured length of the
		/// last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Input {
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.tap; }
	}

	/// <summary>
	/// Ints are held in memory only and are lost when the process ends, unlike Unity, which saves
	/// them to disk.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static bool HasKey(string key) { return ints.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Physics {
		/// <summary>
		/// Only stored here; nothing applies it, unlike Unity's physics.
		/// </summary>
		public static Vector3 gravity { get; set; }
	}

	public static class Application {
		public static void LoadLevel(string name) { Engine.load = name; }
		/// <summary>
		/// Prints the address instead of opening it, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open " + url); }
	}

	public class Object {
		public string name { get; set; }

		public static Object Instantiate(Object original) {
			GameObject o = (GameObject)original;
			return Instantiate(o, o.transform.position, o.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject c = Copy((GameObject)original, null);
			c.name += "(Clone)";
			c.transform.position = position;
			c.transform.rotation = rotation;
			return c;
		}

		/// <summary>
		/// Copies only public instance fields, and references still point to the original's
		/// objects. Unity also copies serialized private fields and points references inside the
		/// copied hierarchy at the copies.
		/// </summary>
		static GameObject Copy(GameObject o, Transform parent) {
			GameObject c = new GameObject(o.name);
			c.SetActive(o.activeSelf);
			c.transform.position = o.transform.position;
			c.transform.SetParent(parent, false);
			foreach (Component k in o.components.Skip(1)) {
				Component n = c.AddComponent(k.GetType());
				foreach (FieldInfo f in k.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					f.SetValue(n, f.GetValue(k));
				}
			}
			foreach (Transform t in o.transform.children) {
				Copy(t.gameObject, c.transform);
			}
			return c;
		}

		/// <summary>
		/// Accepts only GameObjects here; Unity also destroys a single component.
		/// </summary>
		public static void Destroy(Object o) { Engine.doomed.Add((GameObject)o); }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool active { get { return activeSelf; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			activeSelf = value;
			Engine.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component, IEnumerable {
		internal List<Transform> children = new List<Transform>();

		/// <summary>
		/// A plain stored value: children do not move with their parent, and SetParent ignores
		/// worldPositionStays, unlike Unity.
		/// </summary>
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; }
		public Transform parent { get; private set; }

		public void SetParent(Transform p, bool worldPositionStays) {
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
		}

		public IEnumerator GetEnumerator() { return children.GetEnumerator(); }

		public Transform FindChild(string n) { return children.FirstOrDefault(t => t.gameObject.name == n); }

		// Turns the position about the axis through point; a positive angle about +z is anticlockwise.
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			float a = angle * Mathf.PI / 180, c = Mathf.Cos(a), s = Mathf.Sin(a);
			Vector3 k = axis * (1 / (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z)), v = position - point;
			Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
			position = point + v * c + cross * s + k * ((k.x * v.x + k.y * v.y + k.z * v.z) * (1 - c));
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) { Engine.Resume(new Routine { owner = this, body = routine }); }
	}

	public class Camera : Component {
		/// <summary>
		/// The first camera in the scene, unlike Unity, which looks for the MainCamera tag.
		/// </summary>
		public static Camera main { get { return Engine.scene.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound " + clip.name); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { PlayOneShot(clip); }
	}

	public class Collider2D : Component {
		/// <summary>
		/// Unity's Collider2D has no radius; here every collider is a circle.
		/// </summary>
		public float radius;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	class Routine {
		public MonoBehaviour owner;
		public IEnumerator body;
		public float at;
	}

	public static class Engine {
		public static List<GameObject> scene = new List<GameObject>();
		public static string loaded;
		public static Action<string> LayOut;
		internal static string load;
		internal static bool tap;
		internal static List<Routine> routines = new List<Routine>();
		internal static List<GameObject> doomed = new List<GameObject>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int frames;
		static float loadedAt;

		// Takes an object and its children out of the scene: a prefab that the player builds, or what Destroy took.
		public static void Prefab(GameObject o) {
			scene.Remove(o);
			foreach (Transform t in o.transform.children) {
				Prefab(t.gameObject);
			}
		}

		public static void Frame(bool tapped) {
			if (load != null) {
				scene.Clear();
				routines.Clear();
				doomed.Clear();
				touching.Clear();
				loaded = load;
				load = null;
				loadedAt = Time.time;
				LayOut(loaded);
			}
			Time.time = ++frames / 60f;
			Time.timeSinceLevelLoad = Time.time - loadedAt;
			tap = tapped;
			List<MonoBehaviour> live = scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in live) {
				if (!b.started && Alive(b)) {
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in live) {
				if (Alive(b)) {
					Call(b, "Update");
				}
			}
			tap = false;
			foreach (Routine r in routines.ToList()) {
				if (r.at <= Time.time && routines.Contains(r) && Alive(r.owner)) {
					Resume(r);
				}
			}
			Touch();
			foreach (GameObject o in doomed) {
				o.transform.SetParent(null, false);
				Prefab(o);
			}
			doomed.Clear();
		}

		// Calls a script's method by name, as the engine does, printing what it throws; false when there is none.
		public static bool Call(object target, string method, params object[] args) {
			(Type, string) key = (target.GetType(), method);
			if (!methods.TryGetValue(key, out MethodInfo m)) {
				methods[key] = m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if (m == null) {
				return false;
			}
			try {
				m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Print(e.InnerException);
			}
			return true;
		}

		internal static void Resume(Routine r) {
			routines.Remove(r);
			try {
				if (!r.body.MoveNext()) {
					return;
				}
			} catch (Exception e) {
				Print(e);
				return;
			}
			r.at = Time.time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
			routines.Add(r);
		}

		static void Touch() {
			List<Collider2D> cs = scene.Where(o => o.activeInHierarchy && !doomed.Contains(o)).Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cs.Count; i++) {
				for (int j = i + 1; j < cs.Count; j++) {
					Vector3 d = cs[i].transform.position - cs[j].transform.position;
					// Overlap uses only x and y. OnTriggerEnter2D is called for any pair, without
					// the rigidbody and trigger setting Unity requires.
					if (d.x * d.x + d.y * d.y < (cs[i].radius + cs[j].radius) * (cs[i].radius + cs[j].radius)) {
						now.Add((cs[i], cs[j]));
					}
				}
			}
			foreach ((Collider2D a, Collider2D b) in now.Where(p => !touching.Contains(p)).ToList()) {
				foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>()) {
					Call(m, "OnTriggerEnter2D", b);
				}
				foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>()) {
					Call(m, "OnTriggerEnter2D", a);
				}
			}
			touching = now;
		}

		static bool Alive(MonoBehaviour b) { return scene.Contains(b.gameObject) && b.gameObject.activeInHierarchy; }

		public static void Print(Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message); }
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}
}

namespace UnityEngine.EventSystems {
	public interface IPointerClickHandler {
		void OnPointerClick(PointerEventData eventData);
	}

	public class PointerEventData {
		public GameObject selectedObject;
	}
}
