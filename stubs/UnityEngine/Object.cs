// Stand-in for the Unity engine (not Unity): Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and ScriptableObject, with Unity's destroyed-equals-null, cloning and activation rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool isDestroyed;
		private string _name = string.Empty;

		public virtual string name {
			get { return _name; }
			set { _name = value; }
		}

		public static bool operator == (Object a, Object b) {
			bool aNull = (object)a == null || a.isDestroyed;
			bool bNull = (object)b == null || b.isDestroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool (Object o) {
			return o != null;
		}

		public static T Instantiate<T> (T original) where T : Object {
			return (T)EngineDriver.Clone (original, null, null, null);
		}

		public static T Instantiate<T> (T original, Transform parent) where T : Object {
			return (T)EngineDriver.Clone (original, parent, null, null);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
			return (T)EngineDriver.Clone (original, parent, position, rotation);
		}

		public static void Destroy (Object obj, float t = 0F) {
			if (obj != null)
				EngineDriver.ScheduleDestroy (obj, t);
		}

		public static void DestroyImmediate (Object obj) {
			if (obj != null)
				EngineDriver.DestroyNow (obj);
		}

		public static void DontDestroyOnLoad (Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.keptOnLoad = true;
		}

		public static Object FindObjectOfType (Type type) {
			return EngineDriver.FindActive (type).FirstOrDefault ();
		}

		public static T FindObjectOfType<T> () where T : Object {
			return (T)FindObjectOfType (typeof(T));
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			return EngineDriver.FindActive (typeof(T)).Cast<T> ().ToArray ();
		}
	}

	public class ScriptableObject : Object {
		public static T CreateInstance<T> () where T : ScriptableObject {
			return (T)Activator.CreateInstance (typeof(T), true);
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal bool keptOnLoad;
		private bool _activeSelf = true;

		public Transform transform { get; internal set; }

		public GameObject (string name) {
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			EngineDriver.Register (this);
		}

		public bool activeSelf {
			get { return _activeSelf; }
		}

		public bool activeInHierarchy {
			get {
				if (isDestroyed || !_activeSelf)
					return false;
				Transform parent = transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive (bool value) {
			if (_activeSelf == value)
				return;
			_activeSelf = value;
			EngineDriver.RefreshHierarchy (this);
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof(T));
		}

		public Component AddComponent (Type type) {
			Component component = EngineDriver.Attach (this, type);
			if (component is MonoBehaviour behaviour)
				EngineDriver.Refresh (behaviour);
			return component;
		}

		public T GetComponent<T> () {
			foreach (Component c in components) {
				if (c is T found && !c.isDestroyed)
					return found;
			}
			return default(T);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		private bool _enabled = true;

		public bool enabled {
			get { return _enabled; }
			set {
				_enabled = value;
				if (this is MonoBehaviour behaviour)
					EngineDriver.Refresh (behaviour);
			}
		}

		public bool isActiveAndEnabled {
			get { return _enabled && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;
		internal bool enableSent;

		public Coroutine StartCoroutine (IEnumerator routine) {
			return EngineDriver.StartCoroutine (this, routine);
		}

		public void StopCoroutine (IEnumerator routine) {
			EngineDriver.StopCoroutines (c => c.owner == this && c.routine == routine && routine != null);
		}

		public void StopAllCoroutines () {
			EngineDriver.StopCoroutines (c => c.owner == this);
		}
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform> ();
		private Transform _parent;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent {
			get { return _parent; }
			set { SetParent (value); }
		}

		public Transform root {
			get { return _parent == null ? this : _parent.root; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index) {
			return children [index];
		}

		/// <summary>
		/// With worldPositionStays this stub keeps only position and rotation and leaves localScale
		/// as it was, unlike Unity, which also adjusts localScale to keep the world scale.
		/// </summary>
		public void SetParent (Transform newParent, bool worldPositionStays = true) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			_parent?.children.Remove (this);
			_parent = newParent;
			newParent?.children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
			EngineDriver.RefreshHierarchy (gameObject);
		}

		internal Vector3 lossyScale {
			get { return _parent == null ? localScale : Vector3.Scale (_parent.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.TransformPoint (localPosition); }
			set {
				if (_parent == null) {
					localPosition = value;
				} else {
					Vector3 local = Quaternion.Inverse (_parent.rotation) * (value - _parent.position);
					Vector3 scale = _parent.lossyScale;
					localPosition = new Vector3 (local.x / scale.x, local.y / scale.y, local.z / scale.z);
				}
			}
		}

		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}

		public Vector3 TransformPoint (Vector3 point) {
			return rotation * Vector3.Scale (lossyScale, point) + position;
		}

		public void LookAt (Vector3 worldPosition, Vector3 worldUp) {
			Vector3 forward = worldPosition - position;
			if (forward.magnitude > 0F)
				rotation = Quaternion.LookRotation (forward, worldUp);
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta { get; set; }

		/// <summary>
		/// anchoredPosition is plain localPosition in this stub, unlike Unity, where it is measured
		/// from the anchors' reference point and matches localPosition only when that point is the
		/// parent's pivot.
		/// </summary>
		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = new Vector3 (value.x, value.y, localPosition.z); }
		}

		public Vector3 anchoredPosition3D {
			get { return localPosition; }
			set { localPosition = value; }
		}
	}
}
