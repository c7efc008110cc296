/*
 * Shows the static interstitial when the app resumes, if the last ad ended more than 3000
 * timestamp units ago, enough levels are finished and that interstitial is loaded.
 */
using UnityEngine;

public class AppStatusController : MonoBehaviour {
	public static AppStatusController instance;

	static AppStatusController () {
		GameObject appStatusController = new GameObject ("AppStatusController");
		instance = appStatusController.AddComponent<AppStatusController> ();
		DontDestroyOnLoad (appStatusController);
	}

	void Start () {
		
	}

	void OnApplicationPause (bool pauseStatus) {
		Log.i ("OnApplicationPause " + pauseStatus);
		if (!pauseStatus) {
			StartCoroutine (CoroutineHelper.StartCoroutineDelay (.25f, delegate {
				long time = Timestamp.getTimestamp() - AdsManager.instance.adsFinishTime;
				// For example, adsFinishTime 10000 and a resume check at 12500 give 2500, which is
				// not over 3000, so no ad is shown.
				if ( time > 3000 
					&& GameDataManager.instance.getFinishLevelsCount() >= GameConfig.show_ad_min_level
					&& AdsManager.instance.isInterstitialValid(AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID) ) {
					AdsManager.instance.interstitialAds (AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID, null);
				}
			}));
		}
	}
}
