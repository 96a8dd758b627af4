/*
 * Runs the main play scene: each frame it counts down the spawn timers, reads touch or keyboard
 * input, drops random gold tubs and potatoes from above, and slowly shortens the gold-tub
 * interval. Score, life loss, pause and level changes go through private handlers. These handlers
 * update the shared Const fields, the 3D score text, the life gauge and the audio source. Start
 * resets the score and timers and caches the TextMesh that SetScore writes to. Game over and
 * leaving for the menu both hide the marquee ad and load another scene.
 */
using UnityEngine;

/// <summary>
/// ゲームオブジェクトを制御
/// </summary>
public class GameController : MonoBehaviour {
	
	public int playerLife = 5;
	public Player player;
	// 金玉object
	private GameObject GoldTubPrefab;
	public GameObject GoldTubPrefab_normal;
	public GameObject GoldTubPrefab_fast;
	public GameObject GoldTubPrefab_heavy;  
	public GameObject GoldTubPrefab_poison;
	// ポテトobject
	private GameObject PotatoPrefab;
	public GameObject PotatoPrefab_1;
	public GameObject PotatoPrefab_3;
	public GameObject PotatoPrefab_pack;
	// エフェクト
	private GameObject getPrefab;
	public GameObject score100;
	public GameObject score300;
	public GameObject score1000;
	public GameObject Score;
	public GameObject PauseButton;
	public GameObject pauseCloud;
	// ライフゲージ
	public LifeGauge lifeGauge;
	// 出現間隔
	public float InitialGoldTubTimer = 2.0f;
	/// <summary>
	/// Each difficulty step subtracts this from InitialGoldTubTimer; going from 2.0 down to the 0.1
	/// floor takes 38 steps, about 380 seconds at one step per 10 seconds.
	/// </summary>
	private float InitialGoldTubTimer_Delta = 0.05f;
	private float InitialIntervalTimer = 10.0f;
	private float InitialIntervalTimerMin = 0.1f;
	public float InitialPotatoTimer = 0.8f;
	/// <summary>
	/// Multiplies the gold-tub interval; ToggleLevel switches it between 1 and 0.5, and 0.5 doubles
	/// the spawn rate.
	/// </summary>
	private float IntervalCoef = 1;
	// ユーザ入力
	private float inputH;
	private float inputV;
	// マウス変数
	public Camera myCamera;
	private Ray ray;
	private RaycastHit hit; 

	
	private float GoldTubTimer;
	private float IntervalTimer;
	private float PotatoTimer;
	
	
	// 以下スコアに関する設定
	public GameObject ThreeDScore;
	private TextMesh TMscore;
	public GUIText GUIDebug;

	AppCCloud appCCloud = null;

	// サウンド
	public AudioClip SEget;
	public AudioClip SEdown;
	public AudioClip BGM;
	
