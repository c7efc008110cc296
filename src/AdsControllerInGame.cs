/*
 * Decides when to show full-screen and native ads during play, based on game events registered in
 * Awake and removed in OnDestroy. Fails and resets go to dealAds. That method applies the ad
 * policy named by remote config and reports whether an interstitial was requested. For a regular
 * win, two separate events report the dialog popups and the treasure box result. Only after both
 * have arrived does the code choose between the interstitial, the static interstitial and a native
 * ad. The counter and timestamps are static, so ad pacing carries over between scene loads and
 * instances of this controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EasyMessageSystem;
using StartScene;
using LevelType = LevelDes.LevelType;

public class AdsControllerInGame : MonoBehaviour {

	public GameObject[] winElesInWinDialog;
	public RectTransform nativeContainer;
	public RectTransform nativeAdsPosition;
	public AdmobNativePanel admobNativePanel;

	/// <summary>
	/// Set when an AdMob or Facebook native ad is put on screen; read on destroy so that only the
	/// kind that was used gets reloaded.
	/// </summary>
	bool didAdmobNativeShow;

	bool didFBNativeShow;

	bool didShowInterstitialAds;

	/// <summary>
	/// Null until the dialogs event arrives; likewise a box status of -1 marks the box result as
	/// not yet reported.
	/// </summary>
	Dictionary<string, bool> popupStatusInWindialog = null;
	int boxStatusInWinDialog = -1;

	/// <summary>
	/// Counts calls toward the next interstitial in the default and second policies and is reset to
	/// 0 when one is shown.
	/// </summary>
	static int adsCounter;

	static long levelBeginTimeAfterLastAds = -1; // 总关卡超过min level后，上次开始关卡的时间

	/// <summary>
	/// In the second policy this is the timer start for fails and resets (-1 when not started); in
	/// the third it is the time of the last interstitial, in seconds.
	/// </summary>
	static long lastAdsShowTime = -1;
	
	/// <summary>
	/// Layout height saved before the native container is enlarged, so a failed AdMob show can put
	/// it back.
	/// </summary>
	float originNativeAdFlexibleHeight;

	private void Awake()
	{
		EventManager.instance.register("gamecontroller_start", onGameBegin);
		EventManager.instance.register("gamecontroller_after_win", afterGameWin);
		EventManager.instance.register("gamecontroller_after_fail", afterGameFail);
		EventManager.instance.register("gamecontroller_reset", onGameReset);
		EventManager.instance.register("gameuicontroller_finish_handle_dialogs", popupDialogInWinDialogListener);
		EventManager.instance.register("windialog_finish_handle_box", boxInWinDialogListener);
	}

	void Start() {

	}

	private void onGameBegin(EventMessage msg) {
		AdsManager.instance.setBannerVisiable(false);

		// Records the start of the first level begun after the last ad; later starts leave it
		// alone because the stored time is then no longer older than lastAdsShowTime. With both at
		// -1 the test fails and -1 stays, so the third policy's first wait is met at once.
		if(GameDataManager.instance.getFinishLevelsCount() >= GameConfig.show_ad_min_level && levelBeginTimeAfterLastAds < lastAdsShowTime) {
			levelBeginTimeAfterLastAds = Timestamp.getTimestamp() / 1000;
		}
	}

	private void afterGameWin(EventMessage msg) {
		LevelType levelType = msg.getParam<LevelType>();
		// Only daily-challenge wins are handled here; if no interstitial was requested, the static
		// one is tried instead.
		if(levelType == LevelType.DailyChallenge) {
			bool success = dealAds(true, false, false);
			if(!success) {
				handleStaticAds();
			}
		}
	}

	private void popupDialogInWinDialogListener(EventMessage msg) {
		// Either win-dialog listener may fire first; each stores its half and then checks whether
		// both halves are present.
		popupStatusInWindialog = msg.getParam<Dictionary<string, bool>>();
		checkDidWinDialogPopupFinish();
	}

	private void boxInWinDialogListener(EventMessage msg) { // 得到开宝箱的信息
		bool didBoxOpen = msg.getParam<bool>();
		if(didBoxOpen) {
			boxStatusInWinDialog = 1; // 开宝箱
		} else {
			boxStatusInWinDialog = 0; // 没宝箱或者没开
		}
		checkDidWinDialogPopupFinish();
	}

	private void checkDidWinDialogPopupFinish() { // 检查确认弹窗是否结束
		if(popupStatusInWindialog == null || boxStatusInWinDialog == -1) {
			return;
		}
		onWinDialogAllPopupFinish();
	}

	private void onWinDialogAllPopupFinish() {
		// The dictionary must contain this key, or the indexer throws KeyNotFoundException.
		if(!popupStatusInWindialog["MessageSystemParams-RatingPopupStatus"]) { // 评分窗open弹出时不弹广告
			didShowInterstitialAds = dealAds(true, false, false);
		}
		
		// The static interstitial is tried whenever no regular one was requested, whether the
		// rating popup skipped it or the policy declined.
		if(!didShowInterstitialAds) {
			handleStaticAds();
		}

		handleNativeAds();
	}

	private void handleNativeAds(){
		if(!canShowNativeAd()) {
			return;
		}

		// The Facebook panel is preferred when loaded and AdMob is the fallback; the container is
		// enlarged before the adjust methods read its size.
		if(FBNativePanel.instance.didAdsLoaded) {
			makeNativeContainerBigIfNeed();
			hideWinElesBacauseOfNativeAds();
			FBNativePanel.instance.show();
			adjustFBNativeAdsPanel();
			didFBNativeShow = true;
		} else if(AdsManager.instance.unifiedNativeAdLoaded) {
			makeNativeContainerBigIfNeed();
			// Set before showing, so even if show throws, leaving the scene still requests a fresh
			// AdMob ad.
			didAdmobNativeShow = true;

			try
			{
				admobNativePanel.gameObject.SetActive(true);
                adjustAdmobNativeAdsPanel();
				admobNativePanel.show(AdsManager.instance.admobNativeAd);
			}
			catch (Exception)
			{
				Log.i("Android Native Ad Error!");
				admobNativePanel.gameObject.SetActive(false);
				restoreNativeContainerSizeIfNeed();
			}
		}
	}

	/// <summary>
	/// Blocked by remote config, by the user's ad opt-out, by an interstitial just requested, by
	/// any popup reported true, or by an opened box (status 1). popupStatusInWindialog is non-null
	/// here because this runs only after both win-dialog events.
	/// </summary>
	private bool canShowNativeAd() {
		if(!FirebaseRemoteConfig.instance.isNativeAdsEnable() || AdsManager.instance.userTurnOffAds) {
			return false;
		}

		if(didShowInterstitialAds) {
			return false;
		}

		bool loadedPopup = false;
		foreach(string key in popupStatusInWindialog.Keys) {
			loadedPopup = loadedPopup || popupStatusInWindialog[key];
		}
		if(loadedPopup || boxStatusInWinDialog != 0) {
			return false;
		}

		return true;
	}

	private void adjustAdmobNativeAdsPanel() {
		Vector2 containerSize = new Vector2(nativeContainer.sizeDelta.x, nativeContainer.sizeDelta.y);
		
		Vector2 adSize = new Vector2(admobNativePanel.GetComponent<RectTransform>().sizeDelta.x, admobNativePanel.GetComponent<RectTransform>().sizeDelta.y);
		
		// Fits the panel inside the container keeping its aspect ratio. If the ad would be too
		// wide at full container height, it fits the width at 95%; otherwise it fits the height.
		// Example: container 600x400 and ad 500x300 give 500*400/300 ≈ 667 > 600, so the scale is
		// 600/500*0.95 = 1.14.
		if(adSize.x * (containerSize.y / adSize.y) > containerSize.x) {
			admobNativePanel.GetComponent<RectTransform>().localScale = Vector3.one * (1.0f * containerSize.x / adSize.x) * 0.95f;
		} else {
			admobNativePanel.GetComponent<RectTransform>().localScale = Vector3.one * (1.0f * containerSize.y / adSize.y);
		}

		// Places the panel at the container's position converted into the local space of the
		// object named "Canvas"; with no such object this throws.
		Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
		var localPos = canvas.transform.InverseTransformPoint(nativeContainer.transform.position);
		admobNativePanel.GetComponent<RectTransform>().anchoredPosition = localPos;
	}

	/// <summary>
	/// Same fitting and placement as the AdMob version, applied to the Facebook panel's
	/// RectTransform.
	/// </summary>
	private void adjustFBNativeAdsPanel() {
		Vector2 containerSize = new Vector2(nativeContainer.sizeDelta.x, nativeContainer.sizeDelta.y);
		RectTransform panel = FBNativePanel.instance.panel.GetComponent<RectTransform>();
		Vector2 adSize = new Vector2(panel.sizeDelta.x, panel.sizeDelta.y);

		if(adSize.x * (containerSize.y / adSize.y) > containerSize.x) {
			panel.GetComponent<RectTransform>().localScale = Vector3.one * (1.0f * containerSize.x / adSize.x) * 0.95f;
		} else {
			panel.GetComponent<RectTransform>().localScale = Vector3.one * (1.0f * containerSize.y / adSize.y);
		}

		Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
		var localPos = canvas.transform.InverseTransformPoint(nativeContainer.transform.position);
		panel.GetComponent<RectTransform>().anchoredPosition = localPos;
	}

	private void makeNativeContainerBigIfNeed() {
		originNativeAdFlexibleHeight = nativeContainer.GetComponent<LayoutElement>().flexibleHeight;

		// On screens taller than 1.77 height/width (e.g. 2340/1080 ≈ 2.17) the container gets
		// flexible height 2. ForceUpdateCanvases rebuilds the layout so the adjust methods read
		// the new size right away.
		float standardScreenScale = 1.77f;
		float curScreenScale = Screen.height * 1.0f / Screen.width;
		if(curScreenScale > standardScreenScale) {
			nativeContainer.GetComponent<LayoutElement>().flexibleHeight = 2;
			Canvas.ForceUpdateCanvases();
		}
	}

	private void restoreNativeContainerSizeIfNeed() {
		// Uses the same aspect test as the enlarging step, so it only undoes a change that was
		// made.
		float standardScreenScale = 1.77f;
		float curScreenScale = Screen.height * 1.0f / Screen.width;
		if(curScreenScale > standardScreenScale) {
			nativeContainer.GetComponent<LayoutElement>().flexibleHeight = originNativeAdFlexibleHeight;
			Canvas.ForceUpdateCanvases();
		}
	}

	private void hideWinElesBacauseOfNativeAds() {
		foreach (var item in winElesInWinDialog)
		{
			item.SetActive(false);
		}
	}

	private void afterGameFail(EventMessage msg) {
		// Fail and reset results are ignored and get no static-ad fallback.
		dealAds(false, true, false);
	}

	private void onGameReset(EventMessage msg) {
		dealAds(false, false, true);
	}

	/// <summary>
	/// Returns true only when an interstitial was requested. Nothing happens before
	/// show_ad_min_level levels are finished, and an unknown policy returns false.
	/// </summary>
	public bool dealAds(bool isWin, bool isFail, bool isReset) {
		Log.i("dealAds " + GameDataManager.instance.getFinishLevelsCount() + " " + GameConfig.show_ad_min_level);
		if(GameDataManager.instance.getFinishLevelsCount() < GameConfig.show_ad_min_level) {
			return false;
		}

		switch(FirebaseRemoteConfig.instance.getAdsPolicy()) {
			case FirebaseRemoteConfig.VALUE_ADS_POLICY_DEFAULT:
			{
				Log.i("getAdsPolicy VALUE_ADS_POLICY_DEFAULT");
				// Example with counter 2: the third call shows an ad. If the ad isn't ready, the
				// count keeps rising and the next call with a ready ad shows it.
				return addAdsCounterAndDealAds(FirebaseRemoteConfig.instance.getDefaultAdsPolicyCounter());
			}
			case FirebaseRemoteConfig.VALUE_ADS_POLICY_2:
			{
				Log.i("getAdsPolicy VALUE_ADS_POLICY_2");
				// Wins count toward getAdsPolicy2WinCounter; with a value of 3, every third win
				// shows an ad once one is ready.
				if(isWin) {
					lastAdsShowTime = -1; // 目的是让胜利后先显示广告
					adsCounter++;
					if(adsCounter >= FirebaseRemoteConfig.instance.getAdsPolicy2WinCounter() && AdsManager.instance.isInterstitialValid(AdsHelper.ADMOB_INTERSTITIAL_ID)) {
						AdsManager.instance.interstitialAds(AdsHelper.ADMOB_INTERSTITIAL_ID, null);
						adsCounter = 0;
						return true;
					}
				}
				else {
					// Fails and resets use a timer: the first call only starts it, and a later
					// call shows an ad once more than lastSeconds have passed, then clears it.
					// Example: limit 60, start at 100; a fail at 170 shows an ad.
					int lastSeconds = FirebaseRemoteConfig.instance.getAdsPolicy2LastTime();
					long curTime = Timestamp.getTimestamp() / 1000;
					if(lastAdsShowTime < 0) {
						lastAdsShowTime = curTime;
					} else if(curTime - lastAdsShowTime > lastSeconds && AdsManager.instance.isInterstitialValid(AdsHelper.ADMOB_INTERSTITIAL_ID)) {
						AdsManager.instance.interstitialAds(AdsHelper.ADMOB_INTERSTITIAL_ID, null);
						lastAdsShowTime = -1;
						return true;
					}
				}
				break;
			}
			case FirebaseRemoteConfig.VALUE_ADS_POLICY_3:
			{
				Log.i("getAdsPolicy VALUE_ADS_POLICY_3");
				// Resets never qualify; fails qualify unless the only-win flag is set.
				bool condition = isWin;
				if(!FirebaseRemoteConfig.instance.getAdsPolicy3OnlyWin()) {
					condition = condition || isFail;
				}

				if(condition) {
					long curTime = Timestamp.getTimestamp() / 1000;
					int lastSeconds = FirebaseRemoteConfig.instance.getAdsPolicy3LastTime();
					// Example: limit 120, ad at 1000, next level begun at 1010. A win at 1100 (90
					// s) shows nothing and one at 1140 (130 s) does. Updating lastAdsShowTime lets
					// the next level start restart the wait.
					if(curTime - levelBeginTimeAfterLastAds >= lastSeconds && AdsManager.instance.isInterstitialValid(AdsHelper.ADMOB_INTERSTITIAL_ID)) {
						AdsManager.instance.interstitialAds(AdsHelper.ADMOB_INTERSTITIAL_ID, null);
						lastAdsShowTime = curTime;
						return true;
					}
				}
				break;
			}
		}

		return false;
	}

	/// <summary>
	/// Runs only in the third policy, after the minimum levels, with ads not turned off and the
	/// static interstitial enabled remotely; it uses its own ad unit and reports nothing back.
	/// </summary>
	private void handleStaticAds() {
		if(GameDataManager.instance.getFinishLevelsCount() < GameConfig.show_ad_min_level) {
			return;
		}

		if(AdsManager.instance.userTurnOffAds) 
		{
			return;
		}

		if(FirebaseRemoteConfig.instance.getAdsPolicy() != FirebaseRemoteConfig.VALUE_ADS_POLICY_3) {
			return;
		}

		if(!FirebaseRemoteConfig.instance.isStaticIadInGameValid()) {
			return;
		}

		if(AdsManager.instance.isInterstitialValid(AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID)) {
			AdsManager.instance.interstitialAds(AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID, null);
		}
	}

	private bool addAdsCounterAndDealAds(int counter) {
		adsCounter++;
		if(adsCounter > counter && AdsManager.instance.isInterstitialValid(AdsHelper.ADMOB_INTERSTITIAL_ID)) {
			AdsManager.instance.interstitialAds(AdsHelper.ADMOB_INTERSTITIAL_ID, null);
			adsCounter = 0;
			return true;
		}

		return false;
	}

	void onPlayerLeaveGameScene() {
		// Native ads shown in this scene are used up: AdMob gets a new request, and the Facebook
		// panel is hidden and reloaded.
		if(didAdmobNativeShow){
			AdsManager.instance.requestAdmobNativeAd();
		}

		if(didFBNativeShow) {
			FBNativePanel.instance.hide();
			FBNativePanel.instance.LoadAd();
		}
	}

	void OnDestroy()
	{
		onPlayerLeaveGameScene();
		EventManager.instance.unregister("gamecontroller_start", onGameBegin);
		EventManager.instance.unregister("gamecontroller_after_win", afterGameWin);
		EventManager.instance.unregister("gamecontroller_after_fail", afterGameFail);
		EventManager.instance.unregister("gamecontroller_reset", onGameReset);
		EventManager.instance.unregister("gameuicontroller_finish_handle_dialogs", popupDialogInWinDialogListener);
		EventManager.instance.unregister("windialog_finish_handle_box", boxInWinDialogListener);
	}
}
