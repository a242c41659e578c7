// Stand-in for Stan's Assets' Instagram share (not Stan's Assets): the share sheet is not rebuilt, so shares are only logged.
using UnityEngine;

public class SPInstagram : MonoBehaviour {
	public void Share (Texture2D image, string message) {
		Debug.Log (SPShareUtility.Describe ("Instagram", message, image));
	}
}
