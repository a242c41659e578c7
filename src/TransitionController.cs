using UnityEngine;
using Z.Tools.ZTween;

/// <summary>
/// Full-screen overlay that fades in to close a screen and out to open one. It starts opaque, so
/// every scene opens with PlayOpenTransition.
/// </summary>
public class TransitionController : MonoBehaviour {

	private GameManager gameManager;

	[SerializeField] private CanvasGroup canvasGroupOverlay;

	private bool isTransitioning = false;

	/// <summary>
	/// True from the call until the fade ends, right before the callback runs.
	/// </summary>
	public bool IsTransitioning {
		get {
			return isTransitioning;
		}
	}

	void Awake(){
		gameManager = GameManager.Instance;

		// reference to this script
		gameManager.transitionController = this;

		canvasGroupOverlay.alpha = 1;
	}

	public void PlayCloseTransition(bool isIgnoreTimeScale, float time, System.Action onFinish){
		PlayTransition (0, 1, isIgnoreTimeScale, time, onFinish);
	}

	public void PlayOpenTransition(bool isIgnoreTimeScale, float time, System.Action onFinish){
		PlayTransition (1, 0, isIgnoreTimeScale, time, onFinish);
	}

	void PlayTransition(float from, float to, bool isIgnoreTimeScale, float time, System.Action onFinish){
		isTransitioning = true;

		ZTweenManager.ValueFromTo (from, to, time, isIgnoreTimeScale)
			.SetOnUpdateFloat (delegate(float value) {
				canvasGroupOverlay.alpha = value;
			})
			.SetOnFinish (delegate() {
				isTransitioning = false;

				if (onFinish != null)
					onFinish ();
			});
	}
}
