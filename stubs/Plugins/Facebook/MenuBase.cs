// Stand-in for the Facebook SDK example app's menu base (not the SDK): draws a menu each OnGUI and keeps the last response.
using UnityEngine;

namespace Facebook.Unity.Example {
	public abstract class MenuBase : MonoBehaviour {
		public string LastResponse { get; private set; }

		protected abstract void GetGui ();

		private void OnGUI () {
			GetGui ();
		}

		protected bool Button (string label) {
			return GUILayout.Button (label);
		}

		protected void HandleResult (IResult result) {
			if (result == null)
				LastResponse = "Null Response";
			else if (!string.IsNullOrEmpty (result.Error))
				LastResponse = "Error Response:\n" + result.Error;
			else
				LastResponse = result.RawResult;
			Debug.Log (LastResponse);
		}
	}
}
