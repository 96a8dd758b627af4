// The scenes as the Unity editor's scene files would hold them, built on the engine stand-in.
using UnityEngine;

/// <summary>
/// Each builder creates its objects straight into Engine.objects, and their scripts get Awake and
/// Start on the next Engine.Frame.
/// </summary>
public static class Scenes {
	public static void Register() {
		// The scene table ignores case, so "load game" also finds this builder.
		Engine.scenes["Start"] = Title;
		Engine.scenes["Game"] = Game;
		Engine.scenes["GameOver"] = GameOver;
	}

	static void Title() {
		var root = new GameObject("UIRoot");
		root.AddComponent<UIRoot>();
		root.AddComponent<UIRootScale>();
	}

	static void Game() {
		// The camera sits at z -10 and looks along +z. With the default orthographic size 5 and a
		// 720 px screen, one unit is 72 px.
		var camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
		var ground = new GameObject("Ground3D_forControl");
		ground.transform.position = new Vector3(0, -4, 0);
		// This 3D box exists only for the touch ray. It spans x -10 to 10 and y -5 to -3, and the
		// 2D physics step does not see it.
		ground.AddComponent<Collider>().size = new Vector3(20, 2, 1);
		var frame = new GameObject("Frame");
		frame.transform.position = new Vector3(0, -6, 0);
		// The Frame is a 40-wide 2D box with no body, so it registers touches only with objects
		// that have a body, such as things falling below the ground.
		frame.AddComponent<Collider2D>().size = new Vector2(40, 1);

		var lifeGauge = new GameObject("LifeGauge").AddComponent<LifeGauge>();
		lifeGauge.LifeOn1 = Child("LifeOn1", lifeGauge.gameObject);
		lifeGauge.LifeOn2 = Child("LifeOn2", lifeGauge.gameObject);
		lifeGauge.LifeOn3 = Child("LifeOn3", lifeGauge.gameObject);
		lifeGauge.LifeOn4 = Child("LifeOn4", lifeGauge.gameObject);
		lifeGauge.LifeOn5 = Child("LifeOn5", lifeGauge.gameObject);

		var body = new GameObject("Player").AddComponent<Rigidbody2D>();
		body.transform.position = new Vector3(0, -3.5f, 0);
		// With no gravity the player stays on its line. Drag 5 divides its velocity by 1.1 at each
		// 0.02 s physics step.
		body.gravityScale = 0;
		body.drag = 5;
		// A 1 by 1.5 box centred at y -3.5 puts the player's top edge at y -2.75.
		body.gameObject.AddComponent<Collider2D>().size = new Vector2(1, 1.5f);
		body.gameObject.AddComponent<Animator>();
		body.gameObject.AddComponent<SpriteRenderer>();
		var player = body.gameObject.AddComponent<Player>();
		player.lifeGauge = lifeGauge;
		player.ouchPrefab = Effect<ouch>("ouch");
		player.asleepRight = Sprites("asleepRight");
		player.asleepLeft = Sprites("asleepLeft");

		// The AudioSource sits on the same object as the controller, where GetComponent finds it.
		var controller = new GameObject("GameController").AddComponent<AudioSource>().gameObject.AddComponent<GameController>();
		controller.player = player;
		controller.lifeGauge = lifeGauge;
		controller.myCamera = camera;
		// The arguments are damage and gravity scale: the heavy tub does 2 damage and accelerates
		// 1.5 times as fast.
		controller.GoldTubPrefab_normal = GoldTub("GoldTub_normal", 1, 1);
		controller.GoldTubPrefab_fast = GoldTub("GoldTub_fast", 1, 2);
		controller.GoldTubPrefab_heavy = GoldTub("GoldTub_heavy", 2, 1.5f);
		controller.GoldTubPrefab_poison = GoldTub("GoldTub_poison", 3, 1);
		controller.PotatoPrefab_1 = Potato("Potato_1", 100);
		controller.PotatoPrefab_3 = Potato("Potato_3", 300);
		controller.PotatoPrefab_pack = Potato("Potato_pack", 1000);
		controller.score100 = Effect<get>("score100");
		controller.score300 = Effect<get>("score300");
		controller.score1000 = Effect<get>("score1000");
		controller.ThreeDScore = new GameObject("Score3D");
		controller.ThreeDScore.AddComponent<TextMesh>();
		controller.ThreeDScore.AddComponent<Renderer>();
		controller.ThreeDScore.AddComponent<RenderFast>();
		Child("Score3D_shadow", controller.ThreeDScore).AddComponent<Renderer>();
		controller.PauseButton = new GameObject("PauseButton");
		controller.pauseCloud = new GameObject("pauseCloud");
		// The pause captions are children of pauseCloud, so hiding the cloud also takes them out
		// of the hierarchy. The Caption pair below has no parent.
		Captions("PauseCaption", controller.pauseCloud);
		controller.pauseCloud.SetActive(false);
		Captions("Caption", null);
		controller.SEget = new AudioClip { name = "SEget" };
		controller.SEdown = new AudioClip { name = "SEdown" };
		controller.BGM = new AudioClip { name = "BGM" };
	}

	static void GameOver() {
		// global:: is needed because inside this method the name GameOver means the method, not
		// the script type.
		var gameOver = new GameObject("GameOver").AddComponent<AudioSource>().gameObject.AddComponent<global::GameOver>();
		gameOver.BGMgameover = new AudioClip { name = "BGMgameover" };
		gameOver.stars = new GameObject("stars");
		new GameObject("LabelScore").AddComponent<UILabel>();
		Captions("Caption", null);
		new GameObject("Help").AddComponent<Help>();
	}

	static GameObject Child(string name, GameObject parent) {
		var child = new GameObject(name);
		// Setting parent also adds the child to the parent's children list, which Copy and
		// Engine.Disable walk.
		child.transform.parent = parent.transform;
		return child;
	}

	static Sprite[] Sprites(string name) {
		return new[] { new Sprite { name = name + 0 }, new Sprite { name = name + 1 }, new Sprite { name = name + 2 } };
	}

	static void Captions(string name, GameObject parent) {
		foreach (var language in new[] { "JA", "EN" }) {
			// Each copy is tagged by language, e.g. PauseCaption-EN gets the tag Lang-EN.
			var caption = new GameObject(name + "-" + language) { tag = "Lang-" + language };
			caption.transform.parent = parent?.transform;
		}
	}

	static GameObject GoldTub(string name, int damage, float gravity) {
		// Passing prefab true keeps the tub out of Engine.objects; only Instantiate copies, named
		// with "(Clone)", enter the scene.
		var goldTub = new GameObject(name, true);
		goldTub.AddComponent<Rigidbody2D>().gravityScale = gravity;
		goldTub.AddComponent<Collider2D>().size = new Vector2(0.8f, 0.8f);
		goldTub.AddComponent<GoldTub>().damageCnt = damage;
		return goldTub;
	}

	static GameObject Potato(string name, int score) {
		var potato = new GameObject(name, true);
		potato.AddComponent<Rigidbody2D>();
		potato.AddComponent<Collider2D>().size = new Vector2(0.6f, 0.6f);
		potato.AddComponent<Potato>().score = score;
		return potato;
	}

	static GameObject Effect<T>(string name) where T : Component, new() {
		var effect = new GameObject(name, true);
		effect.AddComponent<T>();
		return effect;
	}
}
