using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Z.Tools.ZTween;

public class CoreTests : GameTest {

	[Fact]
	public void ValueFromToReachesItsEndValueAndAKeptTweenReplays () {
		ZTweenManager.Initialize (4);
		List<float> values = new List<float> ();
		int finished = 0;
		ZTween tween = ZTweenManager.ValueFromTo (0F, 317F, 0.35F, true)
			.SetAutoDispose (new GameObject ("owner"))
			.SetOnUpdateFloat (value => values.Add (value))
			.SetOnFinish (() => finished++);
		Time.timeScale = 0F;

		Wait (0.5F);
		Assert.Equal (317F, values [values.Count - 1]);
		Assert.Equal (1, finished);
		int count = values.Count;
		Wait (0.2F);
		Assert.Equal (count, values.Count);

		tween.Restart (false);
		Wait (0.5F);
		Assert.True (values [count] < 317F);
		Assert.Equal (317F, values [values.Count - 1]);
		Assert.Equal (2, finished);
	}

	[Fact]
	public void CloseThenOpenTransitionHoldsIsTransitioningUntilEachFadeEnds () {
		Start ();
		TransitionController transition = Game.transitionController;
		CanvasGroup overlay = Object.FindObjectOfType<CanvasGroup> ();
		int closed = 0, opened = 0;
		float closedAlpha = 0F;
		transition.PlayCloseTransition (false, 0.5F, () => {
			closed++;
			closedAlpha = overlay.alpha;
			transition.PlayOpenTransition (true, 0.5F, () => opened++);
		});

		Wait (0.45F);
		Assert.True (transition.IsTransitioning);
		Assert.Equal (0, closed);
		Wait (0.1F);
		Assert.Equal (1, closed);
		Assert.True (transition.IsTransitioning);
		Assert.Equal (1F, closedAlpha);
		Wait (0.55F);
		Assert.False (transition.IsTransitioning);
		Assert.Equal (0F, overlay.alpha);
		Assert.Equal (1, closed);
		Assert.Equal (1, opened);
	}

	[Fact]
	public void SavedUnlocksTrophyAndLoginComeBackThroughLoadAllData () {
		Start ();
		Game.UsedPhotoListData [1].isUnlocked = true;
		SaveLoadManager.SaveData (Game.UsedPhotoListData [1]);
		Game.isTrophyFound = true;
		SaveLoadManager.SaveTrophy ();
		Game.isLogin = true;
		SaveLoadManager.SaveLoginState ();
		PlayerPrefs.Save ();

		Start ();
		SaveLoadManager.LoadAllData ();
		Assert.False (Game.UsedPhotoListData [0].isUnlocked);
		Assert.True (Game.UsedPhotoListData [1].isUnlocked);
		Assert.True (Game.isTrophyFound);
		Assert.True (Game.isLogin);
	}
}
