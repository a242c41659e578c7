// Stand-in for the TouchScript plug-in (not TouchScript): a gesture reporting a move and a pinch.
using System;
using UnityEngine;

namespace TouchScript.Gestures {
	public class ScreenTransformGesture : MonoBehaviour {
		public event EventHandler<EventArgs> Transformed;

		public Vector3 DeltaPosition { get; private set; }

		/// <summary>The pinch ratio of the last transform; 1 means no scale change.</summary>
		public float DeltaScale { get; private set; } = 1F;

		/// <summary>Stand-in only: the fingers moved by deltaPosition and pinched by deltaScale.</summary>
		public void PerformTransform (Vector3 deltaPosition, float deltaScale) {
			DeltaPosition = deltaPosition;
			DeltaScale = deltaScale;
			Transformed?.Invoke (this, EventArgs.Empty);
		}
	}
}
