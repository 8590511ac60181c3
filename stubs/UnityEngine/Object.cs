// Stand-in for Unity's UnityEngine (3.x API): objects, game objects, components and the hierarchy.
// Each game object is active on its own, as in Unity 3.x; Engine.cs runs their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// a destroyed object converts to false and compares equal to null
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return (!a && !b) || ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal Object Copy() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object o) { Destroy(o, 0); }
		public static void Destroy(Object o, float t) {
			if (t > 0) {
				Host.delayed.Add(new KeyValuePair<Object, float>(o, Time.time + t));
			} else {
				Host.Destroy(o);
			}
		}

		public static Object Instantiate(Object original) {
			Transform t = original is GameObject ? ((GameObject)original).transform : ((Component)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Host.Instantiate(original, position, rotation);
		}

		public static Object FindObjectOfType(Type type) {
			return Host.Find<Component>(c => type.IsInstanceOfType(c));
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool isActive = true;
		public int layer;

		public GameObject() : this("New Game Object") {}
		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		// a change calls Awake (the first time) and OnEnable, or OnDisable, on its scripts
		public bool active {
			get { return isActive; }
			set {
				if (isActive == value) return;
				isActive = value;
				Wake();
			}
		}

		internal void Wake() {
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray()) {
				Host.Wake(m);
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.type) == null) AddComponent(r.type);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) Host.Wake((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }

		// this object's and its children's components, active objects only
		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			if (isActive) found.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children) {
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			Host.Require(Host.Send(this, methodName, value, false), methodName, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			Host.Require(Host.Send(this, methodName, value, true), methodName, options);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			gameObject.SendMessage(methodName, value, options);
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			gameObject.BroadcastMessage(methodName, value, options);
		}

		// the copy that Instantiate makes
		internal virtual Component Clone() { return (Component)Copy(); }
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				isEnabled = value;
				if (this is MonoBehaviour) Host.Wake((MonoBehaviour)this);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake, live, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) {
			return Host.StartCoroutine(this, (IEnumerator)Host.Call(this, methodName, null), methodName);
		}
		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in Host.coroutines) {
				if (ReferenceEquals(c.owner, this) && c.method == methodName) c.done = true;
			}
		}

		public static void print(object message) { Debug.Log(message); }

		// a copy keeps the public fields, as Unity keeps what it serializes
		internal override Component Clone() {
			MonoBehaviour m = (MonoBehaviour)Activator.CreateInstance(GetType(), true);
			foreach (System.Reflection.FieldInfo f in GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)) {
				// Each value is assigned as it stands, so an array, a list or a reference to an
				// object under the original is shared with the copy, whereas Unity gives the copy
				// its own arrays and lists and points references within the copied hierarchy at
				// the new objects.
				f.SetValue(m, f.GetValue(this));
			}
			m.enabled = enabled;
			return m;
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Quaternion rotationLocal = Quaternion.identity;
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get { return rotationLocal; } set { rotationLocal = value; } }

		// the world position is the parent's position plus localPosition
		public Vector3 position {
			// Unlike Unity, the parent's rotation and localScale are not applied to localPosition
			// here, so a child of a rotated or scaled parent sits at a plain offset.
			get { return parentTransform ? parentTransform.position + localPosition : localPosition; }
			set { localPosition = parentTransform ? value - parentTransform.position : value; }
		}
		public Quaternion rotation { get { return parentTransform ? parentTransform.rotation * rotationLocal : rotationLocal; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		// keeps the world position
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Attach(value);
				position = p;
			}
		}

		internal void Attach(Transform p) {
			if (parentTransform) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p) p.children.Add(this);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }

		public void Rotate(Vector3 axis, float angle) { rotationLocal = rotationLocal * Quaternion.AngleAxis(angle, axis); }

		// a path of child names; one starting with "/" starts at a root object
		public Transform Find(string path) {
			string[] names = path.Split('/');
			Transform t = this;
			int i = 0;
			if (path.StartsWith("/")) {
				t = Host.objects.Select(o => o.transform).FirstOrDefault(r => !r.parentTransform && r.name == names[1]);
				i = 2;
			}
			for (; t && i < names.Length; i++) {
				t = t.children.FirstOrDefault(c => c.name == names[i]);
			}
			return t;
		}
	}
}
