// Stand-in for the Unity engine: a plain scene, frame loop, 2D physics, touch ray and input, with only
// the members that src/ and example/ call. The host (example/) registers the scene builders and runs frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name { get; set; }
		internal bool destroyed;

		// False when null or destroyed, as in Unity.
		public static implicit operator bool(Object o) => o != null && !o.destroyed;
		public override string ToString() => name;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// Only a GameObject can be copied here. Unity's Instantiate also accepts a component,
			// which in this stub throws an InvalidCastException.
			var copy = ((GameObject)original).Copy(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// Only whole GameObjects can be destroyed, and they are removed after the frame's Update.
		/// Unity's Destroy also removes single components and calls OnDestroy, which this stub does
		/// not call.
		/// </summary>
		public static void Destroy(Object obj) { Engine.doomed.Add((GameObject)obj); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		internal bool awoken, started;

		public override string ToString() => gameObject.name;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.components.FirstOrDefault(c => c.GetType().Name == type);
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

		internal Component CopyTo(GameObject owner) {
			// This is a shallow copy: fields that point into the copied hierarchy keep pointing at
			// the originals, whereas Unity's Instantiate points them at the copies.
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component { }
	public class MonoBehaviour : Behaviour { }

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) : this(name, false) { }

		// A prefab stays out of the scene, as a prefab asset does; Instantiate puts copies in.
		public GameObject(string name, bool prefab) {
			this.name = name;
			transform = AddComponent<Transform>();
			if (!prefab) Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Going inactive calls OnDisable, but turning back on does not call OnEnable, as Unity
		/// would.
		/// </summary>
		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was && !activeInHierarchy) Engine.Disable(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public Component[] GetComponents(Type type) => components.Where(type.IsInstanceOfType).ToArray();

		// Calls the method of that name, private or public, on each component.
		public void SendMessage(string methodName, object value = null) {
			if (!Engine.Notify(this, methodName, value))
				Console.WriteLine("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
		/// <summary>
		/// An undefined tag gives an empty array here, while Unity throws for a tag missing from
		/// its tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();

		internal GameObject Copy(Transform parent) {
			var copy = new GameObject(parent ? name : name + "(Clone)") { tag = tag, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			copy.components.AddRange(components.Skip(1).Select(c => c.CopyTo(copy)));
			foreach (var child in transform.children) child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);
		internal readonly List<Transform> children = new List<Transform>();
		Transform parent_;

		public Transform parent {
			get { return parent_; }
			set { parent_?.children.Remove(this); parent_ = value; value?.children.Add(this); }
		}
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		// Turns about z only: the game is 2D.
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) {
			float half = zAngle * MathF.PI / 360f;
			rotation = new Quaternion(0, 0, MathF.Sin(half), MathF.Cos(half)) * rotation;
		}
	}

	public enum Space { World, Self }

	// The host's side: scenes by name, the frame loop and the physics step.
	public static class Engine {
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static string scene;
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static string level;
		static float fixedTime;
		static HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)>();

		/// <summary>
		/// Old objects get OnDisable but are not marked destroyed, so references kept to them still
		/// test true. In Unity they compare equal to null after the load.
		/// </summary>
		public static void Load(string name) {
			var build = scenes[name];
			foreach (var root in objects.Where(o => o.transform.parent == null && o.activeSelf).ToList()) Disable(root);
			objects.Clear();
			doomed.Clear();
			contacts.Clear();
			level = null;
			scene = name;
			build();
		}

		public static void Frame(float dt) {
			Time.deltaTime = dt * Time.timeScale;
			Time.realtimeSinceStartup += dt;
			var fresh = Behaviours().Where(b => !b.started).ToList();
			// Awake waits for the next frame here, while Unity calls it as soon as an active
			// object's component is created.
			foreach (var b in fresh.Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
			foreach (var b in fresh) { b.started = true; Call(b, "Start"); }
			for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime) {
				Send("FixedUpdate");
				Step(Time.fixedDeltaTime);
			}
			Send("Update");
			foreach (var go in doomed) Remove(go);
			doomed.Clear();
			if (level != null) Load(level);
		}

		static IEnumerable<MonoBehaviour> Behaviours() =>
			objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>());

		static void Send(string message) {
			foreach (var b in Behaviours().Where(b => b.started).ToList())
				if (b.gameObject.activeInHierarchy) Call(b, message);
		}

		internal static bool Call(Component c, string message, object value = null) {
			var method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return false;
			try {
				var type = method.GetParameters().Select(p => p.ParameterType).FirstOrDefault();
				method.Invoke(c, type == null ? null : new[] { type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture) });
			} catch (Exception e) {
				// Like Unity's console: the error is logged and the frame goes on.
				var error = e.InnerException ?? e;
				Console.WriteLine(error.GetType().Name + ": " + error.Message);
			}
			return true;
		}

		internal static bool Notify(GameObject go, string message, object value) => go.components.ToList().Count(c => Call(c, message, value)) > 0;

		internal static void Disable(GameObject go) {
			foreach (var c in go.components.Where(c => c.awoken)) Call(c, "OnDisable");
			foreach (var child in go.transform.children.Where(t => t.gameObject.activeSelf)) Disable(child.gameObject);
		}

		static void Remove(GameObject go) {
			go.destroyed = true;
			objects.Remove(go);
			foreach (var child in go.transform.children.ToList()) Remove(child.gameObject);
			go.transform.parent = null;
		}

		internal static bool Overlap(Vector3 a, Vector2 sizeA, Vector3 b, Vector2 sizeB) =>
			Math.Abs(a.x - b.x) * 2 <= sizeA.x + sizeB.x && Math.Abs(a.y - b.y) * 2 <= sizeA.y + sizeB.y;

		static void Step(float dt) {
			foreach (var body in objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r).ToList()) {
				if (!body.isKinematic) {
					var acceleration = new Vector2(0, -9.81f * body.gravityScale) + body.force * (1 / body.mass);
					body.velocity = (body.velocity + acceleration * dt) * (1 / (1 + body.drag * dt));
					// A body slower than 0.01 units/s stops, as Box2D's sleep does.
					if (Math.Abs(body.velocity.x) + Math.Abs(body.velocity.y) < 0.01f) body.velocity = new Vector2();
					// Torque is divided by mass rather than rotational inertia, and angular
					// velocity gets no damping, unlike Unity's angular drag.
					body.angularVelocity += body.torque / body.mass * dt;
					body.transform.position += (Vector3)(body.velocity * dt);
					body.transform.Rotate(0, 0, body.angularVelocity * dt, Space.World);
				}
				body.force = new Vector2();
				body.torque = 0;
			}
			// A pair touches when the boxes overlap and one side has a body; no push-back.
			var boxes = objects.Where(o => o.activeInHierarchy && o.GetComponent<Collider2D>()).ToList();
			var touching = new HashSet<(GameObject, GameObject)>();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					GameObject a = boxes[i], b = boxes[j];
					if (!(a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>())) continue;
					if (!Overlap(a.transform.position, a.GetComponent<Collider2D>().size, b.transform.position, b.GetComponent<Collider2D>().size)) continue;
					touching.Add((a, b));
					if (contacts.Contains((a, b))) continue;
					Notify(a, "OnCollisionEnter2D", new Collision2D { gameObject = b });
					Notify(b, "OnCollisionEnter2D", new Collision2D { gameObject = a });
				}
			}
			// Only entering a contact is reported; Unity also sends OnCollisionStay2D and
			// OnCollisionExit2D.
			contacts = touching;
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity, drag, mass = 1, gravityScale = 1;
		public bool isKinematic;
		internal Vector2 force;
		internal float torque;

		// Forces add up until the next physics step, as in Unity.
		public void AddForce(Vector2 f) { force = force + f; }
		public void AddTorque(float t) { torque += t; }
	}

	public class Collider2D : Behaviour {
		public Vector2 size = new Vector2(1, 1);
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	// 3D touch path: an orthographic camera looking along +z, and box colliders.
	public class Collider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;

		/// <summary>
		/// This camera is always orthographic, while a new Unity camera defaults to perspective.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) {
			float unit = orthographicSize * 2 / Screen.height;
			var eye = transform.position;
			return new Ray { origin = new Vector3(eye.x + (position.x - Screen.width / 2f) * unit, eye.y + (position.y - Screen.height / 2f) * unit, eye.z), direction = new Vector3(0, 0, 1) };
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			float pixels = Screen.height / (orthographicSize * 2);
			var eye = transform.position;
			return new Vector3((position.x - eye.x) * pixels + Screen.width / 2f, (position.y - eye.y) * pixels + Screen.height / 2f, position.z - eye.z);
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		// Rays run along z, so the nearest active box that holds the ray's point is hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			// Direction and maxDistance are ignored and z takes no part in the test, so boxes
			// behind the origin are hit too, unlike Unity's Raycast.
			hitInfo = new RaycastHit {
				collider = Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider>())
					.Where(c => c && Engine.Overlap(c.transform.position, c.size, origin, new Vector2()))
					.OrderBy(c => c.transform.position.z).FirstOrDefault()
			};
			return hitInfo.collider;
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 right => new Vector2(1, 0);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2})");
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;
		public static float Abs(float f) => Math.Abs(f);
		public static float Sign(float f) => f >= 0 ? 1 : -1;
		public static float Sin(float f) => MathF.Sin(f);
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static void InitState(int seed) { random = new System.Random(seed); }
		public static float value => (float)random.NextDouble();
		/// <summary>
		/// The result stays below max, while Unity's float Range may return max.
		/// </summary>
		public static float Range(float min, float max) => min + (max - min) * value;
	}

	public static class Time {
		public static float deltaTime, realtimeSinceStartup, timeScale = 1, fixedDeltaTime = 0.02f;
	}

	// Set by the host.
	public struct Touch {
		public Vector2 position;
	}

	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		/// <summary>
		/// The host's value comes back unsmoothed, and an unknown axis gives 0 where Unity reports
		/// an error.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
		public static bool GetKey(KeyCode key) => keys.Contains(key);
	}

	public enum KeyCode { Escape, Home, Menu }

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
	public enum SystemLanguage { English, Japanese }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;
		// Loaded at the end of the frame.
		public static void LoadLevel(string name) { Engine.level = name; }
	}

	public class SerializeField : Attribute { }
	public class ExecuteInEditMode : Attribute { }

	// State-only components.
	public class Animator : Behaviour {
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
		public void SetBool(string name, bool value) { bools[name] = value; }
	}

	public class Sprite : Object { }

	public class Material : Object {
		public int renderQueue = 2000;
		public override string ToString() => "renderQueue " + renderQueue;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class TextMesh : Component {
		public string text;
	}

	public class GUIText : Behaviour {
		public string text;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop, isPlaying;
		public float pitch = 1;
		/// <summary>
		/// isPlaying stays true until Pause or Stop, because clips have no length here; in Unity it
		/// turns false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound " + clip); }
	}
}
