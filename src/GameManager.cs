/*
 * Persistent singleton holding app-wide flags, the data assets and the scene controllers, which
 * register themselves here in their Awake. Start loads saved data, waits for the intro video or
 * 7.5 seconds, then loads build index 1. Escape is routed to the current scene's back handler.
 * LoadScene plays the close transition and loads the scene whose build index equals the enum
 * value. Focus and pause changes switch time scale, gyro and screen sleep.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using Z.Tools.ZTween;
using TouchScript;
using Vuforia;
using GameAnalyticsSDK;
using Facebook.Unity;

public class GameManager : MonoBehaviour {

	// Common Share Constant
	public const string CAPTION_SHARE = "#ICA_4 #NET4GOODPEOPLE";
	public const string MESSAGE_SHARE = "#ICA_4 #NET4GOODPEOPLE";

	// Singleton Instance
	private static GameManager _instance = null;

	// Scriptable Object for storing photo images
	[SerializeField] private PhotoListData _photoListData;
	[SerializeField] private FrameData _frameData;

	// Scene Manager Controlling Variables
	[System.NonSerialized] public bool isLogin = false;

	// Setter Getter
	[Header("Game Viewer"),System.NonSerialized] public bool isActionEnabled = false;

	private bool _isPaused = false;

	// Other Start-up Variables
	[System.NonSerialized] public bool isCamReady = false;
	[System.NonSerialized] public bool isCapturing = false;

	[System.NonSerialized] public SceneRegistered currentScene = SceneRegistered.MENU;

	[System.NonSerialized] public TransitionController transitionController;
	[System.NonSerialized] public MenuController menuController;
	[System.NonSerialized] public PhotoController photoController;
	[System.NonSerialized] public ScanController scanController;
	[System.NonSerialized] public FrameController frameController;
	[System.NonSerialized] public CameraController cameraController;
	[System.NonSerialized] public InputController inputController;

	[System.NonSerialized] public PhotoListData.PhotoListContent selectedPhotoContent;

	[System.NonSerialized] public int selectedFrameIndex = 0;

	[System.NonSerialized] public bool isTrophyFound = false;

	[System.NonSerialized] public SFXPlayer sfxPlayer;

	public UnregisterTrackableEventHandler unregisterTrackableEventHandler;

	// Configurable Variables
	[Header("Game Configurations"), SerializeField, Range(30, 100)] private int targetFrameRate = 60;

	#region Getter and Setter
	/// <summary>
	/// Finds an existing GameManager or creates one together with a Dispatcher, and keeps it across
	/// scene loads.
	/// </summary>
	public static GameManager Instance {
		get { //safe instantiate
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(GameManager)) as GameManager;

				if (_instance == null) {
					GameObject go = new GameObject ("GameManager");
					_instance = go.AddComponent<GameManager> ();
					go.AddComponent<UnityToolbag.Dispatcher> ();
				}

				DontDestroyOnLoad (_instance.gameObject);
			}

			return _instance;
		}
	}

	void Awake (){
		// The first instance becomes the singleton. A duplicate arriving with a later scene is
		// destroyed at once. If the getter already picked this object, OnAwake still runs.
		if (_instance == null) {//If I am the first instance, make me the Singleton
			_instance = this;
			DontDestroyOnLoad (gameObject);
			OnAwake ();
		} else if (this != _instance) {//If a Singleton already exists and you find another reference in scene, destroy it!
			DestroyImmediate (this.gameObject);
		} else
			OnAwake ();
	}

	public bool IsPaused {
		get {
			return _isPaused;
		}

		// A pause stops scaled time, disables the gyro and restores system sleep. Resuming
		// reverses all three and keeps the screen awake.
		set {
			if (_isPaused != value)
				_isPaused = value;
			if (_isPaused) {
				Input.gyro.enabled = false;
				Time.timeScale = 0;
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			} else {
				Input.gyro.enabled = true;
				Time.timeScale = 1;
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}
		}
	}

	/// <summary>
	/// Getter for data source of photo to display.
	/// </summary>
	/// <value>The used photo list data.</value>
	public PhotoListData UsedPhotoListData {
		get {
			return _photoListData;
		}
	}

	/// <summary>
	/// Getter for data source of frame.
	/// </summary>
	/// <value>The used frame data.</value>
	public FrameData UsedFrameData {
		get {
			return _frameData;
		}
	}
	#endregion

	void OnAwake(){
		Application.targetFrameRate = targetFrameRate;
		Input.multiTouchEnabled = true;
		Input.backButtonLeavesApp = false;

		ZTweenManager.Initialize (30);
	}

	IEnumerator Start () {
		SaveLoadManager.LoadAllData ();
		
		//cool down
		yield return null;

		VideoPlayer vp = FindObjectOfType<VideoPlayer> ();

		if (vp != null) {
			// The wait ends on the first frame the video reports it is not playing.
			while (vp.isPlaying)
				yield return null;
		} else {
			yield return new WaitForSeconds (7.5f);
		}

		SceneManager.LoadScene (1);
	}

	void Update(){
		// On Android the hardware back button arrives as Escape.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnAndroidBackButton ();
		}
	}

	void OnApplicationQuit(){
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		Input.gyro.enabled = false;
	}

	void OnApplicationFocus(bool hasFocus){
		// Losing focus counts as a pause.
		IsPaused = !hasFocus;
	}

	void OnApplicationPause(bool pauseStatus){
		IsPaused = pauseStatus;
	}

	void OnAndroidBackButton(){
		// Scenes without a case ignore the back key.
		switch (currentScene) {
		case SceneRegistered.MENU:
			menuController.AndroidBackButtonHandler ();
			break;
		case SceneRegistered.SCAN:
			scanController.AndroidBackButtonHandler ();
			break;
		case SceneRegistered.FRAME:
			frameController.AndroidBackButtonHandler ();
			break;
		case SceneRegistered.PHOTO:
			photoController.AndroidBackButtonHandler ();
			break;
		}
	}

	public bool LoadScene(SceneRegistered scene){
		// Returns false and does nothing while a transition is running.
		if(transitionController.IsTransitioning) return false;
		
		transitionController.PlayCloseTransition (false, 0.5F, delegate() {
			// currentScene changes only when the close transition finishes, so until then Escape
			// still reaches the old scene's handler.
			currentScene = scene;
			SceneManager.LoadScene ((int)scene);
		});

		return true;
	}
}
