// The player's typed commands, one a line: what a person's taps, keys and the device would do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public static class Commands {

	/// <summary>
	/// Seconds that the last command asks the frames to run before the next one.
	/// </summary>
	public static float WaitSeconds { get; private set; }

	/// <summary>
	/// Runs one command; returns what it prints, or null.
	/// </summary>
	public static string Run (string line) {
		WaitSeconds = 0F;
		string[] words = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return null;
		string arg = words.Length > 1 ? words [1] : string.Empty;
		switch (words [0]) {
		case "click":
			// a label may have spaces; a last word that is a number is N
			int index = 0;
			int nameWords = words.Length > 2 && int.TryParse (words [words.Length - 1], out index) ? words.Length - 2 : words.Length - 1;
			return Click (string.Join (" ", words.Skip (1).Take (nameWords)), index);
		case "type":
			InputField input = Active<InputField> (arg).FirstOrDefault ();
			if (input == null)
				return "no input field " + arg;
			input.text = string.Join (" ", words.Skip (2));
			return null;
		case "key":
			if (arg != "escape")
				return "unknown key " + arg;
			EngineDriver.PressKey (KeyCode.Escape);
			return null;
		case "marker":
			TrackableBehaviour target = Active<TrackableBehaviour> (arg).FirstOrDefault ();
			if (target == null)
				return "no marker " + arg;
			target.SetStatus (words [2] == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NO_POSE);
			return null;
		case "gesture":
			ScreenTransformGesture gesture = Active<ScreenTransformGesture> (arg).FirstOrDefault ();
			if (gesture == null)
				return "no gesture " + arg;
			gesture.PerformTransform (new Vector3 (Number (words [2]), Number (words [3]), 0F), Number (words [4]));
			return null;
		case "orient":
			EngineDriver.SetOrientation ((DeviceOrientation)Enum.Parse (typeof(DeviceOrientation), arg));
			return null;
		case "pause":
			// the game leaves / comes back to the foreground
			EngineDriver.SendFocus (arg != "on");
			EngineDriver.SendPause (arg == "on");
			return null;
		case "wait":
			WaitSeconds = Number (arg);
			return null;
		case "screen":
			return Screen ();
		case "quit":
			Application.Quit ();
			return null;
		}
		return "unknown command " + words [0];
	}

	static float Number (string text) {
		return float.Parse (text, CultureInfo.InvariantCulture);
	}

	static IEnumerable<T> Active<T> (string name) where T : Component {
		return EngineDriver.Objects.Where (o => o.activeInHierarchy && (name == null || o.name == name))
			.Select (o => o.GetComponent<T> ()).Where (c => c != null);
	}

	static bool Shows (Transform t, string text) {
		Text label = t.GetComponent<Text> ();
		if (label != null && label.isActiveAndEnabled && label.text == text)
			return true;
		for (int i = 0; i < t.childCount; i++) {
			if (Shows (t.GetChild (i), text))
				return true;
		}
		return false;
	}

	/// <summary>
	/// The N-th active button named NAME or showing the text NAME, else the IMGUI button NAME.
	/// </summary>
	static string Click (string name, int index) {
		Button button = Active<Button> (null).Where (b => b.isActiveAndEnabled && (b.name == name || Shows (b.transform, name))).Skip (index).FirstOrDefault ();
		if (button != null) {
			if (!button.interactable)
				return name + " is disabled";
			button.onClick.Invoke ();
			return null;
		}
		if (EngineDriver.GUIButtons.Contains (name)) {
			EngineDriver.ClickGUI (name);
			return null;
		}
		return "no button " + name;
	}

	/// <summary>
	/// Rounded to two places; an angle of 360 is 0.
	/// </summary>
	static string Num (float value, bool angle) {
		double rounded = Math.Round (value, 2);
		if (angle)
			rounded %= 360;
		return (rounded + 0D).ToString ("0.##", CultureInfo.InvariantCulture);
	}

	static string Vec (Vector3 v, bool angles = false) {
		return "(" + Num (v.x, angles) + ", " + Num (v.y, angles) + ", " + Num (v.z, angles) + ")";
	}

	/// <summary>
	/// The scene index, then each active Button, Text, InputField, Image, RawImage, Renderer and
	/// IMGUI button, and each active 3D object moved, turned or scaled.
	/// </summary>
	public static string Screen () {
		StringBuilder text = new StringBuilder ("scene " + EngineDriver.SceneIndex);
		foreach (GameObject o in EngineDriver.Objects.Where (o => o.activeInHierarchy)) {
			string turn = Num (o.transform.localEulerAngles.z, true);
			string turned = turn == "0" ? string.Empty : " turned " + turn;
			Button button = o.GetComponent<Button> ();
			if (button != null && button.enabled)
				text.Append ("\nButton " + o.name + (button.interactable ? string.Empty : " (disabled)") + turned);
			Text label = o.GetComponent<Text> ();
			if (label != null && label.enabled)
				text.Append ("\nText " + o.name + " \"" + label.text + "\"" + turned);
			InputField input = o.GetComponent<InputField> ();
			if (input != null && input.enabled)
				text.Append ("\nInputField " + o.name + " \"" + input.text + "\"" + turned);
			Image image = o.GetComponent<Image> ();
			if (image != null && image.enabled)
				text.Append ("\nImage " + o.name + " " + (image.sprite == null ? "no sprite" : "sprite " + image.sprite.name) + " " + image.color + turned);
			RawImage raw = o.GetComponent<RawImage> ();
			if (raw != null && raw.enabled) {
				WebCamTexture camera = raw.texture as WebCamTexture;
				text.Append ("\nRawImage " + o.name + " " + (raw.texture == null ? "no texture" : "texture " + raw.texture.width + "x" + raw.texture.height)
					+ (camera == null ? string.Empty : " " + camera.deviceName + (camera.isPlaying ? " playing" : " not playing")) + turned);
			}
			Renderer renderer = o.GetComponent<Renderer> ();
			if (renderer != null) {
				MaterialPropertyBlock block = new MaterialPropertyBlock ();
				renderer.GetPropertyBlock (block);
				text.Append ("\nRenderer " + o.name + " " + block.GetColor ("_Color"));
			}
			if (!(o.transform is RectTransform)) {
				string position = Vec (o.transform.localPosition), rotation = Vec (o.transform.localEulerAngles, true), scale = Vec (o.transform.localScale);
				if (position != "(0, 0, 0)" || rotation != "(0, 0, 0)" || scale != "(1, 1, 1)")
					text.Append ("\nTransform " + o.name + " position " + position + " rotation " + rotation + " scale " + scale);
			}
		}
		foreach (string label in EngineDriver.GUIButtons)
			text.Append ("\nGUI \"" + label + "\"");
		return text.ToString ();
	}
}
