/*
 * Drives the marker-scanning screen. On start it registers with the shared GameManager and resets
 * the status UI. It then initializes every MarkerTrackingManager in the scene, one per frame, with
 * its matching photo content, and plays the opening transition before enabling input.
 * UnlockMarkerFound marks a find as unlocked, saves it and shows the congratulation UI;
 * ResetStatusInfo restores the scanning state. Leaving the screen goes through GoToOtherLevel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityToolbag;
using SA.Common.Pattern;

public class ScanController : MonoBehaviour 
{
	private GameManager gameManager;

	[SerializeField] private GameObject objCongrats;
	[SerializeField] private Text txtInfo;
	[SerializeField] private ParticleSystem particleCongrats;
	[SerializeField] private Button btnNext;
	[SerializeField] private Button btnBack;

	/// <summary>
	/// Resolves the GameManager in Awake so Start and the public handlers can use it, and stores
	/// this controller on the GameManager.
	/// </summary>
	void Awake() 
	{
		gameManager = GameManager.Instance;
		gameManager.scanController = this;
	}

	IEnumerator Start () 
	{
		gameManager.currentScene = SceneRegistered.SCAN;
		txtInfo.text = "Scanning....";

		objCongrats.SetActive(false);
		particleCongrats.Stop(true);
		btnNext.gameObject.SetActive(false);
		gameManager.selectedPhotoContent = null;

		btnNext.onClick.AddListener(OnBtnNextClick);
		btnBack.gameObject.SetActive(false);

		yield return null;

		// Find all MarkerTrackingManager to initialize
		MarkerTrackingManager[] FoundMarkerTargets = FindObjectsOfType<MarkerTrackingManager>();

		yield return null;

		// Each marker gets the content whose name matches its ContentName, and the loop yields a
		// frame after each one.
		for (int idx = 0; idx < FoundMarkerTargets.Length; idx++)
		{
			Dispatcher.Invoke(() => {
				FoundMarkerTargets[idx].Initialize(gameManager.UsedPhotoListData.FindContentByName(FoundMarkerTargets[idx].ContentName));
			});
			yield return null;
		}

		// Input is re-enabled only when the transition's completion callback runs.
		gameManager.transitionController.PlayOpenTransition(true, 0.5f, () => 
			{
				gameManager.isActionEnabled = true;
			});
	}

	public void AndroidBackButtonHandler()
	{
		// Ignores the back button during a transition or while actions are disabled, so a second
		// scene load can't start mid-transition.
		if(gameManager.transitionController.IsTransitioning || !gameManager.isActionEnabled)
		{
			return;
		}
		
		GoToOtherLevel(SceneRegistered.MENU);
	}

	public void UnlockMarkerFound(PhotoListData.PhotoListContent photoListContent)
	{
		// A null content means the trophy marker. Its found state lives in isTrophyFound, and Next
		// stays hidden because there is no photo to open.
		if(photoListContent == null) // TROPHY
		{
			if(gameManager.isTrophyFound) // Already Found
			{
				txtInfo.text = "Unlocked!!";
			}
			else // Not Found
			{
				GameManager.Instance.isTrophyFound = true;

				// SAVE
				SaveLoadManager.SaveTrophy();

				txtInfo.text = "Found!!";

				objCongrats.SetActive(true);
				particleCongrats.Play(true);
				btnBack.gameObject.SetActive(false);
			}

			btnNext.gameObject.SetActive(false);
			gameManager.selectedPhotoContent = null;
		}
		else
		{
			// Only the first find saves and plays the celebration; repeats just show "Unlocked!!".
			// Either way Next is shown and the content becomes selectedPhotoContent.
			if(photoListContent.isUnlocked) // Already Found
			{
				txtInfo.text = "Unlocked!!";
			}
			else // Not Found
			{
				photoListContent.isUnlocked = true;

				// SAVE
				SaveLoadManager.SaveData(photoListContent);

				txtInfo.text = "Found!!";

				objCongrats.SetActive(true);
				particleCongrats.Play(true);
				btnBack.gameObject.SetActive(false);
			}
			
			btnNext.gameObject.SetActive(true);
			gameManager.selectedPhotoContent = photoListContent;
		}
	}

	public void ResetStatusInfo()
	{
		txtInfo.text = "Scanning....";

		objCongrats.SetActive(false);
		btnNext.gameObject.SetActive(false);
		gameManager.selectedPhotoContent = null;
	}

	private void GoToOtherLevel(SceneRegistered scene)
	{
		// Disables actions first so further clicks and back presses are ignored. The unregister
		// delegate is invoked only when set.
		gameManager.isActionEnabled = false;

		if(gameManager.unregisterTrackableEventHandler != null)
		{
			gameManager.unregisterTrackableEventHandler ();
		}

		if(gameManager.LoadScene(scene))
		{
		}
	}

	private void OnBtnNextClick()
	{
		GoToOtherLevel(SceneRegistered.PHOTO);
	}
}