	void Awake ()
	{
		appCCloud = new AppCCloud()
			.SetMK_iOS("YOUR_MEDIA_KEY")
			.On(AppCCloud.API.Ad)
			.Start();

		// The marquee ad is shown only when runInJapan is set, and both hide calls below check the
		// same flag.
		if (Const.runInJapan) {
			appCCloud.Ad.ShowMarqueeView(AppCCloud.Vertical.Vertical1);
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Start () {
		UniversalAnalyticsHelper.Settings("UA-XXXXXXXX-X", Const.gameName, Const.gameVersion, Const.gameAppId);
		UniversalAnalyticsHelper.LogPage(string.Empty);

		// ポーズ解除時の調整
		pauseCloud.SetActive(true);

		// 言語切替
		i18nCaptions();

		// pauseCloud is switched on just before i18nCaptions because FindGameObjectsWithTag
		// returns only active objects, so its tagged captions get switched too; it is hidden again
		// here.
		pauseCloud.SetActive(false);

		// ゲームオーバーだったら解除する
		Const.isGameOver = false;

		// SetScore writes through this cached TextMesh, so it must be set before the first
		// SetScore call below.
		TMscore = (TextMesh)ThreeDScore.GetComponent(typeof(TextMesh));
		// スコアをリセットする。
		Const.TotalScore = 0;
		// 初期スコアを表示する。
		SetScore(Const.TotalScore);
		GoldTubTimer = InitialGoldTubTimer;
		PotatoTimer = InitialPotatoTimer;
		IntervalTimer = InitialIntervalTimer;

		GetComponent<AudioSource>().clip = BGM;
		GetComponent<AudioSource>().loop = true;
		GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// 言語を切り替える
	/// </summary>
	void i18nCaptions() {
		var jaObjects = GameObject.FindGameObjectsWithTag("Lang-JA");
		var enObjects = GameObject.FindGameObjectsWithTag("Lang-EN");
		foreach(var jaObject in jaObjects) {
			jaObject.SetActive(Const.runInJapan);
		}
		foreach(var enObject in enObjects) {
			enObject.SetActive(!Const.runInJapan);
		}
	}
	
	/// <summary>
	/// 更新(毎フレーム呼び出される)
	/// </summary>
	void Update () {

		// スポーンタイマーの更新
		GoldTubTimer -= Time.deltaTime;
		// The spawn timers keep counting during a pause, but TogglePause sets timeScale to 0,
		// which makes deltaTime 0.
		PotatoTimer -= Time.deltaTime;

		// 毎フレームユーザ入力の受取を行う
		UserInput();

		// ポーズしていたら下記処理を行わない
		if(Const.isPaused == true)
		{
			// UserInput has already run at this point, so the game-over checks still happen while
			// paused; only spawning and the difficulty clock are held.
			return;
		}

		// 金玉の生成
		if (GoldTubTimer <= 0 )
		{
			float randomPrefabType = Random.value;
			// The thresholds give 80% normal, 10% fast, 5% heavy and 5% poison; for example, 0.92
			// picks heavy.
			if (randomPrefabType < 0.8f) {
				GoldTubPrefab = GoldTubPrefab_normal;
			} else if (randomPrefabType < 0.9f) {
				GoldTubPrefab = GoldTubPrefab_fast;
			} else if (randomPrefabType < 0.95f) {
				GoldTubPrefab = GoldTubPrefab_heavy;
			} else {
				GoldTubPrefab = GoldTubPrefab_poison;
			}

			// Spawns at a random x in [-3, 3] at height 10, tilted about the Z axis by the random
			// z component.
			GameObject SpawnObj = (GameObject)Instantiate(
				GoldTubPrefab,
				new Vector3(Random.Range(-3.0f, 3.0f), 10.0f, 0),
				// ランダム回転を加える。
				new Quaternion(0.0f, 0.0f, Random.Range(-1.0f, 1.0f), 1.0f));
			// The prefab must carry a Rigidbody2D for this random spin.
			SpawnObj.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-5f, 5f));
			
			// The interval is read again on each reset, so difficulty steps and ToggleLevel take
			// effect from the next spawn; for example, a 1.5 s base with coefficient 0.5 gives
			// 0.75 s.
			GoldTubTimer = InitialGoldTubTimer * IntervalCoef;
		}
		
		// ポテトの生成
		if (PotatoTimer <= 0 )
		{
			float randomPrefabType = Random.value;
			// Gives 60% single, 30% triple and 10% pack.
			if (randomPrefabType < 0.6f) {
				PotatoPrefab = PotatoPrefab_1;
			} else if (randomPrefabType < 0.9f) {
				PotatoPrefab = PotatoPrefab_3;
			} else {
				PotatoPrefab = PotatoPrefab_pack;	
			}

			Instantiate(
				PotatoPrefab,
				new Vector3(Random.Range(-3.0f, 3.0f), 10.0f, 0),
				// ランダム回転を加える。
				new Quaternion(0.0f, 0.0f, Random.Range(-0.4f, 0.2f), 1.0f));
			
			// Adds ±20% jitter: with the default 0.8 s base, the next potato comes after 0.64 to
			// 0.96 s.
			PotatoTimer = InitialPotatoTimer * Random.Range(0.8f, 1.2f);
		}

		// This timer is reduced after the pause check, so the difficulty clock stops while paused
		// whatever timeScale is.
		IntervalTimer -= Time.deltaTime;
		if (IntervalTimer <= 0) {
			// 時間経過で金玉の出現数が増えていく
			InitialGoldTubTimer -= InitialGoldTubTimer_Delta;
			// The clamp keeps the interval from going below 0.1 s.
			if (InitialGoldTubTimer < InitialIntervalTimerMin) {
				InitialGoldTubTimer = InitialIntervalTimerMin;
			}
			IntervalTimer = InitialIntervalTimer;
		}
	}
	
	/// <summary>
	/// ユーザーからの入力を受け取る
	/// </summary>
	private void UserInput()
	{
		//	プレイヤーの動く方向をリセット
		inputH = 0f;
		
		// ゲームオーバーであれば終了
		if( (Const.isGameOver == true) && (player.DownTimer < 1.0f) )
		{
			// The scene change waits until player.DownTimer drops below 1; until then this check
			// runs again every frame.
			MakeGameOver();
		}
		
		// ゲームオーバーであれば終了
		if(Const.isGameOver == true)
		{
			return;
		}

		// Running out of life also ends the game, with the same DownTimer wait.
		if( (lifeGauge.playerLife <= 0) && (player.DownTimer < 1.0f) )
		{
			MakeGameOver();
		}
		//入力の受取
		
		// ポーズしていたら終了
		if(Const.isPaused == true)
		{
			return;
		}
		
		// Only a single-finger touch steers; with two or more fingers, inputH stays 0 unless a key
		// is held.
		if( Input.touchCount == 1 ) {
		
			Touch t = Input.touches[0];

		//タッチ位置からのレイキャストを作成
		ray = myCamera.ScreenPointToRay( t.position );
		 
		//レイを投射して情報を受け取る
		// Only touches that hit the 3D ground collider steer the player.
		if( Physics.Raycast( ray.origin, ray.direction, out hit, Mathf.Infinity ) && hit.collider.gameObject.name == "Ground3D_forControl" )
		{
			 // Projects the player's position into screen pixels so it can be compared with the
			 // touch point.
			 Vector2 wPos = myCamera.WorldToScreenPoint( player.transform.position);  
			 Vector2 vec2 = Input.GetTouch( 0 ).position;
			 
			 // Leaves a 30-pixel dead zone around the player: with the player at x=200, a touch at
			 // 240 moves right and a touch at 215 leaves inputH at 0.
			 if( vec2.x > wPos.x + 30f )
			 {
				  inputH = 1;
			 }
			 else if( vec2.x < wPos.x - 30f )
			 {
				  inputH = -1;
			 }
		}

}
		float keyInputH = Input.GetAxis("Horizontal");
		// Any nonzero keyboard axis overrides the touch direction.
		if (keyInputH != 0) {
			inputH = keyInputH;
		}
		
		// Sends 0 as well, which is how the player is told to stop walking.
		player.SendMessage("Walk", inputH); 
	}
	
	/// <summary>
	/// BGMをポーズ/解除する
	/// </summary>
	private void PauseBGM()
	{
		if(Const.isPaused == true)
		{
			// TogglePause flips isPaused before calling this, so the flag already holds the new
			// state.
			GetComponent<AudioSource>().Pause();
		}
		else
		{
			GetComponent<AudioSource>().Play();			
		}
	}

	/// <summary>
	/// スコアを発表する
	/// </summary>
	/// <param name='score'>
	/// Score.
	/// </param>
	private void AddScore( int score ) 
	{
		// ダウン時はスコアを発表しない
		if( (player.DownStat == true) || (player.RestStat == true) )
		{
			// Points collected while the player is down or resting are dropped, with no sound or
			// popup.
			return;
		}
		GetComponent<AudioSource>().PlayOneShot(SEget);
		Const.TotalScore += score;
		SetScore( Const.TotalScore );

		// Only 1000 and 300 have their own popups; any other amount shows the 100 popup.
		switch (score) {
		case 1000:
			getPrefab = score1000;
			break;
		case 300:
			getPrefab = score300;
			break;
		default:
			getPrefab = score100;
			break;
		}
		// Places the popup one unit above the player at z -1.
		Vector3 pos = new Vector3(player.transform.position.x, player.transform.position.y + 1, -1);
		Instantiate( getPrefab, pos, transform.rotation);
	}
	
	/// <summary>
	/// スコアの表示を設定する
	/// </summary>
	/// <param name='score'>
	/// Score.
	/// </param>
	private void SetScore( int score )
	{
		TMscore.text = score.ToString();
	}

	/// <summary>
	/// ダウン処理
	/// </summary>
	private void Down(int lifeCnt)
	{
		GetComponent<AudioSource>().PlayOneShot(SEdown);
	
		// LoseLife runs before "Down" is sent, so its DownStat/RestStat check sees the player's
		// state from before this hit.
		LoseLife(lifeCnt);
		
		player.SendMessage("Down");
	}
	/// <summary>
	/// ライフを減らす
	/// </summary>
	/// <param name='lifeCnt'>
	/// Life count.
	/// </param>
	private void LoseLife(int lifeCnt)
	{
		// ダウン時はライフを減らすのをキャンセルする
		if( (player.DownStat == true) || (player.RestStat == true) )
		{
			return;
		}
		
		// The life gauge holds the count that UserInput checks for game over.
		lifeGauge.SendMessage("decrement",lifeCnt);
	}
	
	private void MakeGameOver() {
		if (Const.runInJapan) {
			appCCloud.Ad.HideMarqueeView();
		}

		// Const.TotalScore is not reset here; the GameOver scene reads it.
		GetComponent<AudioSource>().Stop();
		Application.LoadLevel("GameOver");
	}


	private void ToggleLevel() {
		// Exact comparisons hold because only 1, 0.5 and 1.5 are ever assigned. The new
		// coefficient applies from the next gold-tub interval.
		IntervalCoef = IntervalCoef == 1f ? 0.5f : 1f;
		// The pitch toggles between 1 and 1.5.
		GetComponent<AudioSource>().pitch = GetComponent<AudioSource>().pitch == 1 ? 1.5f : 1;
	}

	/// <summary>
	/// ポーズ/解除する
	/// </summary>
	private void TogglePause() {
		Const.isPaused = !Const.isPaused;
		// A timeScale of 0 makes Time.deltaTime 0, which freezes physics and the spawn timers.
		Time.timeScale = Const.isPaused ? 0f : 1f;
		pauseCloud.SetActive(Const.isPaused);
		PauseBGM();
	}

	private void PauseToMenu() {
		UniversalAnalyticsHelper.LogEvent(string.Empty, "Click", "Title", string.Empty);

		if (Const.runInJapan) {
			appCCloud.Ad.HideMarqueeView();
		}

		// isPaused and timeScale are reset before leaving because Const fields and Time.timeScale
		// persist across scene loads.
		Const.isPaused = false;
		Time.timeScale = 1f;
		Application.LoadLevel("start");
	}
}
