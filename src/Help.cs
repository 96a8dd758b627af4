/*
 * Runs the help panel: on Android, the Home, Escape or Menu key deactivates it, and deactivating
 * it hides banner 0 and logs analytics.
 */
using UnityEngine;

public class Help : MonoBehaviour {

	void OnDisable() {
		AdfurikunUtility.instance.hideBannerAd(0);

		UniversalAnalyticsHelper.LogEvent("Help", "Click", "Title", string.Empty);
		UniversalAnalyticsHelper.LogPage(string.Empty);
	}

	void Update() {
		if( Application.platform == RuntimePlatform.Android )
		{
		
			if(	Input.GetKey(KeyCode.Home)
			   || Input.GetKey(KeyCode.Escape)
			   || Input.GetKey(KeyCode.Menu) )
			{
				gameObject.SetActive(false);
			}
		}
	}
}
