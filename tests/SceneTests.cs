/*
 * End-to-end tests that start the player, drive it with Play command strings and check the screen
 * dump, the log, the scene index and the files in the data folder. Unlock writes a pref and saves
 * it before Start, so that content loads as already unlocked. Find reads components off live
 * objects by name. Scene 0 is the splash and scene 1 the menu, and the selfie and photo flows are
 * left with the back key or back buttons until the menu returns.
 */
using System;
using System.IO;
using System.Linq;
using BigGustave;
using UnityEngine;
using Xunit;

public class SceneTests : GameTest {

	/// <summary>
	/// Returns the first object with that name, and throws through First if there is none.
	/// </summary>
	static T Find<T> (string name) where T : Component {
		return EngineDriver.Objects.First (o => o.name == name).GetComponent<T> ();
	}

	static void Unlock (string content) {
		PlayerPrefs.SetInt (content, 1);
		PlayerPrefs.Save ();
	}

	[Fact]
	public void SplashWaitsThenTheMenuOpenTransitionEnablesItsButtons () {
		Start ();
		// At 7 s the splash is still shown, by 8 s the menu is, and the menu buttons stay disabled
		// until its open transition ends by 10 s.
		Wait (7F);
		Assert.Equal (0, EngineDriver.SceneIndex);
		Wait (1F);
		Assert.Equal (1, EngineDriver.SceneIndex);
		Assert.False (Game.isActionEnabled);
		Wait (2F);
		Assert.True (Game.isActionEnabled);
	}

	[Fact]
	public void PhotoListShowsEachContentAndBackReturnsThenQuits () {
		Unlock ("Fox");
		StartOnMenu ();
		// With the prefs file deleted here, the later check finds "Fox":1 in it again, so quitting
		// writes the prefs back out.
		File.Delete (Path.Combine (dataPath, "playerprefs.json"));
		string screen = Play ("click btnPhoto", "wait 2", "screen");
		Assert.DoesNotContain ("btnScan", screen);
		Assert.Contains ("Button PhotoListItem(Clone) (disabled)\nText txtName \"Bear\"", screen);
		Assert.Contains ("Button PhotoListItem(Clone)\nText txtName \"Fox\"", screen);
		Assert.Contains ("Button btnScan", Play ("click btnBackFromPhoto", "wait 2", "screen"));
		Assert.Contains ("Button btnBackFromPhoto", Play ("click btnPhoto", "wait 2", "screen"));
		// Escape goes back from the photo list the same way btnBackFromPhoto does; escape on the
		// menu then quits.
		Assert.Contains ("Button btnScan", Play ("key escape", "wait 2", "screen"));

		Play ("key escape", "wait 1");
		Assert.True (EngineDriver.HasQuit);
		Assert.Contains ("\"Fox\":1", File.ReadAllText (Path.Combine (dataPath, "playerprefs.json")));
	}

	[Fact]
	public void UnlockedContentPlaysTheSoundAndOpensItsPhotoButALockedOneCannot () {
		Unlock ("Owl");
		StartOnMenu ();
		Play ("click btnPhoto", "wait 2");
		// The first list item is Bear, which is locked here, so its button is not interactable.
		Assert.False (Find<UnityEngine.UI.Button> ("PhotoListItem(Clone)").interactable);

		Play ("click Owl", "wait 2");
		Assert.Contains ("AudioSource GameManager plays", log);
		Assert.Equal ("Owl", Game.selectedPhotoContent.Name);
		Assert.Contains ("Renderer Owl(Clone)", Play ("wait 1", "screen"));
	}

	[Fact]
	public void ScanUnlocksContentsAndTheTrophyThatSurviveARestart () {
		StartOnMenu ();
		Assert.Contains ("Text txtInfo \"Scanning....\"", Play ("click btnScan", "wait 3", "screen"));
		// The first sighting of Fox shows the congratulations and a Next button, and losing the
		// marker takes both away.
		string screen = Play ("marker Fox found", "screen");
		Assert.Contains ("Text txtCongrats", screen);
		Assert.Contains ("Text txtInfo \"Found!!\"\nButton btnNext", screen);
		screen = Play ("marker Fox lost", "screen");
		Assert.Contains ("\"Scanning....\"", screen);
		Assert.DoesNotContain ("btnNext", screen);
		// After the first sighting has unlocked Fox, a later sighting shows "Unlocked!!" instead.
		Assert.Contains ("\"Unlocked!!\"", Play ("marker Fox found", "marker Fox lost", "marker Fox found", "screen"));

		// The trophy marker shows "Found!!" without Next and sets isTrophyFound.
		screen = Play ("marker Fox lost", "marker Trophy found", "screen");
		Assert.Contains ("\"Found!!\"", screen);
		Assert.DoesNotContain ("btnNext", screen);
		Assert.True (Game.isTrophyFound);

		Play ("marker Trophy lost", "marker Fox found", "click btnNext", "wait 3");
		Assert.Equal (4, EngineDriver.SceneIndex);
		Assert.Equal ("Fox", Game.selectedPhotoContent.Name);

		// After quitting, StartOnMenu restarts on the same data folder, so the trophy and Fox must
		// come back from saved prefs.
		Play ("quit");
		StartOnMenu ();
		Assert.True (Game.isTrophyFound);
		Assert.Contains ("Button PhotoListItem(Clone)\nText txtName \"Fox\"", Play ("click btnPhoto", "wait 2", "screen"));
	}

