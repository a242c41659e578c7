using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// AR photo scene: the selected content's companion, moved by InputController, photographed,
/// saved and shared.
/// </summary>
public class PhotoController : MonoBehaviour {

	private GameManager gameManager;

	public Transform transCompanionHolder;

	[SerializeField] private GameObject objTakePhotoPanel;
	[SerializeField] private GameObject objSavePhotoPanel;
	[SerializeField] private GameObject objSharePhotoPanel;

	[SerializeField] private Button btnShoot;
	[SerializeField] private Button btnSave;
	[SerializeField] private Button btnShare;
	[SerializeField] private Button btnShareFb;
	[SerializeField] private Button btnShareTw;
	[SerializeField] private Button btnShareInsta;

	void Awake(){
		gameManager = GameManager.Instance;

		// reference to this script
		gameManager.photoController = this;
	}

	IEnumerator Start () {

		// set current scene
		gameManager.currentScene = SceneRegistered.PHOTO;

		// companion of the selected content
		Instantiate (gameManager.selectedPhotoContent.CompanionPrefab, transCompanionHolder);

		ShowTakePhotoPanel ();

		yield return null;

		btnShoot.onClick.AddListener(gameManager.cameraController.CapturePhoto);
		btnSave.onClick.AddListener(gameManager.cameraController.SavePhoto);
		btnShare.onClick.AddListener(ShowSharePhotoPanel);
		btnShareFb.onClick.AddListener(ShareController.OnBtnShareFbClick);
		btnShareTw.onClick.AddListener(ShareController.OnBtnShareTwClick);
		btnShareInsta.onClick.AddListener(ShareController.OnBtnShareInstaClick);

		// scene transition
		gameManager.transitionController.PlayOpenTransition(true, 0.5F, delegate(){
			gameManager.isActionEnabled = true;
		});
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

	public void ShowSharePhotoPanel(){
		objSavePhotoPanel.SetActive (false);
		objSharePhotoPanel.SetActive (true);
	}

	/// <summary>
	/// Goes back one panel at a time: save returns to capture, share to save, and take-photo leaves
	/// for the menu.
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
			gameManager.isActionEnabled = false;

			gameManager.cameraController.StopCamera ();

			gameManager.LoadScene (SceneRegistered.MENU);
		}
	}
}
