// Stand-in for the GameAnalytics SDK (not GameAnalytics): the analytics service is not rebuilt, so events are only logged.
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK {
	public static class GameAnalytics {
		public static void NewDesignEvent (string eventName, float eventValue) {
			Debug.Log ("GameAnalytics design event " + eventName + " (" + eventValue.ToString (CultureInfo.InvariantCulture) + ")");
		}
	}
}
