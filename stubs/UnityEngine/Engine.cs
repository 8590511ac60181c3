// Stand-in for Unity's UnityEngine (3.x API): the engine's loop. It renders nothing, simulates no physics and plays
// no sound, but runs the scripts as the engine does: life cycle, messages by name, coroutines, Time, Input, levels.
// Host is the side that Unity keeps inside itself; only the start and the tests call it, never the game's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine {

	public static class Host {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> delayed = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool levelPending;
		internal static int frame;
		internal static bool endOfFrame;

		// what the device gives this frame; touches and keys last one frame
		public static Touch[] touches = new Touch[0];
		public static List<KeyCode> keys = new List<KeyCode>();
		public static Vector3 acceleration;
		public static int screenWidth, screenHeight;
		public static iPhoneGeneration generation;

		// what the game asked of the application
		public static string loadedLevel;
		public static bool quitAsked;

		static Host() { Reset(); }

		// empties the scene and starts afresh: objects, PlayerPrefs, time, input, screen
		public static void Reset() {
			Clear();
			delayed.Clear();
			PlayerPrefs.prefs.Clear();
			Time.time = Time.timeSinceLevelLoad = Time.realtimeSinceStartup = Time.deltaTime = 0;
			Time.timeScale = AudioListener.volume = 1;
			touches = new Touch[0];
			keys.Clear();
			acceleration = Vector3.zero;
			// After a reset the screen is 480 by 320 pixels and the device generation is Unknown,
			// while Unity reports the real device's screen and generation.
			screenWidth = 480;
			screenHeight = 320;
			generation = iPhoneGeneration.Unknown;
			loadedLevel = null;
			quitAsked = levelPending = false;
		}

		static void Clear() {
			foreach (GameObject o in objects.ToArray()) Destroy(o);
			coroutines.Clear();
		}

		// runs one frame of the given length in seconds
		public static void Frame(float seconds) {
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			// Real time here grows by the length passed to Frame and ignores timeScale, while
			// Unity's realtimeSinceStartup follows the wall clock.
			Time.realtimeSinceStartup += seconds;
			foreach (MonoBehaviour m in Live()) {
				if (!m.started && m.live) {
					m.started = true;
					IEnumerator routine = Call(m, "Start", null) as IEnumerator;
					if (routine != null) StartCoroutine(m, routine, null);
				}
			}
			// FixedUpdate runs exactly once per Frame call here, whatever the frame's length,
			// while Unity calls it on its fixed timestep, zero or more times a frame.
			Each("FixedUpdate");
			Each("Update");
			Resume(false);
			Each("LateUpdate");
			endOfFrame = true;
			Resume(true);
			endOfFrame = false;
			foreach (var d in delayed.ToArray()) {
				if (d.Value <= Time.time) {
					delayed.Remove(d);
					Destroy(d.Key);
				}
			}
			touches = new Touch[0];
			keys.Clear();
			if (levelPending) {
				levelPending = false;
				Clear();
				Time.timeSinceLevelLoad = 0;
			}
		}

		// whether the script has a coroutine still running
		public static bool Running(MonoBehaviour m) { return coroutines.Any(c => ReferenceEquals(c.owner, m) && !c.done); }

		internal static void LoadLevel(string name) {
			loadedLevel = name;
			levelPending = true;
		}

		static List<MonoBehaviour> Live() {
			return objects.Where(o => o.active).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(m => m.live).ToList();
		}

		static void Each(string message) {
			foreach (MonoBehaviour m in Live()) {
				if (m.live && m.started) Call(m, message, null);
			}
		}

		internal static T Find<T>(Func<T, bool> match) where T : Component {
			return objects.Where(o => o.active).SelectMany(o => o.components).OfType<T>().FirstOrDefault(match);
		}

		// activates objects together, as a loaded scene is: all are active before the first Awake
		public static void Activate(IEnumerable<GameObject> gos) {
			GameObject[] list = gos.ToArray();
			foreach (GameObject go in list) go.isActive = true;
			foreach (GameObject go in list) go.Wake();
		}

		// Awake once the object is active, then OnEnable or OnDisable as the script's state changes
		internal static void Wake(MonoBehaviour m) {
			if (!m.gameObject) return;
			if (!m.awake && m.gameObject.active && !m.destroyed) {
				m.awake = true;
				Call(m, "Awake", null);
			}
			bool live = m.awake && m.enabled && m.gameObject.active && !m.destroyed;
			if (live != m.live) {
				m.live = live;
				Call(m, live ? "OnEnable" : "OnDisable", null);
			}
		}

		internal static void Destroy(Object o) {
			GameObject go = o as GameObject;
			if (go) {
				foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
				foreach (Component c in go.components.ToArray()) Destroy(c);
				go.transform.Attach(null);
				go.transform.destroyed = go.destroyed = true;
				objects.Remove(go);
			} else if (o && !(o is Transform)) {
				o.destroyed = true;
				if (o is Component) ((Component)o).gameObject.components.Remove((Component)o);
				if (o is MonoBehaviour) {
					Wake((MonoBehaviour)o);
					if (((MonoBehaviour)o).awake) Call((MonoBehaviour)o, "OnDestroy", null);
				}
			}
		}

		// copies an object with its children and components; references within the copy point into the copy
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> sources = new List<GameObject>();
			GameObject copy = Copy(source, map, sources);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (Component c in map.Values.OfType<Component>()) {
				for (Type t = c.GetType(); t != null; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object v = f.GetValue(c) as Object;
						if (!ReferenceEquals(v, null) && map.ContainsKey(v)) f.SetValue(c, map[v]);
					}
				}
			}
			Activate(sources.Where(s => s.active).Select(s => (GameObject)map[s]));
			return map[original];
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map, List<GameObject> sources) {
			GameObject go = new GameObject(source.name);
			go.active = false;
			go.layer = source.layer;
			sources.Add(source);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1)) {
				Component k = c.Clone();
				k.gameObject = go;
				go.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in source.transform.children) {
				Copy(child.gameObject, map, sources).transform.Attach(go.transform);
			}
			return go;
		}

		// messages: to the scripts of an active object (and, for a broadcast, its children), by method name
		internal static bool Send(GameObject go, string methodName, object value, bool broadcast) {
			bool received = false;
			if (go.active) {
				foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray()) {
					if (Method(m.GetType(), methodName) != null) {
						received = true;
						Call(m, methodName, value);
					}
				}
			}
			if (broadcast) {
				foreach (Transform child in go.transform.children.ToArray()) {
					received |= Send(child.gameObject, methodName, value, true);
				}
			}
			return received;
		}

		internal static void Require(bool received, string methodName, SendMessageOptions options) {
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// a method by name with no parameter or one, public or private, on the script's class or a base
		static MethodInfo Method(Type type, string name) {
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (!methods.TryGetValue(key, out found)) {
				for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
				}
				methods[key] = found;
			}
			return found;
		}

		// an exception in a script is logged and the engine goes on, as Unity does
		internal static object Call(MonoBehaviour m, string name, object value) {
			MethodInfo mi = Method(m.GetType(), name);
			if (mi == null) return null;
			ParameterInfo[] ps = mi.GetParameters();
			if (ps.Length == 1 && value == null && ps[0].ParameterType.IsValueType) value = Activator.CreateInstance(ps[0].ParameterType);
			try {
				return mi.Invoke(m, ps.Length == 0 ? null : new object[] { value });
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine, string method) {
			Coroutine c = new Coroutine { owner = m, routine = routine, method = method };
			coroutines.Add(c);
			c.Step();
			return c;
		}

		static void Resume(bool atEnd) {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (!c.owner || !c.owner.gameObject.active) {
					c.done = true;
				} else if (!c.done && c.Ready(atEnd)) {
					c.Step();
				}
			}
			coroutines.RemoveAll(c => c.done);
		}
	}

	public class YieldInstruction {}

	public sealed class WaitForEndOfFrame : YieldInstruction {}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		object wait;
		int frame;
		bool yieldedAtEnd;
		float until;

		// runs to the next yield
		internal void Step() {
			try {
				done = !routine.MoveNext();
			} catch (Exception e) {
				Debug.LogError(e);
				done = true;
			}
			if (done) return;
			wait = routine.Current;
			frame = Host.frame;
			yieldedAtEnd = Host.endOfFrame;
			if (wait is WaitForSeconds) until = Time.time + ((WaitForSeconds)wait).seconds;
		}

		internal bool Ready(bool atEnd) {
			if (wait is WaitForEndOfFrame) return atEnd && (frame < Host.frame || !yieldedAtEnd);
			if (atEnd || frame == Host.frame) return false;
			if (wait is WaitForSeconds) return Time.time >= until;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			if (wait is WWW) return ((WWW)wait).isDone;
			return true;
		}
	}

	// a real HTTP GET of its url
	public class WWW {
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		Task<string> request;
		string failure;

		public WWW(string url) { request = Get(url); }

		async Task<string> Get(string url) {
			try {
				HttpResponseMessage response = await client.GetAsync(url);
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				return await response.Content.ReadAsStringAsync();
			} catch (Exception e) {
				failure = e.Message;
				return "";
			}
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string text { get { return isDone ? request.Result : ""; } }
		public string error { get { return isDone ? failure : null; } }
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Input {
		public static bool multiTouchEnabled;
		public static int touchCount { get { return Host.touches.Length; } }
		public static Touch[] touches { get { return Host.touches; } }
		public static Vector3 acceleration { get { return Host.acceleration; } }

		public static Touch GetTouch(int i) { return Host.touches[i]; }
		public static bool GetKeyDown(KeyCode key) { return Host.keys.Contains(key); }
	}

	public static class Screen {
		public static int width { get { return Host.screenWidth; } }
		public static int height { get { return Host.screenHeight; } }
	}

	public static class Application {
		// the scene is emptied at the end of the frame (scenes are not written)
		public static void LoadLevel(string name) { Host.LoadLevel(name); }
		public static void Quit() { Host.quitAsked = true; }
	}

	// kept in memory
	public static class PlayerPrefs {
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static string GetString(string key, string defaultValue = "") { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
	}

	public static class Debug {
		/// <summary>
		/// Log and LogError print to the process's standard output and standard error, not to
		/// Unity's console and log file.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public static class iPhoneSettings {
		public static bool screenCanDarken = true;
		public static iPhoneGeneration generation { get { return Host.generation; } }
	}

	// the application-genuine check stays in force: the check is available and this application is not genuine
	public static class iPhoneUtils {
		public static bool isApplicationGenuineAvailable { get { return true; } }
		public static bool isApplicationGenuine { get { return false; } }
	}

	public static class QualitySettings {
		public static QualityLevel currentLevel = QualityLevel.Good;
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class Physics {
		public static int solverIterationCount = 6;
	}
}
