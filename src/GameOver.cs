/*
 * Runs the game-over scene: it sets up the ad and Everyplay services and shows a banner. It
 * switches captions by language, plays the game-over clip, and shows Const.TotalScore and submits
 * it to a leaderboard. Ranking opens the leaderboard view and Title returns to the title scene.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {

	AppCCloud appCCloud;
	
	public AudioClip BGMgameover;
	public GameObject stars;

	void Awake ()
	{
		appCCloud = new AppCCloud()
			.SetMK_iOS("YOUR_MEDIA_KEY")
			.On(AppCCloud.API.Everyplay)
			.On(AppCCloud.API.Ad)
			.Start();

		// Help hides this same banner, index 0, when it is disabled.
		AdfurikunUtility.instance.showBannerAd(0);
	}
	
	void Start () {
		i18nCaptions();
		stars.SetActive(true);

		UniversalAnalyticsHelper.Settings("UA-XXXXXXXX-X", Const.gameName, Const.gameVersion, Const.gameAppId);
		UniversalAnalyticsHelper.LogPage(string.Empty);

		GetComponent<AudioSource>().PlayOneShot(BGMgameover);

		var label = UnityEngine.GameObject.Find("LabelScore").GetComponent<UILabel>();
		label.text = Const.TotalScore.ToString();

		// Submits the same value that LabelScore shows.
		appCCloud.Gamers.SetLeaderBoard(697, Const.TotalScore);
	}
	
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
	
	void Ranking() {
		appCCloud.Gamers.OpenGamersView();
	}

	void Title()
	{
		stars.SetActive(false);
		Application.LoadLevel("Start");
	}
}
