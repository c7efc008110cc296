using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The launch, once per process: registers the two scenes and the prefabs, makes the SDK and data
/// init calls, then opens the scene START_SCENE names (default Start; the tools: ScreenShot, demo_menu).
/// </summary>
public static class GameStart
{
	static bool launched;

	public static void Launch()
	{
		if (launched)
		{
			return;
		}
		launched = true;

		EngineHost.RegisterScene("Start", StartSceneBuilder.Build);
		EngineHost.RegisterScene("game", ToolScenes.Game);
		ToolScenes.Register();
		LevelPrefabs.Register();
		StartSceneBuilder.RegisterPrefabs();

		AdsManager.instance.init(AdsHelper.ADMOB_APP_ID);
		AdsManager.instance.initBanner(AdsHelper.ADMOB_BANNER_ID);
		AdsManager.instance.addInterstitialId(AdsHelper.ADMOB_INTERSTITIAL_ID);
		AdsManager.instance.addInterstitialId(AdsHelper.ADMOB_BACK_UP_INTERSTITIAL_ID);
		AdsManager.instance.addInterstitialId(AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID);
		AdsManager.instance.addRewardedVideoId(AdsHelper.ADMOB_REWARDVIDEO_ID);
		AdsManager.instance.addAdmobNativeAd(AdsHelper.ADMOB_NATIVE_ID);
		AdsManager.instance.userTurnOffAds = !GameDataManager.instance.adsValid();

		FirebaseManager.instance.init();
		FirebaseRemoteConfig.instance.init();
		IAPManager.instance.init();

		GameDataManager.InitOrderTable(FirebaseRemoteConfig.instance.getLevelOrder());
		if (!GameDataManager.instance.didInitDataForShopSys())
		{
			GameDataManager.instance.initDataForShopSys();
			GameDataManager.instance.finishInitDataForShopSys();
		}

		// Its static constructor creates the object that shows an ad on return to the app.
		AppStatusController status = AppStatusController.instance;

		SceneManager.LoadScene(System.Environment.GetEnvironmentVariable("START_SCENE") ?? "Start");
	}
}