	[Fact]
	public void BackKeyUnregistersTheMarkersAndReturnsToTheMenu () {
		StartOnMenu ();
		// The Bear marker is reported only after escape, and Bear stays locked because the markers
		// are no longer registered.
		Play ("click btnScan", "wait 3", "key escape", "marker Bear found");
		Assert.False (Game.UsedPhotoListData [0].isUnlocked);
		Play ("wait 3");
		Assert.Equal (1, EngineDriver.SceneIndex);
	}

	[Fact]
	public void SelfieCapturesTheCameraWithAFrameThenSavesAndShares () {
		string image = Path.Combine (dataPath, "webcam.png");
		// A 4x2 PNG with a red pixel at (0,0) and a green one at (3,1) serves as the camera image
		// through WEBCAM_IMAGE.
		File.WriteAllBytes (image, PngBuilder.Create (4, 2, true).SetPixel (200, 10, 10, 0, 0).SetPixel (10, 200, 10, 3, 1).Save ());
		Environment.SetEnvironmentVariable ("WEBCAM_IMAGE", image);
		StartOnMenu ();
		string screen = Play ("click btnSelfie", "wait 3", "screen");
		Assert.Contains ("RawImage imgPreview texture 4x2", screen);
		Assert.Equal (4, screen.Split ('\n').Count (line => line == "Button FrameListItem(Clone)"));

		// btnFrame folds the frame list mask to height 0 and opens it again to 317.
		RectTransform mask = Find<RectTransform> ("rtransFrameListMask");
		Play ("click btnFrame", "wait 1");
		Assert.Equal (0F, mask.sizeDelta.y);
		Assert.DoesNotContain ("FrameListItem", Play ("screen"));
		Play ("click btnFrame", "wait 1");
		Assert.Equal (317F, mask.sizeDelta.y);

		Assert.Contains ("Image frame2 sprite frame2", Play ("click FrameListItem(Clone) 2", "screen"));
		// Frame item 0 shows no frame image.
		Assert.DoesNotContain ("Image frame", Play ("click FrameListItem(Clone) 0", "screen"));
		screen = Play ("click FrameListItem(Clone) 3", "click btnShootPortrait", "screen");
		Assert.InRange (Find<CanvasGroup> ("imgFlash").alpha, 0.9F, 1F);
		Assert.Contains ("capture:frame:no.3", log.Last ());
		Assert.Contains ("Button btnSave", screen);

		Play ("click btnSave", "click btnShare", "click btnShareFb", "click btnShareTw");
		// The saved photo keeps the camera's pixels at the two positions set above.
		Png photo = Png.Open (Directory.GetFiles (dataPath, "photo_*.png").Single ());
		Assert.Equal (200, photo.GetPixel (0, 0).R);
		Assert.Equal (200, photo.GetPixel (3, 1).G);
		Assert.Contains ("GameAnalytics design event save (1)", log);
		Assert.Contains ("Share to Facebook: \"#EXAMPLE_EVENT #EXAMPLE_CAMPAIGN\" with a 4x2 image", log);
		Assert.Contains ("GameAnalytics design event share:twitter (1)", log);

		// Each escape steps back one screen, from share to save and then to shooting.
		Assert.Contains ("Button btnSave", Play ("key escape", "screen"));
		Assert.Contains ("Button btnShootPortrait", Play ("key escape", "screen"));
		// Swapping selects the back camera, and LandscapeLeft turns the shoot button to 270
		// degrees.
		Play ("click btnSwapPortrait", "orient LandscapeLeft", "wait 1");
		Assert.Equal ("Back Camera", ((WebCamTexture)Find<UnityEngine.UI.RawImage> ("imgPreview").texture).deviceName);
		Assert.Equal (270F, Find<Transform> ("btnShootPortrait").localEulerAngles.z, 1);
		Play ("key escape", "wait 2");
		Assert.Equal (1, EngineDriver.SceneIndex);
		Assert.False (Game.isCamReady);
	}

