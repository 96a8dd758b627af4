/*
 * Plays the Game scene through command lines and drops prefab copies straight into it. The tests
 * then check the score, spawn timing and odds, steering, damage and the switch to GameOver against
 * the values the scene builder sets. Static state such as Const.runInJapan is set inside each test
 * that needs it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game scene's start and play.
public class GameTests : SceneTest {
	static readonly Quaternion upright = new Quaternion(0, 0, 0, 1);

	/// <summary>
	/// Instantiate places a "(Clone)" copy of the prefab at (x, y, 0) in the live scene.
	/// </summary>
	static GameObject Drop(GameObject prefab, float x, float y) {
		return (GameObject)GameObject.Instantiate(prefab, new Vector3(x, y, 0), upright);
	}

	[Fact]
	public void StartResetsTheScoreLoopsTheBgmAndSwitchesCaptions() {
		// Stale values are set first, so the asserts prove that the scene's start resets them.
		Const.TotalScore = 500;
		Const.isGameOver = true;
		Run("load Game", "frames 1");
		Assert.Equal("0", Get<TextMesh>("Score3D").text);
		Assert.False(Const.isGameOver);
		var bgm = Get<AudioSource>("GameController");
		Assert.True(bgm.isPlaying && bgm.loop && bgm.clip.name == "BGM");
		Assert.True(Get("Caption-EN").activeSelf && Get("PauseCaption-EN").activeSelf);
		Assert.False(Get("Caption-JA").activeSelf || Get("PauseCaption-JA").activeSelf || Get("pauseCloud").activeSelf || AppCCloud.marqueeShown);
		// There are exactly two hits: the settings call, then a page hit whose name is empty.
		Assert.Equal(new[] { "settings UA-XXXXXXXX-X YOUR_GAME_NAME YOUR_GAME_VERSION YOUR_APP_ID", "page " }, UniversalAnalyticsHelper.hits);
		Const.runInJapan = true;
		Run("load Game", "frames 1");
		Assert.True(AppCCloud.marqueeShown && Get("Caption-JA").activeSelf && Get("PauseCaption-JA").activeSelf);
		Assert.False(Get("Caption-EN").activeSelf || Get("PauseCaption-EN").activeSelf);
	}

	[Fact]
	public void GoldTubsComeEveryTwoSecondsAndSnacksAboutEveryPointEight() {
		Run("seed 1", "load Game");
		// At x 100 the player is far from spawns at |x| ≤ 3, so no tub or snack reaches it and
		// every spawn stays counted.
		Get("Player").transform.position = new Vector3(100, -3.5f, 0);
		var spawned = Play(610);
		Assert.All(spawned, s => Assert.True(s.at.y == 10 && System.Math.Abs(s.at.x) <= 3));
		// Prepend(0) makes the first gap run from the scene start, so five spawns give six times.
		var goldTubs = spawned.Where(s => s.clone.name.StartsWith("GoldTub")).Select(s => s.time).Prepend(0).ToList();
		var snacks = spawned.Where(s => s.clone.name.StartsWith("Potato")).Select(s => s.time).ToList();
		Assert.Equal(6, goldTubs.Count);
		Assert.All(goldTubs.Skip(1).Select((time, i) => time - goldTubs[i]), gap => Assert.InRange(gap, 2f, 2.02f));
		Assert.All(snacks.Skip(1).Select((time, i) => time - snacks[i]), gap => Assert.InRange(gap, 0.64f, 0.98f));
		Assert.Equal(1.95f, Get<GameController>("GameController").InitialGoldTubTimer, 0.001f);
	}

	[Fact]
	public void SpawnedKindsFollowTheOddsAndTheIntervalStopsAtTheFloor() {
		Run("seed 3", "load Game");
		var controller = Get<GameController>("GameController");
		controller.InitialGoldTubTimer = 0.1f;
		Get("Player").transform.position = new Vector3(100, -3.5f, 0);
		var spawned = Play(1210);
		// Each spawn draws four numbers, the kind first: replaying the seed gives the kinds the odds pick.
		var draws = new System.Random(3);
		// For example, a kind draw of 0.85 names GoldTub_fast for a tub and Potato_3 for a snack.
		var expected = spawned.Select(s => {
			float kind = (float)draws.NextDouble();
			draws.NextDouble(); draws.NextDouble(); draws.NextDouble();
			return s.clone.name.StartsWith("GoldTub")
				? (kind < 0.8f ? "GoldTub_normal" : kind < 0.9f ? "GoldTub_fast" : kind < 0.95f ? "GoldTub_heavy" : "GoldTub_poison")
				: (kind < 0.6f ? "Potato_1" : kind < 0.9f ? "Potato_3" : "Potato_pack");
		}).ToList();
		Assert.Equal(expected, spawned.Select(s => s.clone.name.Replace("(Clone)", "")));
		// Seven names means all four tub kinds and all three snack kinds came up.
		Assert.Equal(7, expected.Distinct().Count());
		Assert.Equal(0.1f, controller.InitialGoldTubTimer);
	}

	[Fact]
	public void TheAxisOrOneFingerOnTheGroundWalksThePlayer() {
		QuietGame();
		var body = Get<Rigidbody2D>("Player");
		var animator = Get<Animator>("Player");
		Run("axis 1", "frames 120");
		Assert.InRange(body.velocity.x, 2.5f, 3.7f);
		Assert.True(animator.GetBool("facingRight") && animator.GetBool("Walk"));
		Run("axis -1", "frames 30");
		Assert.True(body.velocity.x < 0 && !animator.GetBool("facingRight"));
		// The player stands at screen x 640; the ground is below screen y 144.
		float Steer(params string[] commands) {
			// Steer clears the touches and the axis for one frame and puts the player back at rest
			// at x 0. It then applies the commands and runs three frames.
			Run("touch", "axis 0", "frames 1");
			body.transform.position = new Vector3(0, -3.5f, 0);
			body.velocity = new Vector2();
			Run(commands);
			Run("frames 3");
			return body.velocity.x;
		}
		// 700 px is (700 - 640) / 72 ≈ 0.83 units right of the player, and y 100 maps to world y ≈
		// -3.61, inside the ground box.
		Assert.True(Steer("touch 700 100") > 0);
		Assert.True(Steer("touch 580 100") < 0);
		// A touch 20 px right is expected not to steer. Two fingers, or a touch at y 600 (world y
		// ≈ 3.3, above the ground box), also leave the player still.
		Assert.Equal(0, Steer("touch 660 100"));
		Assert.Equal(0, Steer("touch 700 100 700 100"));
		Assert.Equal(0, Steer("touch 700 600"));
		// The axis overrides a touch, and a downed player does not walk.
		Assert.True(Steer("touch 700 100", "axis -1") < 0);
		Assert.Equal(0, Steer("send Player Down", "axis 1"));
	}

	[Fact]
	public void ACaughtSnackScoresWithItsPopupAndSound() {
		var controller = QuietGame();
		var snack = Drop(controller.PotatoPrefab_3, 0, -2);
		Run("frames 3");
		// A nonzero z shows that the falling snack has turned.
		Assert.NotEqual(0, snack.transform.rotation.z);
		Run("frames 25");
		// The boxes meet once the centres are within (1.5 + 0.6) / 2 = 1.05 units in y, that is at
		// snack y -2.45, after about 0.3 s of fall from -2.
		Assert.False(snack);
		Assert.Equal(300, Const.TotalScore);
		Assert.Equal("300", Get<TextMesh>("Score3D").text);
		Assert.Contains("sound SEget", output.ToString());
		var popup = Get("score300(Clone)");
		float y = popup.transform.position.y;
		Run("frames 30");
		Assert.True(popup.transform.position.y > y);
		Run("frames 40");
		Assert.False(popup);
		// Other values show the 100 popup; nothing scores while down or resting, nor on the Frame.
		snack = Drop(controller.PotatoPrefab_pack, 3, 10);
		Run("send GameController AddScore 50");
		Assert.Equal(350, Const.TotalScore);
		Assert.Single(Engine.objects, o => o.name == "score100(Clone)");
		Run("send Player Sleep", "send GameController AddScore 1000", "send Player GetUp", "send Player Down", "send GameController AddScore 1000", "frames 120");
		Assert.False(snack);
		Assert.Equal(350, Const.TotalScore);
	}

	[Fact]
	public void AGoldTubHurtsOncePutsThePlayerDownAndIsRemovedAtTheFrame() {
		var goldTub = Drop(QuietGame().GoldTubPrefab_heavy, 0, -2);
		var body = goldTub.GetComponent<Rigidbody2D>();
		var player = Get<Player>("Player");
		var lifeGauge = Get<LifeGauge>("LifeGauge");
		Run("frames 20");
		Assert.True(player.DownStat && Get<Animator>("Player").GetBool("Down"));
		Assert.Contains("sound SEdown", output.ToString());
		// The heavy tub's damage 2 leaves 3 of the five lamps lit.
		Assert.Equal(3, lifeGauge.playerLife);
		Assert.False(Get("LifeOn5").activeSelf || Get("LifeOn4").activeSelf || !Get("LifeOn3").activeSelf);
		var ouch = Get("ouch(Clone)");
		// Held aside until the player stands, then dropped onto it again.
		body.isKinematic = true;
		goldTub.transform.position = new Vector3(5, 0, 0);
		Run("frames 60");
		Assert.False(ouch);
		Run("frames 70");
		Assert.False(player.DownStat);
		body.isKinematic = false;
		goldTub.transform.position = new Vector3(0, -2, 0);
		Run("frames 60");
		Assert.False(player.DownStat || goldTub);
		Assert.Equal(3, lifeGauge.playerLife);
		// No life is lost while down or resting; damage 3 at 2 lives stops at 0.
		Run("send GameController Down 1", "send GameController Down 1", "frames 130", "send Player Sleep", "send GameController Down 1");
		Assert.Equal(2, lifeGauge.playerLife);
		Run("send Player GetUp", "frames 130", "send GameController Down 3");
		// 2 - 3 would be -1, but the gauge stops at 0 and both remaining lamps go out.
		Assert.Equal(0, lifeGauge.playerLife);
		Assert.False(Get("LifeOn2").activeSelf || Get("LifeOn1").activeSelf);
		Assert.DoesNotContain("Exception", output.ToString());
	}

	[Fact]
	public void NoLivesLeftEndsTheGameOnceThePlayerHasBeenDownASecond() {
		Const.runInJapan = true;
		QuietGame();
		var bgm = Get<AudioSource>("GameController");
		Run("send GameController Down 5");
		Assert.True(Const.isGameOver);
		// The scene changes between 55 and 65 frames after the fatal Down, with the music and the
		// marquee running until then.
		Run("frames 55");
		Assert.Equal("Game", Engine.scene);
		Assert.True(bgm.isPlaying && AppCCloud.marqueeShown);
		Run("frames 10");
		Assert.Equal("GameOver", Engine.scene);
		Assert.False(bgm.isPlaying || AppCCloud.marqueeShown);
	}
}
