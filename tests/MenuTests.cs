/*
 * Drives the game's scenes through text commands passed to Run, then checks engine objects,
 * component fields, analytics hits, banner ids and the console output that the base class
 * captures. Each test starts from the base constructor's reset of pause, time scale, input,
 * platform and screen. Tests run one at a time because they share that static state. Timing checks
 * use Play, which advances 1/60-second frames and records when new clones first appear.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Pause, level, rest, the game-over screen, help, UI scaling, draw order and the life gauge.
public class MenuTests : SceneTest {
	[Fact]
	public void PauseStopsPlayAndShowsTheAsleepSpritesUntilResumed() {
		Run("seed 1", "load Game", "axis 1", "frames 70", "send GameController TogglePause");
		var bgm = Get<AudioSource>("GameController");
		Assert.True(Const.isPaused && Time.timeScale == 0 && Get("pauseCloud").activeSelf && !bgm.isPlaying);
		// Snapshots every object's position so that, after 600 paused frames, an equal list shows
		// that nothing moved.
		var positions = Engine.objects.Select(o => o.transform.position).ToList();
		var sprites = new List<string>();
		for (int i = 0; i < 600; i++) {
			Run("frames 1");
			var sprite = Get<SpriteRenderer>("Player").sprite?.name;
			// Records a sprite only when it differs from the last one, so the list holds the
			// animation order without repeats.
			if (sprite != sprites.LastOrDefault()) sprites.Add(sprite);
			// Flips the facing halfway so the second half of the run should show the asleepLeft
			// frames.
			if (i == 300) Get<Animator>("Player").SetBool("facingRight", false);
		}
		Assert.Equal(positions, Engine.objects.Select(o => o.transform.position));
		Assert.Equal(2f, Get<GameController>("GameController").InitialGoldTubTimer);
		Assert.Contains("asleepRight0 asleepRight1 asleepRight2 asleepRight1 asleepRight0 asleepRight1", string.Join(" ", sprites));
		Assert.Contains("asleepLeft0 asleepLeft1 asleepLeft2 asleepLeft1 asleepLeft0 asleepLeft1", string.Join(" ", sprites));
		// The held axis of 1 is still set, so after resuming, positions are expected to change
		// within two frames.
		Run("send GameController TogglePause", "frames 2");
		Assert.True(!Const.isPaused && Time.timeScale == 1 && !Get("pauseCloud").activeSelf && bgm.isPlaying);
		Assert.NotEqual(positions, Engine.objects.Select(o => o.transform.position));
	}

	[Fact]
	public void PauseToMenuClearsThePauseAndLoadsTheTitle() {
		// Sets the Japan flag so the marqueeShown check runs with it on.
		Const.runInJapan = true;
		Run("load Game", "frames 1", "send GameController TogglePause", "send GameController PauseToMenu", "frames 1");
		Assert.Equal("start", Engine.scene);
		Assert.False(Const.isPaused || AppCCloud.marqueeShown);
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("event  Click Title ", UniversalAnalyticsHelper.hits);
	}

	[Fact]
	public void ToggleLevelHalvesTheGoldTubIntervalFromTheNextOneAndRaisesThePitch() {
		Run("load Game");
		// A potato timer of 100 keeps potatoes out of the clone list, so Play sees only gold tubs.
		Get<GameController>("GameController").InitialPotatoTimer = 100;
		Get("Player").transform.position = new Vector3(100, -3.5f, 0);
		Run("frames 1", "send GameController ToggleLevel");
		Assert.Equal(1.5f, Get<AudioSource>("GameController").pitch);
		var fast = Play(300).Select(s => s.time);
		Run("send GameController ToggleLevel");
		Assert.Equal(1f, Get<AudioSource>("GameController").pitch);
		// Adds 5 seconds because the fast run already took 300 frames, which is 5 s at 1/60 each.
		var slow = Play(300).Select(s => s.time + 5);
		// Rounding absorbs frame quantisation. The fast spawns at 2, 3, 4 and 5 s are 1 s apart,
		// and the slow ones at 7 and 9 s are 2 s apart.
		Assert.Equal(new[] { 2f, 3f, 4f, 5f, 7f, 9f }, fast.Concat(slow).Select(time => (float)System.Math.Round(time)));
	}

	[Fact]
	public void SleepHoldsThePlayerStillUntilGetUpOrWalking() {
		QuietGame();
		var player = Get<Player>("Player");
		var animator = Get<Animator>("Player");
		Run("send Player Stretch true", "send Player Sleep");
		Assert.True(animator.GetBool("Stretch") && player.RestStat && animator.GetBool("Rest") && Get<Rigidbody2D>("Player").isKinematic);
		Run("send Player GetUp", "send Player Stretch false");
		Assert.False(animator.GetBool("Stretch") || player.RestStat || animator.GetBool("Rest") || Get<Rigidbody2D>("Player").isKinematic);
		// Holding the axis for 10 frames must end the rest without GetUp being sent.
		Run("send Player Sleep", "axis 1", "frames 10");
		Assert.False(player.RestStat || animator.GetBool("Rest"));
	}

	[Fact]
	public void GameOverShowsTheScoreAndPutsItOnTheLeaderboard() {
		// Set before the scene loads, so the score label and the leaderboard line should both read
		// 1300.
		Const.TotalScore = 1300;
		Run("load GameOver", "frames 1", "send GameOver Ranking");
		Assert.Contains(0, AdfurikunUtility.instance.shownBanners);
		Assert.True(Get("Caption-EN").activeSelf && !Get("Caption-JA").activeSelf && Get("stars").activeSelf);
		Assert.Contains("page ", UniversalAnalyticsHelper.hits);
		// Single makes the test fail if the game-over music is started more than once.
		Assert.Single(output.ToString().Split('\n'), line => line == "sound BGMgameover");
		Assert.Equal("1300", Get<UILabel>("LabelScore").text);
		Assert.Matches("appC leaderboard 697: .*1300", output.ToString());
		// Keeps a reference so the object can still be checked after the scene changes.
		var stars = Get("stars");
		Run("send GameOver Title", "frames 1");
		Assert.Equal("Start", Engine.scene);
		Assert.False(stars.activeSelf);
		Assert.DoesNotContain(0, AdfurikunUtility.instance.shownBanners);
		Assert.Contains("event Help Click Title ", UniversalAnalyticsHelper.hits);
	}

	[Fact]
	public void TheBackHomeOrMenuKeyClosesHelpOnAndroidOnly() {
		Run("load GameOver", "frames 1", "key Escape", "frames 1");
		Assert.True(Get("Help").activeSelf);
		// Clears earlier hits so the exact-sequence check below sees only what closing Help sends.
		UniversalAnalyticsHelper.hits.Clear();
		Run("platform Android", "frames 1", "key");
		Assert.False(Get("Help").activeSelf);
		Assert.DoesNotContain(0, AdfurikunUtility.instance.shownBanners);
		Assert.Equal(new[] { "event Help Click Title ", "page " }, UniversalAnalyticsHelper.hits);
	}

	[Fact]
	public void UIRootScaleKeepsTheRootAtFixedSizeGrownForNarrowScreens() {
		// The expected values fit a 1280-wide reference: 1280 × 1080 / 1920 = 720, and ratio 1080
		// / 720 = 1.5.
		Run("screen 1920 1080", "load Start", "frames 1");
		var root = Get<UIRoot>("UIRoot");
		Assert.True(root.scalingStyle == UIRoot.Scaling.FixedSize && root.manualHeight == 720);
		Assert.True(root.minimumHeight == 1 && root.maximumHeight == int.MaxValue);
		Assert.Equal(1.5f, Get<UIRootScale>("UIRoot").ratio);
		// By the same sum, 1280 × 1024 / 1280 = 1024.
		Run("screen 1280 1024", "frames 1");
		Assert.Equal(1024, root.manualHeight);
		// A UIRootScale on an object without a UIRoot is expected to keep a ratio of 1.
		var bare = new GameObject("bare").AddComponent<UIRootScale>();
		Run("frames 1");
		Assert.Equal(1f, bare.ratio);
	}

	[Fact]
	public void RenderFastPutsTheScoreAndItsChildInQueue4000() {
		Run("load Game", "frames 1");
		Assert.Equal(4000, Get<Renderer>("Score3D").material.renderQueue);
		Assert.Equal(4000, Get<Renderer>("Score3D_shadow").material.renderQueue);
	}

	[Fact]
	public void LifeGaugeInitShowsEveryLifeAgain() {
		QuietGame();
		// Drops four lives first, so the reset must turn slots back on and restore the life count
		// to 5.
		Run("send LifeGauge decrement 4", "send LifeGauge init");
		Assert.Equal(5, Get<LifeGauge>("LifeGauge").playerLife);
		Assert.All(Enumerable.Range(1, 5), slot => Assert.True(Get("LifeOn" + slot).activeSelf));
	}
}
