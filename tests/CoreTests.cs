/*
 * Tests for the tween library, the screen transition controller and the save and load manager,
 * each built on GameTest, whose Wait runs the engine in steps of 1/60 s. The tween test first
 * drives a managed tween through frames, then drives bare tweens with direct Update calls and
 * reads the values they report. The last two tests call Start to build the player's scenes, and
 * the save test calls it a second time to reload from the same data folder.
 */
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
		// Time scale is zeroed only after the tween is built, so the assertions below pass only if
		// this tween keeps advancing at zero time scale.
		Time.timeScale = 0F;

		// 0.5 s is 30 steps, well past the 0.35 s duration.
		Wait (0.5F);
		Assert.Equal (317F, values [values.Count - 1]);
		Assert.Equal (1, finished);
		// If the count is unchanged 0.2 s later, the finished tween sent no more updates.
		int count = values.Count;
		Wait (0.2F);
		Assert.Equal (count, values.Count);

		// Because the tween is kept after finishing, it can be restarted; its first new value is
		// below 317, so it replays from the start.
		tween.Restart (false);
		Wait (0.5F);
		Assert.True (values [count] < 317F);
		Assert.Equal (317F, values [values.Count - 1]);
		Assert.Equal (2, finished);
	}

	[Fact]
	public void TweensTurnTheShortWayKeepTheirShakeAndEndOnTheirValues () {
		Transform target = new GameObject ("target").transform;
		Vector3 value = Vector3.zero;
		// Builds a tween that moves only x from `from` to `to` and records each reported vector in
		// value.
		ZTween Tween (float from, float to, float time, ZTweenEaseType ease, ZTweenActionType action = ZTweenActionType.NONE) {
			return new ZTween ().Initialize (target, new Vector3 (from, 0F, 0F), new Vector3 (to, 0F, 0F), time, false, false, action)
				.SetEaseType (ease).SetOnUpdateVector3 (v => value = v);
		}

		// Rotation takes the 20 degree short way from 350 to 10, so halfway is 350 + 10 = 360
		// rather than 180.
		Tween (350F, 10F, 1F, ZTweenEaseType.LINEAR, ZTweenActionType.TRANSFORM_ROTATION).Update (0.5F, 0.5F);
		Assert.Equal (360F, value.x, 3);
		// A sine ease-in-out is also at 0.5 at half time, so the local rotation gives 360 as well.
		Tween (350F, 10F, 1F, ZTweenEaseType.EASE_IN_OUT_SINE, ZTweenActionType.TRANSFORM_ROTATION_LOCAL).Update (0.5F, 0.5F);
		Assert.Equal (360F, value.x, 3);

		// Two 0.125 s updates add up to 0.25 s; the expected 7 is 5 + 2, so `to` is added to
		// `from` here as an offset.
		ZTween shake = Tween (5F, 2F, 1F, ZTweenEaseType.SHAKE);
		shake.Update (0.125F, 0.125F);
		shake.Update (0.125F, 0.125F);
		Assert.Equal (7F, value.x, 3);
		Tween (5F, 2F, 1F, ZTweenEaseType.PUNCH).Update (0.112586F, 0.112586F);
		Assert.Equal (5F + 2F * 0.9976035F, value.x, 3);

		// A zero duration tween reaches its end value on its first update.
		Tween (0F, 10F, 0F, ZTweenEaseType.LINEAR).Update (0.02F, 0.02F);
		Assert.Equal (10F, value.x);
		// Four 0.6 s updates make 2.4 s, which is past a 1 s out and 1 s back; the value is
		// expected to rest on its start, 0.
		ZTween pingPong = Tween (0F, 10F, 1F, ZTweenEaseType.LINEAR).SetPingPong (true);
		for (int i = 0; i < 4; i++)
			pingPong.Update (0.6F, 0.6F);
		Assert.Equal (0F, value.x);

		Tween (0F, 10F, 1F, ZTweenEaseType.LINEAR, ZTweenActionType.TRANSFORM_POSITION).SetOrientToPath (true).Update (0.5F, 0.5F);
		Assert.Equal (5F, target.position.x, 3);
	}

	[Fact]
	public void CloseThenOpenTransitionHoldsIsTransitioningUntilEachFadeEnds () {
		Start ();
		TransitionController transition = Game.transitionController;
		CanvasGroup overlay = Object.FindObjectOfType<CanvasGroup> ();
		int closed = 0, opened = 0;
		float closedAlpha = 0F;
		// Because the open transition starts inside the close callback, IsTransitioning is
		// expected to stay true across the switch from one transition to the other.
		transition.PlayCloseTransition (false, 0.5F, () => {
			closed++;
			closedAlpha = overlay.alpha;
			transition.PlayOpenTransition (true, 0.5F, () => opened++);
		});

		// 0.45 s (27 steps) is just short of the 0.5 s close; 0.55 s (33 steps) is past it.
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
		// Saving flushes the prefs before Start resets the engine, which keeps only the data
		// folder.
		PlayerPrefs.Save ();

		Start ();
		SaveLoadManager.LoadAllData ();
		// Entry 0 was never unlocked, so it stays false after the load.
		Assert.False (Game.UsedPhotoListData [0].isUnlocked);
		Assert.True (Game.UsedPhotoListData [1].isUnlocked);
		Assert.True (Game.isTrophyFound);
		Assert.True (Game.isLogin);
	}
}
