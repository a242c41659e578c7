/*
 * Fades a CanvasGroup from opaque to transparent over about one second after each flash() call,
 * then stops until flash() is called again.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashEffect : MonoBehaviour {
	/// <summary>
	/// Assigned in Start, so flash() must not run before this component has started.
	/// </summary>
	CanvasGroup canvasGroup;
	bool isFlashing = false;

	void Start(){
		canvasGroup = GetComponent<CanvasGroup> ();
	}

	void Update(){
		if(isFlashing){
			canvasGroup.alpha -= Time.deltaTime;

			if (canvasGroup.alpha <= 0) {
				canvasGroup.alpha = 0;
				isFlashing = false;
			}
		}
	}

	public void flash(){
		isFlashing = true;
		canvasGroup.alpha = 1;
	}
}
