/*
 * Static share-button handlers. Each posts the camera controller's current Photo with the same
 * fixed hashtag text to one social service, then reports that service's name to GAController.
 */
using UnityEngine;
using SA.Common.Pattern;

public static class ShareController
{
	public static void OnBtnShareFbClick()
	{
		SPShareUtility.FacebookShare ("#EXAMPLE_EVENT #EXAMPLE_CAMPAIGN", GameManager.Instance.cameraController.Photo);
		GAController.reportShare("facebook");
	}

	public static void OnBtnShareInstaClick()
	{
		// Instagram's Share takes the photo first, then the text.
		Singleton<SPInstagram>.Instance.Share (GameManager.Instance.cameraController.Photo, "#EXAMPLE_EVENT #EXAMPLE_CAMPAIGN");
		GAController.reportShare("instagram");
	}

	public static void OnBtnShareTwClick()
	{
		SPShareUtility.TwitterShare("#EXAMPLE_EVENT #EXAMPLE_CAMPAIGN", GameManager.Instance.cameraController.Photo);
		GAController.reportShare("twitter");
	}

}
