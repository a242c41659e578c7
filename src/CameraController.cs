using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Device camera of the frame and photo scenes: preview, capture, save. The save and take-photo
/// panels it shows are the current scene's.
/// </summary>
public class CameraController : MonoBehaviour {

	private GameManager gameManager;

	[SerializeField] private RawImage imgPreview;
	[SerializeField] private FlashEffect flashEffect;

	// frame overlays; FrameListController turns one on
	public GameObject[] framesObj;

	private WebCamTexture webCamTexture;
	private int idxDevice = -1;

	public Texture2D Photo { get; private set; }

	void Awake(){
		gameManager = GameManager.Instance;

		// reference to this script
		gameManager.cameraController = this;
	}

	/// <summary>
	/// Public, since FrameController.Awake starts the camera before the engine calls Start; the
	/// second call finds it playing and does nothing.
	/// </summary>
	public void Start(){
		if (webCamTexture != null && webCamTexture.isPlaying)
			return;

		// front camera
		WebCamDevice[] devices = WebCamTexture.devices;
		for (int i = 0; i < devices.Length; i++) {
			if (devices [i].isFrontFacing)
				idxDevice = i;
		}

		PlayCamera ();
	}

	public void StopCamera(){
		if (webCamTexture != null)
			webCamTexture.Stop ();

		gameManager.isCamReady = false;
	}

	public void SwitchCamera(){
		idxDevice = (idxDevice + 1) % WebCamTexture.devices.Length;
		PlayCamera ();
	}

	void PlayCamera(){
		if (webCamTexture != null)
			webCamTexture.Stop ();

		webCamTexture = new WebCamTexture (WebCamTexture.devices [idxDevice].name);
		imgPreview.texture = webCamTexture;
		webCamTexture.Play ();

		gameManager.isCamReady = true;
	}

	public void CapturePhoto(){
		if(gameManager.transitionController.IsTransitioning ||
			!gameManager.isActionEnabled || !gameManager.isCamReady || gameManager.isCapturing)
			return;

		StartCoroutine (Capture ());
	}

	IEnumerator Capture(){
		gameManager.isCapturing = true;

		// read the frame once it is complete
		yield return new WaitForEndOfFrame ();

		Photo = new Texture2D (webCamTexture.width, webCamTexture.height);
		Photo.SetPixels32 (webCamTexture.GetPixels32 ());
		Photo.Apply ();

		flashEffect.flash ();
		webCamTexture.Pause ();

		GAController.reportCapture ();
		ShowCurrentSavePhotoPanel ();

		gameManager.isCapturing = false;
	}

	public void SavePhoto(){
		string path = Path.Combine (Application.persistentDataPath, "photo_" + System.DateTime.Now.ToString ("yyyyMMdd_HHmmss_fff") + ".png");
		File.WriteAllBytes (path, Photo.EncodeToPNG ());
		Debug.Log ("Photo saved to " + path);

		GAController.reportSave ();
	}

	/// <summary>
	/// Resumes the preview and goes back to the take-photo panel.
	/// </summary>
	public void ShowCapture(){
		webCamTexture.Play ();

		if (gameManager.currentScene == SceneRegistered.PHOTO)
			gameManager.photoController.ShowTakePhotoPanel ();
		else
			gameManager.frameController.ShowTakePhotoPanel ();
	}

	public void DisableAllFrames(){
		foreach (var frame in framesObj)
			frame.SetActive (false);
	}

	void ShowCurrentSavePhotoPanel(){
		if (gameManager.currentScene == SceneRegistered.PHOTO)
			gameManager.photoController.ShowSavePhotoPanel ();
		else
			gameManager.frameController.ShowSavePhotoPanel ();
	}
}
