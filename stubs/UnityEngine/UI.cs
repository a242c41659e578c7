// Stand-in for the Unity engine's UI and events (not Unity): state only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction ();

	public delegate void UnityAction<T0> (T0 arg0);

	public abstract class UnityEventBase {
	}

	public class UnityEvent : UnityEventBase {
		private readonly List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call) {
			listeners.Add (call);
		}

		public void Invoke () {
			foreach (UnityAction call in listeners.ToArray ())
				call ();
		}
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour {
		public virtual Color color { get; set; } = new Color (1F, 1F, 1F);
	}

	public class Image : Graphic {
		public Sprite sprite { get; set; }
	}

	public class RawImage : Graphic {
		public Texture texture { get; set; }
	}

	public class Text : Graphic {
		public string text { get; set; } = string.Empty;
	}

	public class Selectable : MonoBehaviour {
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent {
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent ();
	}

	public class InputField : Selectable {
		public string text { get; set; } = string.Empty;
	}
}
