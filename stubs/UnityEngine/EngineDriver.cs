// Stand-in for the Unity engine's player loop (not Unity): the stand-in-only driver that keeps every
// object, sends the messages, runs coroutines, loads scenes, steps frames, feeds input and resets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {
	}

	public class AsyncOperation : YieldInstruction {
		private volatile bool _isDone;

		public bool isDone {
			get { return _isDone; }
			internal set { _isDone = value; }
		}
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool finished;
		internal object waitingFor;
		internal int waitFrame;
		internal float resumeTime;
	}

	/// <summary>
	/// Stand-in only: what Unity's player does around the scripts. Scenes come from SceneBuilder.
	/// </summary>
	public static class EngineDriver {
		public static Action<int> SceneBuilder;

		private static List<GameObject> objects = new List<GameObject> ();
		private static List<Coroutine> coroutines = new List<Coroutine> ();
		private static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>> ();
		private static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo> ();
		private static bool holdAwake;
		private static bool inEndOfFrame;
		private static int pendingScene = -1;
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();
		internal static string clickedLabel;
		internal static List<string> drawnLabels = new List<string> ();

		public static int SceneIndex { get; private set; } = -1;
		public static int FrameCount { get; private set; }
		public static bool HasQuit { get; internal set; }

		/// <summary>The IMGUI button labels drawn in the last OnGUI pass.</summary>
		public static IList<string> GUIButtons { get; private set; } = new List<string> ();

		public static IEnumerable<GameObject> Objects {
			get { return objects.Where (o => !o.isDestroyed).ToList (); }
		}

		public static void LoadFirstScene () {
			LoadSceneNow (0);
		}

		public static void Step (float dt) {
			FrameCount++;
			if (pendingScene >= 0) {
				int scene = pendingScene;
				pendingScene = -1;
				LoadSceneNow (scene);
			}

			Time.unscaledDeltaTime = dt;
			// Unlike Unity, dt is not capped by a maximum delta time, so one long step moves
			// Time.time by the whole amount.
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;

			// Unlike Unity, no FixedUpdate or LateUpdate is sent, and coroutines that yield null
			// resume only after OnGUI, where Unity resumes them right after Update and calls OnGUI
			// later in the frame.
			foreach (MonoBehaviour mb in Behaviours ()) {
				if (!mb.started && mb.enableSent && !mb.isDestroyed) {
					mb.started = true;
					if (Send (mb, "Start") is IEnumerator routine)
						mb.StartCoroutine (routine);
				}
			}
			foreach (MonoBehaviour mb in Behaviours ()) {
				if (mb.started && mb.enableSent && !mb.isDestroyed)
					Send (mb, "Update");
			}

			drawnLabels = new List<string> ();
			// OnGUI runs once per step here, unlike Unity, which calls it several times a frame,
			// once for each GUI event such as layout, repaint and input.
			foreach (MonoBehaviour mb in Behaviours ()) {
				if (mb.enableSent && !mb.isDestroyed)
					Send (mb, "OnGUI");
			}
			GUIButtons = drawnLabels;
			clickedLabel = null;

			foreach (Coroutine c in coroutines.ToList ()) {
				if (!c.finished && !(c.waitingFor is WaitForEndOfFrame) && Ready (c))
					Resume (c);
			}
			inEndOfFrame = true;
			foreach (Coroutine c in coroutines.ToList ()) {
				if (!c.finished && c.waitingFor is WaitForEndOfFrame && c.waitFrame <= FrameCount)
					Resume (c);
			}
			inEndOfFrame = false;
			coroutines.RemoveAll (c => c.finished);

			foreach (var pair in destroys.ToList ()) {
				if (pair.Value <= Time.time) {
					destroys.Remove (pair);
					DestroyNow (pair.Key);
				}
			}
			keysDown.Clear ();
		}

		public static void PressKey (KeyCode key) {
			keysDown.Add (key);
		}

		public static void SetOrientation (DeviceOrientation orientation) {
			Input.deviceOrientation = orientation;
		}

		/// <summary>Presses the IMGUI button with that label in the next OnGUI pass.</summary>
		public static void ClickGUI (string label) {
			clickedLabel = label;
		}

		public static void SendPause (bool paused) {
			SendAll ("OnApplicationPause", paused);
		}

		public static void SendFocus (bool focused) {
			SendAll ("OnApplicationFocus", focused);
		}

		/// <summary>Forgets every object, coroutine and setting, as a fresh start of the player.</summary>
		public static void Reset () {
			foreach (GameObject go in objects) {
				go.isDestroyed = true;
				foreach (Component c in go.components)
					c.isDestroyed = true;
			}
			objects = new List<GameObject> ();
			coroutines = new List<Coroutine> ();
			destroys = new List<KeyValuePair<Object, float>> ();
			keysDown.Clear ();
			clickedLabel = null;
			drawnLabels = new List<string> ();
			GUIButtons = drawnLabels;
			pendingScene = -1;
			SceneIndex = -1;
			FrameCount = 0;
			HasQuit = false;
			holdAwake = false;
			Time.Reset ();
			Input.Reset ();
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			Application.Reset ();
			PlayerPrefs.Reset ();
			SceneBuilder = null;
		}

		internal static void RequestScene (int index) {
			pendingScene = index;
		}

		internal static void QuitAll () {
			SendAll ("OnApplicationQuit");
			HasQuit = true;
		}

		private static void LoadSceneNow (int index) {
			foreach (GameObject go in objects.ToList ()) {
				if (!go.isDestroyed && go.transform.parent == null && !go.keptOnLoad)
					DestroyNow (go);
			}
			int first = objects.Count;
			holdAwake = true;
			try {
				SceneBuilder (index);
			} finally {
				holdAwake = false;
			}
			SceneIndex = index;
			foreach (GameObject go in objects.Skip (first).ToList ()) {
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour> ().ToList ())
					Refresh (mb);
			}
		}

		internal static void Register (GameObject go) {
			objects.Add (go);
		}

		private static List<MonoBehaviour> Behaviours () {
			return objects.Where (o => !o.isDestroyed).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
		}

		internal static IEnumerable<Object> FindActive (Type type) {
			return objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components)
				.Where (c => type.IsInstanceOfType (c) && !c.isDestroyed).Cast<Object> ().ToList ();
		}

		internal static Component Attach (GameObject go, Type type) {
			Component component = (Component)Activator.CreateInstance (type, true);
			component.gameObject = go;
			if (component is Transform transform) {
				Transform old = go.transform;
				transform.localPosition = old.localPosition;
				transform.localRotation = old.localRotation;
				transform.localScale = old.localScale;
				transform.SetParent (old.parent, false);
				foreach (Transform child in old.children.ToList ())
					child.SetParent (transform, false);
				old.SetParent (null, false);
				old.isDestroyed = true;
				go.components.Remove (old);
				go.transform = transform;
			}
			go.components.Add (component);
			return component;
		}

		/// <summary>Awake the first time the object is active, then OnEnable / OnDisable as it changes.</summary>
		internal static void Refresh (MonoBehaviour mb) {
			if (mb.isDestroyed)
				return;
			if (!mb.awoken) {
				if (holdAwake || !mb.gameObject.activeInHierarchy)
					return;
				mb.awoken = true;
				Send (mb, "Awake");
				if (mb.isDestroyed)
					return;
			}
			bool active = mb.gameObject.activeInHierarchy;
			if (active && mb.enabled && !mb.enableSent) {
				mb.enableSent = true;
				Send (mb, "OnEnable");
			} else if (!(active && mb.enabled) && mb.enableSent) {
				mb.enableSent = false;
				Send (mb, "OnDisable");
				if (!active)
					mb.StopAllCoroutines ();
			}
		}

		internal static void RefreshHierarchy (GameObject go) {
			if (go.isDestroyed)
				return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour> ().ToList ())
				Refresh (mb);
			foreach (Transform child in go.transform.children.ToList ())
				RefreshHierarchy (child.gameObject);
		}

		internal static object Send (MonoBehaviour mb, string message, params object[] args) {
			Type type = mb.GetType ();
			string key = type.FullName + "." + message;
			if (!messages.TryGetValue (key, out MethodInfo method)) {
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					method = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (m => m.Name == message && m.GetParameters ().Length == args.Length);
				}
				messages [key] = method;
			}
			if (method == null)
				return null;
			try {
				return method.Invoke (mb, args);
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException.ToString ());
				return null;
			}
		}

		private static void SendAll (string message, params object[] args) {
			foreach (MonoBehaviour mb in Behaviours ()) {
				if (mb.awoken && !mb.isDestroyed)
					Send (mb, message, args);
			}
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add (c);
			Resume (c);
			return c;
		}

		internal static void StopCoroutines (Predicate<Coroutine> match) {
			foreach (Coroutine c in coroutines) {
				if (match (c))
					c.finished = true;
			}
		}

		private static bool Ready (Coroutine c) {
			if (c.waitFrame >= FrameCount)
				return false;
			switch (c.waitingFor) {
			case WaitForSeconds _:
				return Time.time >= c.resumeTime;
			case AsyncOperation op:
				return op.isDone;
			case Coroutine other:
				return other.finished;
			default:
				return true;
			}
		}

		private static void Resume (Coroutine c) {
			if (c.owner.isDestroyed) {
				c.finished = true;
				return;
			}
			bool more;
			try {
				more = c.routine.MoveNext ();
			} catch (Exception e) {
				Debug.LogError (e.ToString ());
				more = false;
			}
			if (!more) {
				c.finished = true;
				return;
			}
			c.waitingFor = c.routine.Current;
			c.waitFrame = c.waitingFor is WaitForEndOfFrame && inEndOfFrame ? FrameCount + 1 : FrameCount;
			if (c.waitingFor is WaitForSeconds wait)
				c.resumeTime = Time.time + wait.seconds;
		}

		internal static void ScheduleDestroy (Object obj, float t) {
			destroys.Add (new KeyValuePair<Object, float> (obj, Time.time + t));
		}

		internal static void DestroyNow (Object obj) {
			if (obj.isDestroyed)
				return;
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToList ())
					DestroyNow (child.gameObject);
				foreach (Component c in go.components.ToList ())
					DestroyComponent (c);
				go.transform.parent?.children.Remove (go.transform);
				go.isDestroyed = true;
				objects.Remove (go);
			} else if (obj is Component component) {
				DestroyComponent (component);
				component.gameObject.components.Remove (component);
			} else {
				obj.isDestroyed = true;
			}
		}

		private static void DestroyComponent (Component c) {
			// Destroyed behaviours, scene unloads included, get OnDisable but never OnDestroy
			// here, unlike Unity, which sends OnDestroy to each destroyed behaviour that was
			// awoken.
			if (c is MonoBehaviour mb && mb.enableSent) {
				mb.enableSent = false;
				Send (mb, "OnDisable");
			}
			c.isDestroyed = true;
			if (c is MonoBehaviour owner)
				StopCoroutines (co => co.owner == owner);
		}

		/// <summary>Copies the object's whole GameObject hierarchy; Awake runs once it is placed.</summary>
		internal static Object Clone (Object original, Transform parent, Vector3? position, Quaternion? rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object> ();
			bool held = holdAwake;
			holdAwake = true;
			GameObject copy;
			try {
				copy = CloneObject (source, map);
				foreach (var pair in map.ToList ()) {
					if (pair.Key is Component from && !(from is Transform))
						CopyFields (from, (Component)pair.Value, map);
				}
				copy.name = source.name + "(Clone)";
				copy.transform.SetParent (parent, false);
				if (position.HasValue)
					copy.transform.position = position.Value;
				if (rotation.HasValue)
					copy.transform.rotation = rotation.Value;
			} finally {
				holdAwake = held;
			}
			if (!held) {
				foreach (GameObject go in map.Values.OfType<GameObject> ().ToList ())
					RefreshHierarchy (go);
			}
			return map [original];
		}

		private static GameObject CloneObject (GameObject source, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject (source.name);
			map [source] = copy;
			if (!source.activeSelf)
				copy.SetActive (false);
			foreach (Component c in source.components) {
				Component cc = c.GetType () == typeof(Transform) ? copy.transform : Attach (copy, c.GetType ());
				map [c] = cc;
				if (c is Transform t) {
					Transform ct = (Transform)cc;
					ct.localPosition = t.localPosition;
					ct.localRotation = t.localRotation;
					ct.localScale = t.localScale;
					if (t is RectTransform rt)
						((RectTransform)ct).sizeDelta = rt.sizeDelta;
				}
				if (c is Behaviour b)
					((Behaviour)cc).enabled = b.enabled;
			}
			foreach (Transform child in source.transform.children)
				CloneObject (child.gameObject, map).transform.SetParent (copy.transform, false);
			return copy;
		}

		/// <summary>Engine components copy all their state, scripts their serialized fields.</summary>
		private static void CopyFields (Component from, Component to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType (); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					bool serialized = (f.IsPublic || f.IsDefined (typeof(SerializeField))) && !f.IsDefined (typeof(NonSerializedAttribute)) && !f.IsInitOnly;
					if (!engine && !serialized)
						continue;
					object value = f.GetValue (from);
					// Clones get an empty event in this stub, unlike Unity's Instantiate, which
					// copies the persistent listeners set on the original.
					if (value is Events.UnityEventBase)
						value = Activator.CreateInstance (value.GetType ());
					else if (value is Object o && map.TryGetValue (o, out Object mapped))
						value = mapped;
					else if (value is Object[] array) {
						Array copy = Array.CreateInstance (f.FieldType.GetElementType (), array.Length);
						for (int i = 0; i < array.Length; i++)
							copy.SetValue (array [i] != null && map.TryGetValue (array [i], out Object m) ? m : array [i], i);
						value = copy;
					}
					// Other values are assigned as they are, so a serialized list, an array of
					// non-objects or a plain serializable class ends up shared by the original and
					// the clone, unlike Unity, which copies them; object references inside lists
					// are not remapped either.
					f.SetValue (to, value);
				}
			}
		}
	}
}
