/*
 * One thumbnail button in the frame list. FrameController calls Initialize right after
 * instantiating it, and Initialize sets the sprite and fetches GameManager if Awake has not run
 * yet. A click clears every frame overlay, stores this index as the selected frame, and activates
 * the overlay matching the index.
 */
using UnityEngine;
using UnityEngine.UI;
using Z.Tools.ZTween;
using TouchScript.Gestures;

public class FrameListController : MonoBehaviour {

	private GameManager gameManager;

	[SerializeField] private Image imgBtnFrame;
	[SerializeField] private Button btnFrame;

	[SerializeField, ReadOnlyAttribute] private int idxFrame;

	void Awake(){
		gameManager = GameManager.Instance;
	}

	void Start(){
		btnFrame.onClick.AddListener (OnBtnPhotoClick);
	}

	public void Initialize(int frameIndex){
		idxFrame = frameIndex;

		if (gameManager == null) {
			gameManager = GameManager.Instance;
		}

		imgBtnFrame.sprite = gameManager.UsedFrameData.FrameThumbnails [frameIndex];
	}

	void OnBtnPhotoClick(){
		if(gameManager.transitionController.IsTransitioning && !gameManager.isActionEnabled)
			return;

		gameManager.cameraController.DisableAllFrames ();
		gameManager.selectedFrameIndex = idxFrame;

		// Index 0 activates no overlay. Overlays are offset by one, so index 3 activates
		// framesObj[2].
		if (idxFrame > 0) {
			gameManager.cameraController.framesObj [idxFrame - 1].SetActive (true);
		}
	}
}
