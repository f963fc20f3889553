// Stands in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members that src/ calls, and Engine, the engine's own loop, for the host to build scenes and run frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Only null is false here; in Unity a destroyed object also tests false, while a removed
		/// object here stays true.
		/// </summary>
		public static implicit operator bool(Object o) => o is not null;

		// Copies the object with its children and components into the scene; given a component,
		// returns the copy's matching one.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Component component = original as Component;
			GameObject source = component ? component.gameObject : (GameObject)original;
			GameObject copy = Copy(source, position, rotation);
			Engine.Add(copy);
			return component ? copy._components[source._components.IndexOf(component)] : copy;
		}

		static GameObject Copy(GameObject source, Vector3 position, Quaternion rotation) {
			GameObject copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy._components.AddRange(source._components.Select(c => c.Copy(copy)));
			foreach (Transform child in source.transform._children) {
				// Children keep their offset and rotation unturned by the given rotation, whereas
				// Unity turns the whole copy with its root.
				Copy(child.gameObject, child.position - source.transform.position + position, child.rotation).transform.SetParent(copy.transform);
			}
			return copy;
		}

		public static void Destroy(Object obj, float t = 0f) {
			Engine._doomed.Add((obj, Time.time + t));
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;
		internal readonly List<Component> _components = new List<Component>();

		public GameObject(string name = "GameObject") {
			this.name = name;
			transform = new Transform { gameObject = this };
		}

		public GameObject gameObject => this;
		public void SetActive(bool value) { activeSelf = value; }
		public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			_components.Add(component);
			return component;
		}
	}

	public class Component : Object {
		internal bool _started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public bool CompareTag(string tag) => gameObject.tag == tag;

		// The fields are copied as they are.
		internal Component Copy(GameObject owner) {
			// Private fields are copied too, and references stay shallow, whereas Unity copies
			// serialized fields and remaps references within the copied hierarchy.
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			copy._started = false;
			return copy;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour { }

	// Positions and rotations are kept in world space; localPosition is relative to the parent's position.
	public class Transform : Component {
		/// <summary>
		/// Moving a parent leaves its children in place, unlike Unity, where they move with it.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		public Vector3 localPosition => _parent ? position - _parent.position : position;
		public Vector3 forward => rotation * Vector3.forward;
		public int childCount => _children.Count;
		public Transform GetChild(int index) => _children[index];
		public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers); }
		public Vector3 TransformPoint(Vector3 point) => position + rotation * point;

		public void SetParent(Transform parent) {
			_parent?._children.Remove(this);
			_parent = parent;
			parent?._children.Add(this);
		}
	}

	public static class Time {
		public static float deltaTime, time;
	}

	public class Gyroscope {
		public bool enabled;
		public Quaternion attitude = Quaternion.identity;
	}

	// The host sets fire1, mouseHeld, mousePosition, touchCount and gyro.attitude before a frame.
	public static class Input {
		public static int touchCount;
		public static bool fire1, mouseHeld;
		public static Vector3 mousePosition;
		public static readonly Gyroscope gyro = new Gyroscope();
		internal static bool _wasHeld, _pressed;

		public static bool GetButton(string buttonName) => buttonName == "Fire1" && fire1;
		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
		public static bool GetMouseButtonDown(int button) => button == 0 && _pressed;
	}

	public static class SystemInfo {
		public static bool supportsGyroscope;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Gizmos {
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}

	public class Camera : Behaviour {
		/// <summary>
		/// Unity's Camera.main skips disabled cameras; this one does not check enabled.
		/// </summary>
		public static Camera main => Engine.objects.Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);
	}

	public class TextMesh : Component {
		public string text;
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	// There is no audio device here: a one-shot writes the clip's name.
	public class AudioSource : Behaviour {
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + clip.name); }
	}

	public enum ForceMode { Impulse }

	/// <summary>
	/// No gravity acts here, unlike Unity's default; bodies move only by their velocity.
	/// </summary>
	public class Rigidbody : Component {
		public float mass = 1f;
		public Vector3 velocity;
		public void AddForce(Vector3 force, ForceMode mode) { velocity += force / mass; }
	}

	public class Collider : Component { }

	// Each collider is a box around its object's position.
	public class BoxCollider : Collider {
		/// <summary>
		/// The box ignores rotation, unlike Unity's, which turns with its object.
		/// </summary>
		public Vector3 size = Vector3.one;
		internal float Half(int axis) => size[axis] / 2;
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public static class Physics {
		// The nearest box that the ray meets within the distance.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			foreach (BoxCollider box in Engine.Colliders()) {
				// Starting at 0 counts a box around the origin as hit; Unity's Raycast misses
				// colliders the origin is inside.
				float near = 0f, far = maxDistance;
				for (int i = 0; i < 3; i++) {
					float a = (box.transform.position[i] - box.Half(i) - origin[i]) / direction[i];
					float b = (box.transform.position[i] + box.Half(i) - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				if (near <= far) {
					hit.transform = box.transform;
					maxDistance = near;
				}
			}
			return hit.transform;
		}
	}

	// The engine's loop: the running scene, scene loading through the host's builder, and one frame.
	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static Func<int, GameObject[]> Build;
		public static int loadedScene;
		internal static readonly List<(Object obj, float due)> _doomed = new List<(Object, float)>();
		internal static int _nextScene = -1;
		static HashSet<(BoxCollider, BoxCollider)> _touching = new HashSet<(BoxCollider, BoxCollider)>();

		// Clears the running scene and builds scene i; its objects wake once all are built.
		public static void Load(int i) {
			objects.Clear();
			_doomed.Clear();
			_touching.Clear();
			loadedScene = i;
			foreach (GameObject root in Build(i)) Add(root);
		}

		// Puts an object and its children into the running scene, and wakes them.
		public static void Add(GameObject g) {
			objects.Add(g);
			// Awake reaches objects that are not active, which Unity does not wake.
			foreach (Component c in g._components.ToArray()) Send(c, "Awake");
			foreach (Transform child in g.transform._children.ToArray()) Add(child.gameObject);
		}

		public static void Frame(float deltaTime = 1f / 60f) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input._pressed = Input.mouseHeld && !Input._wasHeld;
			Input._wasHeld = Input.mouseHeld;
			GameObject[] active = objects.Where(g => g.activeSelf).ToArray();
			foreach (Behaviour b in Behaviours(active).Where(b => !b._started)) {
				b._started = true;
				Send(b, "Start");
			}
			Step(deltaTime);
			foreach (Behaviour b in Behaviours(active)) Send(b, "Update");
			foreach (var d in _doomed.Where(d => d.due <= Time.time).ToArray()) {
				_doomed.Remove(d);
				Remove(d.obj);
			}
			if (_nextScene >= 0) {
				int next = _nextScene;
				_nextScene = -1;
				Load(next);
			}
		}

		static IEnumerable<Behaviour> Behaviours(GameObject[] gs) => gs.SelectMany(g => g._components.ToArray()).OfType<Behaviour>().Where(b => b.enabled);

		static void Send(Component c, string message, params object[] args) {
			c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);
		}

		static void Remove(Object obj) {
			if (obj is Component c) {
				c.gameObject._components.Remove(c);
			} else {
				GameObject g = (GameObject)obj;
				g.transform.SetParent(null);
				Leave(g);
			}
		}

		static void Leave(GameObject g) {
			objects.Remove(g);
			foreach (Transform child in g.transform._children) Leave(child.gameObject);
		}

		internal static IEnumerable<BoxCollider> Colliders() => objects.Where(g => g.activeSelf).Select(g => g.GetComponent<BoxCollider>()).Where(b => b);

		// Moves the bodies, then sends OnTriggerEnter to both objects of each pair that starts to overlap.
		static void Step(float deltaTime) {
			foreach (Rigidbody body in objects.Select(g => g.GetComponent<Rigidbody>()).Where(r => r)) {
				body.transform.position += body.velocity * deltaTime;
			}
			BoxCollider[] boxes = Colliders().ToArray();
			var touching = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Length; i++) {
				for (int j = i + 1; j < boxes.Length; j++) {
					BoxCollider a = boxes[i], b = boxes[j];
					// Any overlapping pair with a Rigidbody on either side gets OnTriggerEnter;
					// Unity also needs one collider marked as a trigger.
					if (!(a.GetComponent<Rigidbody>() || b.GetComponent<Rigidbody>()) || !Overlap(a, b)) continue;
					touching.Add((a, b));
					if (_touching.Contains((a, b))) continue;
					foreach (Component c in a.gameObject._components.ToArray()) Send(c, "OnTriggerEnter", b);
					foreach (Component c in b.gameObject._components.ToArray()) Send(c, "OnTriggerEnter", a);
				}
			}
			_touching = touching;
		}

		static bool Overlap(BoxCollider a, BoxCollider b) => Enumerable.Range(0, 3).All(k => Math.Abs(a.transform.position[k] - b.transform.position[k]) < a.Half(k) + b.Half(k));
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Sprite sprite;
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// The switch happens at the end of the frame.
		public static void LoadScene(int sceneBuildIndex) { Engine._nextScene = sceneBuildIndex; }
	}
}
