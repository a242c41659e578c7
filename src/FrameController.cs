/*
 * Runs the frame-camera scene. Awake registers this controller with GameManager, starts the camera
 * controller and shows the take-photo panel. The Start coroutine rebuilds the frame thumbnail list
 * one entry per frame, waits a second, wires the button listeners, then plays the open transition
 * that finally sets isActionEnabled. Update turns every button toward the device orientation with
 * a short slerp. The frame list opens and closes by tweening the mask height between 0 and 317,
 * and isActionEnabled stays false while a tween runs so other handlers ignore input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Z.Tools.ZTween;

public class FrameController : MonoBehaviour {

	private GameManager gameManager;

	[SerializeField] private GameObject objTakePhotoPanel;
	[SerializeField] private GameObject objSavePhotoPanel;
	[SerializeField] private GameObject objSharePhotoPanel;

	[SerializeField] private Image[] imgScrollFramePanels;
	[SerializeField] private Button btnShootPortrait;
	[SerializeField] private Button btnSwapPortrait;
	[SerializeField] private Button btnFrame;
	[SerializeField] private Button btnShare;
	[SerializeField] private Button btnSave;
	[SerializeField] private Button btnBackFromTakePhoto;
	[SerializeField] private Button btnBackFromSavePhoto;
	[SerializeField] private Button btnShareFb;
	[SerializeField] private Button btnShareTw;
	[SerializeField] private Button btnBackFromSharePhoto;
	[SerializeField] private RectTransform rtransSelfie;
	[SerializeField] private RectTransform rtransFrameList;
	[SerializeField] private RectTransform rtransFrameListHolder;
	[SerializeField] private RectTransform rtransFrameListMask;
	[SerializeField] private FrameListController frameListControllerPrefab;

	/// <summary>
	/// Holds the spawned thumbnail entries; 10 is only the starting capacity.
	/// </summary>
	private List<FrameListController> frameListControllerList = new List<FrameListController>(10);

	// flip icon persistent variables
	[SerializeField] private float rotationSpeed = 5F;

	/// <summary>
	/// Target Z angle for the button icons, chosen from the device orientation in Update.
	/// </summary>
	private float currentTargetRotZ = 0;
	/// <summary>
	/// Start angle of the current slerp toward currentTargetRotZ.
	/// </summary>
	private float prevTargetRotZ;
	private bool isRotatingIcon = false;
	/// <summary>
	/// Slerp progress. It can pass 1 on the last step, which Quaternion.Slerp clamps.
	/// </summary>
	private float alphaRotation = 0;

	// frame list transition persistent variables
	private ZTween tweenFrameListOpen;
	/// <summary>
	/// Both tweens are built on first use and replayed with Restart afterwards.
	/// </summary>
	private ZTween tweenFrameListClose;

	void Awake(){
		gameManager = GameManager.Instance;

		// reference to this script
		gameManager.frameController = this;

		// camera controller script start
		gameManager.cameraController.Start ();
		// Runs in Awake so the take-photo panel is already the only visible panel before Start's
		// delays.
		ShowTakePhotoPanel ();
	}

	IEnumerator Start () {

		// set current scene
		gameManager.currentScene = SceneRegistered.FRAME;

		// enable full objects
		rtransSelfie.gameObject.SetActive (true);
		rtransFrameList.gameObject.SetActive (true);
		rtransFrameListHolder.gameObject.SetActive (true);

		// disable all frame panels
		foreach (var panel in imgScrollFramePanels) {
			// Thumbnail panel images stay hidden until OnBtnFrameClick opens the list.
			panel.enabled = false;
		}

		// clear existing frames
		while (rtransFrameListHolder.childCount > 0) {
			// Destroy takes effect only at the end of the frame, so childCount drops only after
			// the yield. Without the yield the loop would never end.
			Destroy (rtransFrameListHolder.GetChild (0).gameObject,0);
			yield return null;
		}

		yield return StartCoroutine (InitializeFrameList ());

		// Buttons get no listeners until this second has passed, so taps during it do nothing.
		yield return new WaitForSeconds (1F);

		// 0.     attach take photo onclick listener
		btnShootPortrait.onClick.AddListener(gameManager.cameraController.CapturePhoto);

		// 1.     attach swap portrait onclick listener
		btnSwapPortrait.onClick.AddListener(gameManager.cameraController.SwitchCamera);

		// 2.     attach frame onclick listener
		btnFrame.onClick.AddListener(OnBtnFrameClick);

		// 3.        attach share onclick listener
		btnShare.onClick.AddListener(OnBtnShareClick);

		// 4.        attach save onclick listener
		btnSave.onClick.AddListener(gameManager.cameraController.SavePhoto);

		// android uses the hardware back button
		if (Application.platform == RuntimePlatform.Android) {
			// On Android the on-screen back buttons are hidden, and the Escape key caught in
			// GameManager.Update reaches AndroidBackButtonHandler instead.
			btnBackFromTakePhoto.gameObject.SetActive (false);
			btnBackFromSavePhoto.gameObject.SetActive (false);
			btnBackFromSharePhoto.gameObject.SetActive (false);
		} else {
			btnBackFromTakePhoto.onClick.AddListener(AndroidBackButtonHandler);
			btnBackFromSavePhoto.onClick.AddListener(AndroidBackButtonHandler);
			btnBackFromSharePhoto.onClick.AddListener(AndroidBackButtonHandler);
		}

		btnBackFromTakePhoto.onClick.AddListener(AndroidBackButtonHandler);

		btnShareFb.onClick.AddListener(ShareController.OnBtnShareFbClick);
		btnShareTw.onClick.AddListener(ShareController.OnBtnShareTwClick);

		// scene transition
		gameManager.transitionController.PlayOpenTransition(true, 0.5F, delegate(){
			// Every handler guarded by isActionEnabled ignores input until the open transition has
			// finished.
			gameManager.isActionEnabled = true;
		});
	}

	void Update(){
		// flip icon
		float nextTargetRotZ = 0;

		// Any other orientation, including Portrait, FaceUp, FaceDown and Unknown, falls to the
		// default and targets 0.
		switch (Input.deviceOrientation) {
		case DeviceOrientation.LandscapeLeft:
			nextTargetRotZ = -90;
			break;
		case DeviceOrientation.LandscapeRight:
			nextTargetRotZ = 90;
			break;
		case DeviceOrientation.PortraitUpsideDown:
			nextTargetRotZ = 180;
			break;
		default:
			break;
		}

		if (currentTargetRotZ != nextTargetRotZ) {
			// On a new target, the start angle becomes the angle currently shown, so the turn
			// continues from there. Example: prev 0, current -90, alpha 0.5 gives a new start of
			// -45, reported as 315.
			prevTargetRotZ = Quaternion.Slerp(
				Quaternion.Euler(0f, 0f, prevTargetRotZ),
				Quaternion.Euler(0f, 0f, currentTargetRotZ),
				alphaRotation
			).eulerAngles.z;

			currentTargetRotZ = nextTargetRotZ;

			alphaRotation = 0;
			isRotatingIcon = true;
		}

		if (isRotatingIcon) {
			// With rotationSpeed 5 a full turn takes 0.2 seconds.
			alphaRotation += Time.deltaTime * rotationSpeed;

			Quaternion targetRotation = Quaternion.Slerp(
				Quaternion.Euler(0f, 0f, prevTargetRotZ),
				Quaternion.Euler(0f, 0f,	currentTargetRotZ),
				alphaRotation
			);

			btnShootPortrait.transform.localRotation = targetRotation;
			btnSwapPortrait.transform.localRotation = targetRotation;
			btnFrame.transform.localRotation = targetRotation;
			btnShare.transform.localRotation = targetRotation;
			btnSave.transform.localRotation = targetRotation;
			btnBackFromTakePhoto.transform.localRotation = targetRotation;
			btnBackFromSavePhoto.transform.localRotation = targetRotation;
			btnShareFb.transform.localRotation = targetRotation;
			btnShareTw.transform.localRotation = targetRotation;
			btnBackFromSharePhoto.transform.localRotation = targetRotation;

			if (alphaRotation >= 1f) {
				isRotatingIcon = false;
			}
		}
	}

	/// <summary>
	/// Creates one entry per thumbnail and passes its index, so an empty thumbnail array leaves the
	/// list empty. The yield spreads the instantiations over frames.
	/// </summary>
	IEnumerator InitializeFrameList(){
		// populate frame list
		int max = gameManager.UsedFrameData.FrameThumbnails.Length;

		for (int i = 0; i < max; i++) {
			Vector3 locPos = new Vector3 (0, 100 + (10 * i), 0);
			var frameListController = Instantiate (frameListControllerPrefab, locPos, Quaternion.identity, rtransFrameListHolder);
			frameListController.Initialize (i);

			frameListControllerList.Add (frameListController);

			yield return null;
		}
	}

	public void ShowTakePhotoPanel(){
		objTakePhotoPanel.SetActive (true);
		objSavePhotoPanel.SetActive (false);
		objSharePhotoPanel.SetActive (false);
	}

	public void ShowSavePhotoPanel(){
		objTakePhotoPanel.SetActive (false);
		objSavePhotoPanel.SetActive (true);
		objSharePhotoPanel.SetActive (false);
	}

	/// <summary>
	/// Toggles only the save and share panels and leaves the take-photo panel as it is.
	/// </summary>
	public void ShowSharePhotoPanel(){
		objSavePhotoPanel.SetActive (false);
		objSharePhotoPanel.SetActive (true);
	}
		

	/// <summary>
	/// Ignored during a transition, while actions are disabled, before the camera is ready or while
	/// capturing. The save panel goes back to the capture view and the share panel goes back to
	/// save. Anywhere else it stops the camera and leaves for the menu.
	/// </summary>
	public void AndroidBackButtonHandler(){
		if(gameManager.transitionController.IsTransitioning ||
			!gameManager.isActionEnabled || !gameManager.isCamReady || gameManager.isCapturing)
			return;

		if (objSavePhotoPanel.activeInHierarchy) {
			gameManager.cameraController.ShowCapture ();
		}else if(objSharePhotoPanel.activeInHierarchy){
			ShowSavePhotoPanel ();
		} else {
			// Cleared before the close transition starts so no input is handled while the scene
			// unloads.
			gameManager.isActionEnabled = false;

			gameManager.cameraController.StopCamera ();
			gameManager.cameraController.StopAllCoroutines ();

			gameManager.LoadScene (SceneRegistered.MENU);
		}
	}

	/// <summary>
	/// Shrinks the mask from 317 to 0 in 0.35 s, ignoring time scale so it still plays when
	/// Time.timeScale is 0. On finish it hides the holder and panels and re-enables actions.
	/// </summary>
	public void HideFrameList(){
		// play close animation
		if (tweenFrameListClose == null) {
			tweenFrameListClose = ZTweenManager.ValueFromTo(317F,0, 0.35F, true)
				.SetAutoDispose (gameObject)
				.SetEaseType (ZTweenEaseType.EASE_OUT_CIRC)
				.SetIgnoreTimeScale (true)
				.SetLoopCount(1)
				.SetPingPong(false)
				.SetOnUpdateFloat (delegate(float value) {
					// Only the mask height is tweened; its width is kept.
					rtransFrameListMask.sizeDelta = new Vector2 (rtransFrameListMask.sizeDelta.x, value);
				})
				.SetOnFinish (delegate() {
					rtransFrameListHolder.gameObject.SetActive (false);
					foreach (var panel in imgScrollFramePanels)
						panel.enabled = false;
					gameManager.isActionEnabled = true;
				});
		} else {
			tweenFrameListClose.Restart(false);
		}
	}

	/// <summary>
	/// Same guard as the back handler. From the save panel it returns to the capture view;
	/// otherwise it closes the frame list if it is open.
	/// </summary>
	public void OnBackFromSelfie(){
		if(gameManager.transitionController.IsTransitioning ||
			!gameManager.isActionEnabled || !gameManager.isCamReady || gameManager.isCapturing)
			return;

		if (objSavePhotoPanel.activeInHierarchy) {
			gameManager.cameraController.ShowCapture ();
		} else if (rtransFrameListHolder.gameObject.activeInHierarchy) {
			gameManager.isActionEnabled = false;
			HideFrameList ();
		}
	}

	/// <summary>
	/// Toggles the list. Closing goes through OnBackFromSelfie, which also requires the camera to
	/// be ready and not capturing.
	/// </summary>
	void OnBtnFrameClick(){
		if(gameManager.transitionController.IsTransitioning || !gameManager.isActionEnabled)
			return;

		if (rtransFrameListHolder.gameObject.activeInHierarchy) {
			OnBackFromSelfie ();
		} else {
			gameManager.isActionEnabled = false;
			// The holder and panels must be visible before the open tween starts growing the mask
			// from 0.
			rtransFrameListHolder.gameObject.SetActive (true);
			foreach (var panel in imgScrollFramePanels)
				panel.enabled = true;

			// play open animation
			if (tweenFrameListOpen == null) {
				tweenFrameListOpen = ZTweenManager.ValueFromTo(0F,317, 0.35F, true)
					.SetAutoDispose (gameObject)
					.SetEaseType (ZTweenEaseType.EASE_OUT_CIRC)
					.SetIgnoreTimeScale (true)
					.SetLoopCount(1)
					.SetPingPong(false)
					.SetOnUpdateFloat (delegate(float value) {
						rtransFrameListMask.sizeDelta = new Vector2 (rtransFrameListMask.sizeDelta.x, value);
					})
					.SetOnFinish (delegate() {
						gameManager.isActionEnabled = true;
					});
			} else {
				tweenFrameListOpen.Restart(false);
			}
		}
	}

	void OnBtnShareClick(){
		ShowSharePhotoPanel ();
	}
}
