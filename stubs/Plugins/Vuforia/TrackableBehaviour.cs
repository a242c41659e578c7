// Stand-in for the Vuforia plug-in (not Vuforia): a tracked target whose status the camera would set.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia {
	public interface ITrackableEventHandler {
		void OnTrackableStateChanged (TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public class TrackableBehaviour : MonoBehaviour {
		public enum Status {
			NO_POSE,
			LIMITED,
			DETECTED,
			TRACKED,
			EXTENDED_TRACKED
		}

		private readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler> ();

		public Status CurrentStatus { get; private set; } = Status.NO_POSE;

		public void RegisterTrackableEventHandler (ITrackableEventHandler handler) {
			if (handler != null && !handlers.Contains (handler))
				handlers.Add (handler);
		}

		public bool UnregisterTrackableEventHandler (ITrackableEventHandler handler) {
			return handlers.Remove (handler);
		}

		/// <summary>Stand-in only: the camera sees or loses the target; every registered handler is told.</summary>
		public void SetStatus (Status newStatus) {
			Status previous = CurrentStatus;
			CurrentStatus = newStatus;
			foreach (ITrackableEventHandler handler in handlers.ToArray ())
				handler.OnTrackableStateChanged (previous, newStatus);
		}
	}
}