	[Fact]
	public void OffAndroidTheSelfieBackButtonsWalkBackToTheMenu () {
		// Any platform value other than Android is enough to test the on-screen back buttons here.
		Environment.SetEnvironmentVariable ("PLATFORM", "IPhonePlayer");
		StartOnMenu ();
		Play ("click btnSelfie", "wait 3", "click btnShootPortrait", "click btnShare");
		Assert.Contains ("Button btnSave", Play ("click btnBackFromSharePhoto", "screen"));
		Assert.Contains ("Button btnShootPortrait", Play ("click btnBackFromSavePhoto", "screen"));
		Play ("click btnBackFromTakePhoto", "wait 2");
		Assert.Equal (1, EngineDriver.SceneIndex);
	}

	[Fact]
	public void CaptureFrameChoiceAndBackKeyAreIgnoredDuringTheOpenTransition () {
		StartOnMenu ();
		Play ("click btnSelfie");
		// Steps one frame at a time until the selfie scene (index 3) is open with the camera ready
		// but the transition still running, the window in which input must be ignored.
		while (!(EngineDriver.SceneIndex == 3 && Game.transitionController.IsTransitioning && Game.isCamReady))
			Wait (1F / 60F);
		Play ("click btnShootPortrait", "click FrameListItem(Clone) 1", "key escape", "wait 1");
		Assert.DoesNotContain (log, line => line.Contains ("capture"));
		Assert.Contains ("Button btnShootPortrait", Play ("screen"));
		Assert.DoesNotContain ("Image frame1", Play ("screen"));
		Assert.Equal (3, EngineDriver.SceneIndex);
	}

	[Fact]
	public void ArPhotoTurnsPansAndScalesTheCompanionThenCapturesAndShares () {
		Unlock ("Bear");
		StartOnMenu ();
		Play ("click btnPhoto", "wait 2", "click Bear", "wait 3");
		Transform pivot = Find<Transform> ("pivot");
		Transform holder = Game.photoController.transCompanionHolder;

		// Each gesture takes three numbers; these expectations tie 108, 0, 1.1 to a 340 degree
		// turn and a scale of 2, and a third value of 0.5 to a scale of 0.01.
		Play ("gesture ManipulationGesture 108 0 1.1");
		Assert.Equal (340F, pivot.localEulerAngles.y, 1);
		Assert.Equal (2F, holder.localScale.x, 3);
		Play ("gesture ManipulationGesture 0 0 0.5");
		Assert.Equal (0.01F, holder.localScale.x, 3);
		Play ("gesture TwoFingerMoveGesture 0.1 0 1");
		Assert.Equal (5F, pivot.localPosition.magnitude, 3);

		Play ("click btnReset");
		Assert.Equal (0F, pivot.localPosition.magnitude);
		Assert.Equal (0F, pivot.localEulerAngles.y);
		Assert.Equal (1F, holder.localScale.x);
		// With the pivot tilted 10 degrees about x, two turns must leave its up vector where it
		// was.
		pivot.localEulerAngles = new Vector3 (10F, 0F, 0F);
		Vector3 up = pivot.localRotation * Vector3.up;
		Play ("gesture ManipulationGesture 108 0 1", "gesture ManipulationGesture 108 0 1");
		Assert.Equal (0F, (pivot.localRotation * Vector3.up - up).magnitude, 3);

		Play ("click btnShoot", "click btnSave", "click btnShare", "click btnShareInsta");
		Assert.Contains ("GameAnalytics design event capture:ar:Bear (1)", log);
		Assert.Contains ("GameAnalytics design event share:instagram (1)", log);
		Assert.Single (Directory.GetFiles (dataPath, "photo_*.png"));
		// Three escapes walk back from share, save and shooting to the menu.
		Play ("key escape", "key escape", "key escape", "wait 2");
		Assert.Equal (1, EngineDriver.SceneIndex);
	}

	[Fact]
	public void PauseStopsTimeAndTheGyroUntilResumed () {
		Start ();
		Play ("pause on");
		Assert.Equal (0F, Time.timeScale);
		Assert.False (Input.gyro.enabled);
		Play ("pause off");
		Assert.Equal (1F, Time.timeScale);
		Assert.True (Input.gyro.enabled);
	}

	[Fact]
	public void ExamplesShowTheFacebookResultsAndEachRendererItsOwnColour () {
		Start (true);
		string screen = Play ("wait 0.1", "screen");
		Assert.Contains ("Renderer ObjectRenderer0 RGBA(1.000, 0.000, 0.000, 1.000)", screen);
		Assert.Contains ("Renderer ObjectRenderer1 RGBA(0.000, 0.000, 1.000, 1.000)", screen);

		Play ("click Refresh Access Token", "click Get App Link", "click Fetch Deferred App Link");
		// Each of the three buttons logs the no session message once.
		Assert.Equal (3, log.Count (line => line.Contains ("No Facebook session here")));
	}
}
