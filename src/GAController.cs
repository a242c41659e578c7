/*
 * Sends GameAnalytics design events, each with value 1. Capture events name the selected content
 * in the PHOTO scene and the frame index elsewhere, for example "capture:frame:no.2".
 */
using GameAnalyticsSDK;

public static class GAController{
	public static void reportCapture(){
		if (GameManager.Instance.currentScene == SceneRegistered.PHOTO) {
			GameAnalytics.NewDesignEvent ("capture:ar:" + GameManager.Instance.selectedPhotoContent.Name, 1F);
		} else {
			GameAnalytics.NewDesignEvent ("capture:frame:no." + GameManager.Instance.selectedFrameIndex, 1F);
		}
	}

	public static void reportShare(string media){
		GameAnalytics.NewDesignEvent ("share:" + media, 1F);
	}

	public static void reportSave(){
		GameAnalytics.NewDesignEvent ("save", 1F);
	}
}
