// Stand-in for Stan's Assets' share utility (not Stan's Assets): the share sheets are not rebuilt, so shares are only logged.
using UnityEngine;

public static class SPShareUtility {
	public static void FacebookShare (string caption, Texture2D image) {
		Debug.Log (Describe ("Facebook", caption, image));
	}

	public static void TwitterShare (string caption, Texture2D image) {
		Debug.Log (Describe ("Twitter", caption, image));
	}

	internal static string Describe (string network, string caption, Texture2D image) {
		string picture = image == null ? "no image" : "a " + image.width + "x" + image.height + " image";
		return "Share to " + network + ": \"" + caption + "\" with " + picture;
	}
}
