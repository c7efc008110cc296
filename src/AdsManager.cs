/*
 * Wraps the Google Mobile Ads plugin for a banner, keyed interstitials, one shared rewarded video
 * and a unified native ad, all behind a singleton built by the static constructor. Ids are
 * registered once through the init and add methods. Those methods start loading and retry after
 * failures. Callers then check the is…Valid methods and call interstitialAds or rewardedVideo with
 * a callback. Close events do not run that callback directly: onAdsFinish or onAdsFail stamps
 * adsFinishTime and raises a flag, and Update invokes and clears the stored delegate on the next
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour {
	public static AdsManager instance;
	public const string TAG = "AdsManager ";

	public delegate void OnAdsFinish ();

	/// <summary>
	/// The single pending finish callback, shared by interstitials and rewarded videos; each show
	/// call overwrites it, and Update nulls it after invoking it.
	/// </summary>
	public OnAdsFinish onAdsFinishDelegate;

	public delegate void OnAdsFail ();

	public OnAdsFail onAdsFailDelegate;
	/// <summary>
	/// When true, isInterstitialValid reports false and setBannerVisiable hides the banner; the
	/// rewarded video methods do not consult it.
	/// </summary>
	public bool userTurnOffAds;

	/// <summary>
	/// Stamped by onAdsFinish and onAdsFail; AppStatusController subtracts it from the current
	/// timestamp to skip an interstitial that would follow too soon after another ad ended.
	/// </summary>
	[HideInInspector]
	public long adsFinishTime;

	/// <summary>
	/// Set by OnAdRewarded and cleared by rewardedVideo before each show; OnAdClosed reads it to
	/// choose between onAdsFinish and onAdsFail.
	/// </summary>
	bool needRewardWhenVideoClose;
	private BannerView bannerView;
	/// <summary>
	/// Holds one InterstitialAd per id; after a close or a failed load the entry is replaced by a
	/// freshly built object rather than reloaded.
	/// </summary>
	private Dictionary<string,InterstitialAd> interstitials = new Dictionary<string, InterstitialAd> ();

	/// <summary>
	/// Runs on first access to the class, so any static use such as AdsManager.instance creates the
	/// hosting GameObject; DontDestroyOnLoad keeps it, and the ads it owns, across scene loads.
	/// </summary>
	static AdsManager () {
		GameObject adsManagerObject = new GameObject ("AdsManager");
		instance = adsManagerObject.AddComponent<AdsManager> ();
		DontDestroyOnLoad (adsManagerObject);
	}

	/// <summary>
	/// Raised by onAdsFinish and onAdsFail from ad event handlers and consumed in Update, so
	/// callbacks run inside Unity's frame loop rather than inside the ad event.
	/// </summary>
	bool needRunOnAdsFinish;
	bool needRunOnAdsFail;
	// Update is called once per frame
	void Update () {
		// The flag is cleared even when no delegate is stored, so a finish with no waiting
		// callback is simply dropped rather than delivered to a later caller.
		if (needRunOnAdsFinish) {
			needRunOnAdsFinish = false;
			if (onAdsFinishDelegate != null) {
				onAdsFinishDelegate ();
				onAdsFinishDelegate = null;
			}
		}

		if (needRunOnAdsFail) {
			needRunOnAdsFail = false;
			if (onAdsFailDelegate != null) {
				onAdsFailDelegate ();
				onAdsFailDelegate = null;
			}
		}
	}

	public void init (string appid) {
		MobileAds.Initialize (appid);
		GoogleMobileAds.Api.Mediation.AppLovin.AppLovin.Initialize ();
	}

	public void initBanner (string adid) {
		Log.i (TAG + "initBanner " + adid);
		bannerView = new BannerView (adid, AdSize.Banner, AdPosition.Bottom);
		bannerView.LoadAd (getBannerAdRequest ());
		// Every successful load hides the banner, so it appears only after a later
		// setBannerVisiable(true).
		bannerView.OnAdLoaded += delegate (object sender, System.EventArgs args) {
			Log.i (TAG + "bannerView.OnAdLoaded");
			bannerView.Hide ();
		};
		bannerView.OnAdFailedToLoad += delegate (object sender, AdFailedToLoadEventArgs args) {
			Log.i (TAG + "bannerView.OnAdFailedToLoad");
			// Each failure schedules another reload of the same BannerView after 6 seconds, so
			// retries repeat until a load succeeds.
			StartCoroutine (loadBannerAdDelay (6, adid));
		};
		bannerView.OnAdOpening += delegate (object sender, System.EventArgs args) {
			Log.i (TAG + "bannerView.OnAdOpening");
		};
		bannerView.OnAdClosed += delegate (object sender, System.EventArgs args) {
			Log.i (TAG + "bannerView.OnAdClosed");
		};
		bannerView.OnAdLeavingApplication += delegate(object sender, System.EventArgs args) {
			Log.i (TAG + "bannerView.OnAdLeavingApplication");
		};

	}


	IEnumerator loadBannerAdDelay (float time, string adid) {
		yield return new WaitForSeconds (time);
		bannerView.LoadAd (getBannerAdRequest ());
	}

	private AdRequest getBannerAdRequest () {
		return new AdRequest.Builder ().Build ();
	}

	public void addInterstitialId (string adid) {
		Log.i (TAG + "addInterstitialId " + adid);
		// Registering an id twice is ignored, so it neither creates a second ad nor restarts
		// loading.
		if (!interstitials.ContainsKey (adid)) {
			InterstitialAd newInterstitial = getNewInterstitialAd (adid);
			interstitials.Add (adid, newInterstitial);
			newInterstitial.LoadAd (getInterstitialAdAdRequest ());
		}
	}

	private InterstitialAd getNewInterstitialAd (string adid) {
		InterstitialAd newInterstitial = new InterstitialAd (adid);
		newInterstitial.OnAdLoaded += delegate (object sender, System.EventArgs args) {
			Log.i (TAG + "interstitial.OnAdLoaded");
		};
		newInterstitial.OnAdFailedToLoad += delegate (object sender, AdFailedToLoadEventArgs args) {
			Log.i (TAG + "interstitial.OnAdFailedToLoad");
			// loadInterstitialAdDelay retries after 6 seconds by swapping a fresh ad object in
			// under this id.
			StartCoroutine (loadInterstitialAdDelay (6, adid));
		};
		newInterstitial.OnAdOpening += delegate (object sender, System.EventArgs args) {
			Log.i (TAG + "interstitial.OnAdOpening");
		};
		// An interstitial is single-use, so on close it is destroyed and a new one replaces it under
		// the same id and starts loading before the finish callback is flagged.
		newInterstitial.OnAdClosed += delegate (object sender, System.EventArgs args) {
			Log.i (TAG + "interstitial.OnAdClosed");
			InterstitialAd interstitial = getNewInterstitialAd (adid);
			if (interstitials.ContainsKey (adid)) {
				interstitials [adid].Destroy ();
				interstitials.Remove (adid);
			}
			interstitials.Add (adid, interstitial);
			interstitial.LoadAd (getInterstitialAdAdRequest ());
			onAdsFinish ();
		};
		newInterstitial.OnAdLeavingApplication += delegate(object sender, System.EventArgs args) {
			Log.i (TAG + "interstitial.OnAdLeavingApplication");
		};
		return newInterstitial;
	}

	IEnumerator loadInterstitialAdDelay (float time, string adid) {
		yield return new WaitForSeconds (time);
		// The retry builds a new ad object rather than reloading the failed one, which is destroyed,
		// replacing the dictionary entry.
		InterstitialAd newInterstitial = getNewInterstitialAd (adid);
		if (interstitials.ContainsKey (adid)) {
			interstitials [adid].Destroy ();
			interstitials.Remove (adid);
		}
		interstitials.Add (adid, newInterstitial);
		newInterstitial.LoadAd (getInterstitialAdAdRequest ());
	}

	private AdRequest getInterstitialAdAdRequest () {
		return new AdRequest.Builder ().Build ();
	}

	public void addRewardedVideoId (string adid) {
		Log.i (TAG + "addRewardedVideoId " + adid);
		// The rewarded ad is the plugin's single RewardBasedVideoAd.Instance; adid only names the
		// unit to request, and the handlers below attach to that shared instance.
		RewardBasedVideoAd.Instance.LoadAd (getRewardedVideoAdRequest (), adid);
		RewardBasedVideoAd.Instance.OnAdLoaded += delegate (object sender, System.EventArgs args) {
			Log.i (TAG + "RewardBasedVideoAd.Instance.OnAdLoaded");
		};
		RewardBasedVideoAd.Instance.OnAdFailedToLoad += delegate (object sender, AdFailedToLoadEventArgs args) {
			Log.i (TAG + "RewardBasedVideoAd.Instance.OnAdFailedToLoad " + args.Message);
			StartCoroutine (loadRewardedVideoDelay (6, adid));
		};
		RewardBasedVideoAd.Instance.OnAdOpening += delegate(object sender, System.EventArgs args) {
			Log.i (TAG + "RewardBasedVideoAd.Instance.OnAdOpening");
		};
		RewardBasedVideoAd.Instance.OnAdStarted += delegate(object sender, System.EventArgs args) {
			Log.i ("RewardBasedVideoAd.Instance.OnAdStarted");
		};
		RewardBasedVideoAd.Instance.OnAdRewarded += delegate(object sender, Reward args) {
			Log.i (TAG + "RewardBasedVideoAd.Instance.OnAdRewarded");
			needRewardWhenVideoClose = true;
		};
		RewardBasedVideoAd.Instance.OnAdClosed += delegate (object sender, System.EventArgs args) {
			Log.i (TAG + "RewardBasedVideoAd.Instance.OnAdClosed");
			// Reloads at once so the next show has an ad, then reports finish only if OnAdRewarded
			// fired during this showing; closing the video early leaves the flag false and runs
			// onAdsFail.
			RewardBasedVideoAd.Instance.LoadAd (getRewardedVideoAdRequest (), adid);
			if (needRewardWhenVideoClose) {
				onAdsFinish ();
			} else {
				onAdsFail ();
			}
		};
		RewardBasedVideoAd.Instance.OnAdLeavingApplication += delegate (object sender, System.EventArgs args) {
			Log.i (TAG + "RewardBasedVideoAd.Instance.OnAdLeavingApplication");
		};
	}

	IEnumerator loadRewardedVideoDelay (float time, string adid) {
		yield return new WaitForSeconds (time);
		RewardBasedVideoAd.Instance.LoadAd (getRewardedVideoAdRequest (), adid);
	}

	private AdRequest getRewardedVideoAdRequest () {
		return new AdRequest.Builder ().Build ();
	}

	public bool isInterstitialValid (string adid) {
		if (userTurnOffAds) {
			return false;
		}
		// The primary id counts as valid when either it or the backup id is loaded; both ids are
		// indexed directly, so both must already be registered through addInterstitialId.
		if (AdsHelper.ADMOB_INTERSTITIAL_ID.Equals(adid)) {
			return interstitials [AdsHelper.ADMOB_INTERSTITIAL_ID].IsLoaded () 
				|| interstitials [AdsHelper.ADMOB_BACK_UP_INTERSTITIAL_ID].IsLoaded();
		} else if (interstitials.ContainsKey (adid)) {
			return interstitials [adid].IsLoaded ();
		}
		return false;
	}

	public void interstitialAds (string adid, OnAdsFinish onAdsFinishDelegate) {
		// The primary id falls back to the backup when the primary is not loaded; the backup goes
		// through isInterstitialValid, so userTurnOffAds blocks it too.
		if (AdsHelper.ADMOB_INTERSTITIAL_ID.Equals (adid)) {
			this.onAdsFinishDelegate = onAdsFinishDelegate;
			if (interstitials [AdsHelper.ADMOB_INTERSTITIAL_ID].IsLoaded ()) {
				interstitials [AdsHelper.ADMOB_INTERSTITIAL_ID].Show ();
			} else if (isInterstitialValid (AdsHelper.ADMOB_BACK_UP_INTERSTITIAL_ID)) {
				interstitials [AdsHelper.ADMOB_BACK_UP_INTERSTITIAL_ID].Show ();
			}
		} else if (interstitials.ContainsKey (adid)) {
			this.onAdsFinishDelegate = onAdsFinishDelegate;
			interstitials [adid].Show ();
		}
	}

	public bool isRewardedVideoValid (string adid) {
		return RewardBasedVideoAd.Instance.IsLoaded ();
	}

	public void rewardedVideo (string adid, OnAdsFinish onAdsFinishDelegate, OnAdsFail onAdsFailDelegate = null) {
		// Cleared before Show so a reward earned in an earlier video cannot count for this one.
		needRewardWhenVideoClose = false;
		this.onAdsFinishDelegate = onAdsFinishDelegate;
		this.onAdsFailDelegate = onAdsFailDelegate;
		RewardBasedVideoAd.Instance.Show ();
	}

	public void setBannerVisiable (bool visiable) {
		Log.i (TAG + "setBannerVisiable " + visiable);
		// Does nothing until initBanner has created the banner.
		if (bannerView == null) {
			return;
		}
		if (visiable && !userTurnOffAds) {
			bannerView.Show ();
		} else {
			bannerView.Hide ();
		}
	}

	public void onAdsFinish () {
		// Records when the ad ended and defers the callback to the next Update.
		adsFinishTime = Timestamp.getTimestamp ();
		needRunOnAdsFinish = true;
	}

	public void onAdsFail () {
		adsFinishTime = Timestamp.getTimestamp ();
		needRunOnAdsFail = true;
	}

	private string admonNativeAdsId;
	public UnifiedNativeAd admobNativeAd;
	public bool unifiedNativeAdLoaded;

	//Google Admob
	public void addAdmobNativeAd (string id) {
		Log.i (TAG + "addAdmobNativeAd " + id);
		// Kept so every retry in requestAdmobNativeAd can rebuild a loader for the same id.
		admonNativeAdsId = id;
		requestAdmobNativeAd ();
	}

	void onIOSNativeAdRequestFail () {
		StartCoroutine (CoroutineHelper.StartCoroutineDelay (32, delegate {
			AdmobNativeAdIOSInterfaces.instance.requestNativeAds ();
		}));
	}

	public void requestAdmobNativeAd () {
		Log.i (TAG + "AdmobNative RequestNativeAd");
		// Goes false while a replacement loads; each request builds its own AdLoader with fresh
		// handlers.
		unifiedNativeAdLoaded = false;
		AdLoader adLoader = new AdLoader.Builder(admonNativeAdsId)
			.ForUnifiedNativeAd()
			.Build();

		// Register for ad loaded events.
		adLoader.OnUnifiedNativeAdLoaded += HandleUnifiedNativeAdLoaded;
		// Register for ad failed to load events.
		adLoader.OnAdFailedToLoad += HandleNativeAdFailedToLoad;
		// Initiate a generic request to load it with an ad.
		adLoader.LoadAd(new AdRequest.Builder().Build());
	}

	private void HandleNativeAdFailedToLoad(object sender,
		AdFailedToLoadEventArgs args) {
		Log.i(TAG + "AdmobNative Native ad failed to load: " + args.Message);
		// Each failure schedules another request with a new AdLoader after the CoroutineHelper
		// delay.
		StartCoroutine (CoroutineHelper.StartCoroutineDelay (6f, delegate {
			requestAdmobNativeAd();
		}));
	}

	private void HandleUnifiedNativeAdLoaded(object sender,
		UnifiedNativeAdEventArgs args) {
		Log.i(TAG + "AdmobNative Unified Native ad loaded.");
		// Replaces any earlier native ad; requestAdmobNativeAd clears the loaded flag again on the
		// next request.
		admobNativeAd = args.nativeAd;
		unifiedNativeAdLoaded = true;
	}

}
