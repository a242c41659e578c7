// Stand-in for the Unity engine (not Unity): Time, Input, Screen, Application, Debug, PlayerPrefs,
// GUILayout, SceneManager, the attributes and enums, and the plain state-only components.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1F;

		internal static void Reset () {
			deltaTime = unscaledDeltaTime = time = 0F;
			timeScale = 1F;
		}
	}

	public enum KeyCode {
		None,
		Escape
	}

	public enum DeviceOrientation {
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		FaceUp,
		FaceDown
	}

	public enum RuntimePlatform {
		Android,
		IPhonePlayer
	}

	public enum LogType {
		Error,
		Log
	}

	public sealed class Gyroscope {
		public bool enabled { get; set; }
	}

	public static class Input {
		public static Gyroscope gyro { get; private set; } = new Gyroscope ();
		public static DeviceOrientation deviceOrientation { get; internal set; } = DeviceOrientation.Portrait;
		public static bool multiTouchEnabled { get; set; }
		public static bool backButtonLeavesApp { get; set; }

		public static bool GetKeyDown (KeyCode key) {
			// Only keys fed by EngineDriver.PressKey during the current step count here, unlike
			// Unity, which reads the device's input.
			return EngineDriver.keysDown.Contains (key);
		}

		internal static void Reset () {
			gyro = new Gyroscope ();
			deviceOrientation = DeviceOrientation.Portrait;
			multiTouchEnabled = backButtonLeavesApp = false;
		}
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 1080 by 1920 in this stub, unlike Unity, where width and height report the real
		/// screen or window size.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class Application {
		public delegate void LogCallback (string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		/// <summary>From the PLATFORM environment variable (Android, the default, or IPhonePlayer).</summary>
		public static RuntimePlatform platform {
			get {
				string name = Environment.GetEnvironmentVariable ("PLATFORM");
				return string.IsNullOrEmpty (name) ? RuntimePlatform.Android : Enum.Parse<RuntimePlatform> (name);
			}
		}
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>From the PERSISTENT_DATA_PATH environment variable, else persistent/ here.</summary>
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable ("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty (path))
					path = Path.Combine (Directory.GetCurrentDirectory (), "persistent");
				Directory.CreateDirectory (path);
				return path;
			}
		}

		public static void OpenURL (string url) {
			// Only logs the address in this stub, unlike Unity, which opens it in the browser or
			// the app that handles it.
			Debug.Log ("OpenURL " + url);
		}

		/// <summary>OnApplicationQuit to every behaviour, PlayerPrefs written; the player's loop stops.</summary>
		public static void Quit () {
			EngineDriver.QuitAll ();
			PlayerPrefs.Save ();
		}

		internal static void Raise (string message, LogType type) {
			logMessageReceived?.Invoke (message, string.Empty, type);
		}

		internal static void Reset () {
			logMessageReceived = null;
			targetFrameRate = -1;
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
			Application.Raise (message + string.Empty, LogType.Log);
		}

		public static void LogError (object message) {
			Console.WriteLine ("Error: " + message);
			Application.Raise (message + string.Empty, LogType.Error);
		}
	}

	/// <summary>Int values kept in playerprefs.json in persistentDataPath, written on Save.</summary>
	public static class PlayerPrefs {
		private static Dictionary<string, int> values;

		private static string FilePath {
			get { return Path.Combine (Application.persistentDataPath, "playerprefs.json"); }
		}

		private static Dictionary<string, int> Values {
			get {
				if (values == null) {
					values = File.Exists (FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, int>> (File.ReadAllText (FilePath))
						: new Dictionary<string, int> ();
				}
				return values;
			}
		}

		public static int GetInt (string key, int defaultValue = 0) {
			return Values.TryGetValue (key, out int value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value) {
			Values [key] = value;
		}

		public static void Save () {
			File.WriteAllText (FilePath, JsonSerializer.Serialize (Values));
		}

		internal static void Reset () {
			values = null;
		}
	}

	public static class GUILayout {
		/// <summary>True in the OnGUI pass after the player clicked that label.</summary>
		public static bool Button (string text) {
			EngineDriver.drawnLabels.Add (text);
			if (EngineDriver.clickedLabel != text)
				return false;
			EngineDriver.clickedLabel = null;
			return true;
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	public abstract class PropertyAttribute : Attribute {
	}

	public sealed class HeaderAttribute : PropertyAttribute {
		public HeaderAttribute (string header) {
		}
	}

	public sealed class RangeAttribute : PropertyAttribute {
		/// <summary>
		/// The limits are dropped in this stub, unlike Unity, which keeps them in the attribute's
		/// min and max fields.
		/// </summary>
		public RangeAttribute (float min, float max) {
		}
	}

	public sealed class CreateAssetMenuAttribute : Attribute {
		public string fileName { get; set; }
		public string menuName { get; set; }
		public int order { get; set; }
	}

	public class Sprite : Object {
	}

	public class Renderer : Component {
		private Dictionary<string, Color> colors = new Dictionary<string, Color> ();

		/// <summary>The block's values are copied, so one block can serve many renderers.</summary>
		public void SetPropertyBlock (MaterialPropertyBlock properties) {
			colors = new Dictionary<string, Color> (properties.colors);
		}

		public void GetPropertyBlock (MaterialPropertyBlock dest) {
			dest.colors = new Dictionary<string, Color> (colors);
		}
	}

	public class SpriteRenderer : Renderer {
		public Color color { get; set; } = new Color (1F, 1F, 1F);
	}

	public sealed class MaterialPropertyBlock {
		internal Dictionary<string, Color> colors = new Dictionary<string, Color> ();

		public void SetColor (string name, Color value) {
			colors [name] = value;
		}

		public Color GetColor (string name) {
			return colors.TryGetValue (name, out Color value) ? value : new Color (0F, 0F, 0F, 0F);
		}
	}

	public class AudioSource : Behaviour {
		public float volume { get; set; } = 1F;

		public void Play () {
			// Only logs in this stub, unlike Unity, which plays the source's clip.
			Debug.Log ("AudioSource " + name + " plays");
		}
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Play and Stop only set isPlaying in this stub and ignore withChildren, unlike Unity,
		/// which emits particles and also plays or stops child systems.
		/// </summary>
		public void Play (bool withChildren = true) {
			isPlaying = true;
		}

		public void Stop (bool withChildren = true) {
			isPlaying = false;
		}
	}

	public class CanvasGroup : Behaviour {
		public float alpha { get; set; } = 1F;
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>Takes effect at the start of the next frame.</summary>
		public static void LoadScene (int sceneBuildIndex) {
			EngineDriver.RequestScene (sceneBuildIndex);
		}
	}
}

namespace UnityEngine.Video {
	public class VideoPlayer : Behaviour {
		/// <summary>
		/// Settable in this stub, unlike Unity, where isPlaying is read-only and follows playback.
		/// </summary>
		public bool isPlaying { get; set; }
	}
}
