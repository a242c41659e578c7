// Stand-in for Stan's Assets' singleton pattern (not Stan's Assets): one kept component of type T, made on first use.
using UnityEngine;

namespace SA.Common.Pattern {
	public static class Singleton<T> where T : MonoBehaviour {
		private static T _instance;

		/// <summary>A destroyed instance counts as missing, so a new one is made.</summary>
		public static T Instance {
			get {
				if (_instance == null) {
					_instance = new GameObject (typeof(T).Name).AddComponent<T> ();
					Object.DontDestroyOnLoad (_instance);
				}
				return _instance;
			}
		}
	}
}
