// Stand-in for the Unity engine (UnityEngine): scene objects, components that keep their state, script
// messages and the host's frame loop, with the members the scripts call. No renderer, no audio output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		// A destroyed object equals null, as in the engine.
		public static bool operator == (Object a, Object b) {
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : (object)a == b;
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return base.Equals(o); }
		public override int GetHashCode () { return base.GetHashCode(); }

		public static void Destroy (Object obj) {
			// A component passed here takes its whole GameObject with it, unlike Unity, which
			// removes only that component.
			Engine.doomed.Add(obj as GameObject ?? ((Component)obj).gameObject);
		}
		public static void DontDestroyOnLoad (Object target) {
			(target as GameObject ?? ((Component)target).gameObject).kept = true;
		}
		public static Object FindObjectOfType (Type type) {
			return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c));
		}
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject g = Clone((GameObject)original);
			g.name += "(Clone)";
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}
		static GameObject Clone (GameObject o) {
			GameObject g = new GameObject(o.name) { tag = o.tag, active = o.active };
			g.transform.localScale = o.transform.localScale;
			foreach (Component c in o.components.Where(c => !(c is Transform))) {
				// MemberwiseClone shares arrays, lists and other references with the original and
				// copies private fields, while Unity's Instantiate gives serialized arrays and
				// lists their own copies and leaves unserialized fields at their defaults.
				Component k = (Component)c.MemberwiseClone();
				k.gameObject = g;
				g.components.Add(k);
			}
			foreach (Transform t in o.transform.children) {
				Transform k = Clone(t.gameObject).transform;
				k.p = g.transform;
				g.transform.children.Add(k);
				k.lp = t.lp;
				k.lr = t.lr;
			}
			foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList()) {
				Engine.Send(m, "Awake");
			}
			return g;
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool active = true, kept;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject (string name) : this(name, true) { }
		internal GameObject (string name, bool inScene) {
			this.name = name;
			transform = (Transform)Add(typeof(Transform));
			if (inScene) {
				scene.Add(this);
			}
		}
		internal Component Add (Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T> () where T : Component {
			Component c = Add(typeof(T));
			// Awake is sent even when the object is inactive, unlike Unity, which waits until the
			// object is first activated.
			Engine.Send(c, "Awake");
			return (T)c;
		}
		public T GetComponent<T> () { return components.OfType<T>().FirstOrDefault(); }
		public void SetActive (bool value) { active = value; }
		public bool GetActive () { return active; }
		internal bool activeInHierarchy { get { return active && ((object)transform.p == null || transform.p.gameObject.activeInHierarchy); } }
		public static GameObject Find (string name) { return scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name); }
		public static GameObject FindGameObjectWithTag (string tag) { return scene.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public bool CompareTag (string tag) { return gameObject.tag == tag; }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
	}

	// Position and rotation are kept local to the parent: world = parent.position + parent.rotation * local.
	public class Transform : Component {
		internal Transform p;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 position {
			// The parent's localScale does not scale the offset here, unlike Unity, so shrinking a
			// parent leaves its children's positions as they were.
			get { return (object)p == null ? lp : p.position + p.rotation * lp; }
			set { lp = (object)p == null ? value : Quaternion.Inverse(p.rotation) * (value - p.position); }
		}
		public Quaternion rotation {
			get { return (object)p == null ? lr : p.rotation * lr; }
			set { lr = (object)p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		}
		public Transform parent {
			get { return p; }
			set {
				Vector3 pos = position;
				Quaternion rot = rotation;
				p?.children.Remove(this);
				p = value;
				p?.children.Add(this);
				position = pos;
				rotation = rot;
			}
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		public Transform FindChild (string name) { return children.FirstOrDefault(c => c.name == name); }
		public void Rotate (Vector3 eulers) { lr = lr * Quaternion.Euler(eulers); }
	}

	public class HideInInspector : Attribute { }
	public class WaitForFixedUpdate { }
	public class WaitForEndOfFrame { }

	public class MonoBehaviour : Component {
		public void StartCoroutine (string methodName) {
			IEnumerator e = (IEnumerator)GetType().GetMethod(methodName, Engine.Any).Invoke(this, null);
			Engine.Resume(new KeyValuePair<MonoBehaviour, IEnumerator>(this, e));
		}
		public void Invoke (string methodName, float time) {
			Engine.invokes.Add(new KeyValuePair<float, Action>(Engine.time + time, () => Engine.Send(this, methodName)));
		}
	}

	public class Collider : Component {
		public bool enabled = true;
	}
	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}
	public class Renderer : Component {
		public bool enabled = true;
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer {
		public float startWidth;
		// The trail's points are the renderer's; there are none to clear here.
		public void Clear () { }
	}

	public class AudioClip : Object { }
	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
		public void PlayOneShot (AudioClip clip, float volumeScale) { isPlaying = true; }
	}

	public class Animator : Component {
		Dictionary<string, object> values = new Dictionary<string, object>();
		public void SetBool (string name, bool value) { values[name] = value; }
		public void SetFloat (string name, float value) { values[name] = value; }
		public void SetInteger (string name, int value) { values[name] = value; }
		public bool GetBool (string name) { return values.TryGetValue(name, out object v) && (bool)v; }
	}

	public class NavMeshAgent : Component {
		public float speed = 3.5f;
		public Vector3 destination;
		internal bool moving;
		public bool SetDestination (Vector3 target) {
			destination = target;
			moving = true;
			return true;
		}
	}

	public class ParticleSystem : Component {
		// Particles are only drawn by the renderer, which this stand-in has none of.
		public void Play () { }
	}
	public class TextMesh : Component {
		public string text = "";
	}
	public class Texture2D : Object {
		public int width, height;
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}
	public class Sprite : Object {
		public Texture2D texture;
		public Rect rect;
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
	}

	// A prefab is Resources/<name>.prefab beside the program: a component type name a line, or "tag NAME".
	public static class Resources {
		static Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
		public static Object Load (string path) {
			// A missing prefab file throws here, while Unity's Load returns null.
			if (!loaded.ContainsKey(path)) {
				GameObject g = new GameObject(path, false);
				foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab"))) {
					if (line.StartsWith("tag ")) {
						g.tag = line.Substring(4);
					} else {
						g.Add(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(line) ?? a.GetType("UnityEngine." + line)).First(t => t != null));
					}
				}
				loaded[path] = g;
			}
			return loaded[path];
		}
	}

	public static class GUI {
		public static Color color = Color.white;
		internal static Vector2? click;
		// The host's report of a click at a screen point; the next OnGUI pass answers it.
		public static void Click (Vector2 point) { click = point; }
		/// <summary>
		/// One OnGUI pass a frame tests only the pending click; Unity calls OnGUI for several
		/// events a frame and draws the button.
		/// </summary>
		public static bool Button (Rect position, string text) {
			if (click == null || !position.Contains(click.Value)) {
				return false;
			}
			click = null;
			return true;
		}
	}

	public static class Screen {
		public static readonly int width = 800;
	}

	public static class Application {
		/// <summary>
		/// Sets the flag that Engine.Run returns; Unity closes the player instead.
		/// </summary>
		public static void Quit () { Engine.quit = true; }
	}

	public static class Debug {
		public static void LogException (Exception e) { Console.Error.WriteLine(e); }
	}

	// The host's frame loop: each Step is one 0.02 s frame.
	public static class Engine {
		internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static float time;
		internal static bool quit;
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
		static List<KeyValuePair<MonoBehaviour, IEnumerator>> routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// Steps until the time has passed; true when the game quit first.
		public static bool Run (float seconds) {
			for (float end = time + seconds - 0.001f; time < end && !quit; ) {
				Step();
			}
			return quit;
		}

		public static void Step () {
			time += Time.deltaTime;
			foreach (MonoBehaviour m in Live<MonoBehaviour>().Where(m => started.Add(m))) {
				Send(m, "Start");
			}
			Each("FixedUpdate");
			Resume(typeof(WaitForFixedUpdate));
			Triggers();
			Each("Update");
			Resume(null);
			// Each agent heads straight for its destination at full speed and faces it at once,
			// unlike Unity's agent, which follows a navmesh path with acceleration and a turn
			// speed.
			foreach (NavMeshAgent a in Live<NavMeshAgent>().Where(a => a.moving)) {
				Vector3 d = a.destination - a.transform.position;
				if (d.magnitude > 0.01f) {
					a.transform.rotation = Quaternion.LookRotation(d);
					a.transform.position += d * (Math.Min(a.speed * Time.deltaTime, d.magnitude) / d.magnitude);
				}
			}
			foreach (var call in invokes.Where(c => c.Key <= time + 0.001f).ToList()) {
				invokes.Remove(call);
				call.Value();
			}
			Each("OnGUI");
			GUI.click = null;
			Resume(typeof(WaitForEndOfFrame));
			foreach (GameObject g in doomed.ToList()) {
				g.transform.parent = null;
				Remove(g);
			}
			doomed.Clear();
		}

		// Removes every object that no DontDestroyOnLoad keeps, and starts the game anew.
		internal static void Unload () {
			quit = false;
			foreach (GameObject g in GameObject.scene.Where(g => (object)g.transform.p == null && !g.kept).ToList()) {
				Remove(g);
			}
		}

		static void Remove (GameObject g) {
			g.destroyed = true;
			GameObject.scene.Remove(g);
			foreach (Component c in g.components) {
				c.destroyed = true;
			}
			foreach (Transform t in g.transform.children) {
				Remove(t.gameObject);
			}
		}

		static List<T> Live<T> () {
			return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
		}

		static void Each (string message) {
			foreach (MonoBehaviour m in Live<MonoBehaviour>().Where(m => started.Contains(m))) {
				Send(m, message);
			}
		}

		internal static void Send (Component c, string message, params object[] args) {
			if (!c.destroyed) {
				c.GetType().GetMethod(message, Any)?.Invoke(c, args);
			}
		}

		internal static void Resume (KeyValuePair<MonoBehaviour, IEnumerator> r) {
			if (!r.Key.destroyed && r.Value.MoveNext()) {
				routines.Add(r);
			}
		}

		static void Resume (Type wait) {
			foreach (var r in routines.Where(r => r.Value.Current?.GetType() == wait).ToList()) {
				routines.Remove(r);
				Resume(r);
			}
		}

		// Two enabled spheres (radius times localScale.x) that start to overlap send OnTriggerEnter to both.
		static void Triggers () {
			// Unity also needs a trigger collider and a Rigidbody on one of the pair, and scales
			// the radius by the largest world scale axis; here any two enabled spheres count, each
			// with its own localScale.x.
			List<SphereCollider> cs = Live<SphereCollider>().Where(c => c.enabled).ToList();
			Vector3[] at = cs.Select(c => c.transform.position).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cs.Count; i++) {
				for (int j = i + 1; j < cs.Count; j++) {
					if (Vector3.Distance(at[i], at[j]) < cs[i].radius * cs[i].transform.localScale.x + cs[j].radius * cs[j].transform.localScale.x) {
						now.Add((cs[i], cs[j]));
						if (!touching.Contains((cs[i], cs[j]))) {
							Enter(cs[i], cs[j]);
							Enter(cs[j], cs[i]);
						}
					}
				}
			}
			touching = now;
		}

		static void Enter (Collider c, Collider other) {
			foreach (MonoBehaviour m in c.gameObject.components.OfType<MonoBehaviour>().ToList()) {
				Send(m, "OnTriggerEnter", other);
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
		public Color color = Color.white;
		public float alpha = 1;
		// The fade is drawn by the renderer; the target alpha is kept.
		public void CrossFadeAlpha (float alpha, float duration, bool ignoreTimeScale) { this.alpha = alpha; }
	}
	public class Image : Component {
		public Sprite sprite;
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}
	public static class SceneManager {
		static Scene active = new Scene { name = "Main" };
		public static Scene GetActiveScene () { return active; }
		/// <summary>
		/// Unity loads the scene in the next frame; here the name changes and Unload runs at once,
		/// creating none of the new scene's objects.
		/// </summary>
		public static void LoadScene (string sceneName) {
			active.name = sceneName;
			Engine.Unload();
		}
	}
}
