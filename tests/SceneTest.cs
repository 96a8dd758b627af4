using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the scenes as example/ builds them, with the example's commands.
public abstract class SceneTest {
	protected readonly StringWriter output = new StringWriter();

	protected SceneTest() {
		Scenes.Register();
		Console.SetOut(output);
		Const.runInJapan = Const.isPaused = Const.isGameOver = false;
		Time.timeScale = 1;
		Input.axes.Clear();
		Input.keys.Clear();
		Input.touches = new Touch[0];
		Run("platform LinuxPlayer", "screen 1280 720");
		AppCCloud.marqueeShown = false;
		AdfurikunUtility.instance.shownBanners.Clear();
		UniversalAnalyticsHelper.hits.Clear();
	}

	protected static void Run(params string[] lines) {
		foreach (var line in lines) Program.Run(line);
	}

	protected static GameObject Get(string name) {
		return Engine.objects.First(o => o.name == name);
	}

	protected static T Get<T>(string name) where T : Component {
		return Get(name).GetComponent<T>();
	}

	// The game scene with nothing spawning, as set in the inspector.
	protected static GameController QuietGame() {
		Run("load Game");
		var controller = Get<GameController>("GameController");
		controller.InitialGoldTubTimer = controller.InitialPotatoTimer = 100;
		Run("frames 1");
		return controller;
	}

	// Runs frames one by one; returns each clone that appeared, with the time and place it was first seen.
	protected static List<(GameObject clone, float time, Vector3 at)> Play(int frames) {
		var seen = new List<(GameObject clone, float time, Vector3 at)>();
		var old = Engine.objects.ToList();
		for (int i = 1; i <= frames; i++) {
			Engine.Frame(1 / 60f);
			seen.AddRange(Engine.objects.Where(o => o.name.EndsWith("(Clone)") && !old.Contains(o) && !seen.Any(s => s.clone == o)).Select(o => (o, i / 60f, o.transform.position)).ToList());
		}
		return seen;
	}
}
