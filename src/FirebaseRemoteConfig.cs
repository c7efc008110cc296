/*
 * Reads Remote Config values, with local fallbacks, through typed getters. init checks Firebase
 * dependencies asynchronously. Only when they are available does it install the defaults and start
 * a fetch. A successful fetch is activated and then runs onFetchDataSuccessOnInit once. Every
 * getter goes through getIntValue, which reads a long and falls back to the defaults entry if
 * reading throws, and flag getters treat only 1 as true.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase;
using Firebase.RemoteConfig;

public class FirebaseRemoteConfig : MonoBehaviour {
	public static FirebaseRemoteConfig instance;
	private bool isFirebaseInitialized = false;

	/// <summary>
	/// Built in the static constructor with boxed int values, which getIntValue's fallback unboxes
	/// with (int), so any new key needs an int default here.
	/// </summary>
	public static Dictionary<string,object> defaults;
	public const string KEY_ADS_POLICY = "ads_policy";
	public const int VALUE_ADS_POLICY_DEFAULT = 0;
	public const string KEY_ADS_POLICY_DEFAULT_COUNTER = "ads_policy_default_counter";
	public const int VALUE_ADS_POLICY_2 = 1;
	public const string KEY_ADS_POLICY_3_LAST_TIME = "ads_policy_3_last_time";
	public const string KEY_ADS_POLICY_3_ONLY_WIN = "ads_policy_3_only_win";
	public const int VALUE_ADS_POLICY_3 = 2;
	public const string KEY_ADS_POLICY_2_WIN_COUNTER = "ads_policy_2_win_counter";
	public const string KEY_ADS_POLICY_2_LAST_TIME = "ads_policy_2_last_time";
	// 关卡顺序
	public const string KEY_LEVEL_ORDER = "level_order";
	// ads_policy native ads status
	public const string KEY_NATIVE_ADS_STATUS = "native_ads_status";

	public const string KEY_IAD_APPEAR_CONDIYION = "iad_appear_condition";

	// 游戏内静态广告显示
	public const string KEY_STATIC_IAD_IN_GAME = "static_iad_in_game";

	// 自动开始新关卡
	public const string KEY_AUTO_START_LEVEL = "auto_start_level";
	/// <summary>
	/// One-shot: cleared after its first call on a successful fetch, so later fetches do not run it
	/// again.
	/// </summary>
	public Action onFetchDataSuccessOnInit;

	static FirebaseRemoteConfig () {
		GameObject remoteConfigObject = new GameObject ("RemoteConfig");
		instance = remoteConfigObject.AddComponent<FirebaseRemoteConfig> ();
		DontDestroyOnLoad (remoteConfigObject);

		defaults = new Dictionary<string, object> ();
		defaults.Add (KEY_ADS_POLICY, VALUE_ADS_POLICY_DEFAULT);
		defaults.Add (KEY_ADS_POLICY_DEFAULT_COUNTER, 3);
		defaults.Add (KEY_ADS_POLICY_3_LAST_TIME, 90);
		defaults.Add (KEY_ADS_POLICY_3_ONLY_WIN, 0);
		defaults.Add (KEY_ADS_POLICY_2_WIN_COUNTER, 3);
		defaults.Add (KEY_ADS_POLICY_2_LAST_TIME, 60);
		defaults.Add (KEY_LEVEL_ORDER, 1);
		defaults.Add (KEY_NATIVE_ADS_STATUS, 0);
		defaults.Add (KEY_IAD_APPEAR_CONDIYION, 15);
		defaults.Add (KEY_STATIC_IAD_IN_GAME, 0);
		defaults.Add (KEY_AUTO_START_LEVEL, 0);
	}

	/// <summary>
	/// Stays UnavailableOther until the dependency check completes.
	/// </summary>
	Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

	public void init () {
		// When the dependency check reports anything but Available, defaults are not installed and
		// no fetch starts; only a log line is written.
		Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
			dependencyStatus = task.Result;
			if (dependencyStatus == Firebase.DependencyStatus.Available) {
				InitializeFirebase ();
				FetchDataAsync();
			} else {
				Log.i(
					"Could not resolve all Firebase dependencies: " + dependencyStatus);
			}
		});
	}

	private void InitializeFirebase() {
		// Supplies values for keys the fetch has not delivered.
		Firebase.RemoteConfig.FirebaseRemoteConfig.SetDefaults (defaults); 
		Log.i ("RemoteConfig configured and ready!");
		isFirebaseInitialized = true;
	}

	public System.Threading.Tasks.Task FetchDataAsync() {
		Log.i("Fetching data...");
		System.Threading.Tasks.Task fetchTask =
		Firebase.RemoteConfig.FirebaseRemoteConfig.FetchAsync();
		// FetchComplete runs when the fetch task ends, whatever its outcome, and the returned task
		// completes after it.
		return fetchTask.ContinueWith(FetchComplete);
	}

	void FetchComplete(Task fetchTask) {
		// Task state only drives logging; the decision below uses LastFetchStatus.
		if (fetchTask.IsCanceled) {
			Log.i("Fetch canceled.");
		} else if (fetchTask.IsFaulted) {
			Log.i("Fetch encountered an error.");
		} else if (fetchTask.IsCompleted) {
			Log.i("Fetch completed successfully!");
		}

		var info = Firebase.RemoteConfig.FirebaseRemoteConfig.Info;
		switch (info.LastFetchStatus) {
		case LastFetchStatus.Success:
			// Fetched values take effect only after ActivateFetched, so the callback runs after
			// activation.
			Firebase.RemoteConfig.FirebaseRemoteConfig.ActivateFetched();
			Log.i(String.Format("Remote data loaded and ready (last fetch time {0}).",
				info.FetchTime));
			onActivateFetchedFinish ();
			break;
		// Failure and Pending only log; getters keep returning the defaults or the last activated
		// values.
		case LastFetchStatus.Failure:
			switch (info.LastFetchFailureReason) {
			case FetchFailureReason.Error:
				Log.i("Fetch failed for unknown reason");
				break;
			case FetchFailureReason.Throttled:
				Log.i("Fetch throttled until " + info.ThrottledEndTime);
				break;
			}
			break;
		case LastFetchStatus.Pending:
			Log.i("Latest Fetch call still pending.");
			break;
		}
	}

	void onActivateFetchedFinish () {
		if (onFetchDataSuccessOnInit != null) {
			onFetchDataSuccessOnInit ();
			onFetchDataSuccessOnInit = null;
		}
	}

	public int getAdsPolicy () {
		return getIntValue (KEY_ADS_POLICY);
	}

	public int getDefaultAdsPolicyCounter () {
		return getIntValue (KEY_ADS_POLICY_DEFAULT_COUNTER);
	}

	public int getAdsPolicy3LastTime () {
		return getIntValue (KEY_ADS_POLICY_3_LAST_TIME);
	}

	public bool getAdsPolicy3OnlyWin () {
		// Only 1 reads as true; 0, 2 or any other value reads as false.
		return getIntValue (KEY_ADS_POLICY_3_ONLY_WIN) == 1;
	}

	public int getAdsPolicy2WinCounter () {
		return getIntValue (KEY_ADS_POLICY_2_WIN_COUNTER);
	}

	public bool isStaticIadInGameValid () {
		return getIntValue (KEY_STATIC_IAD_IN_GAME) == 1;
	}

	public int getAdsPolicy2LastTime () {
		return getIntValue (KEY_ADS_POLICY_2_LAST_TIME);
	}

	public bool isNativeAdsEnable () {
		return getIntValue (KEY_NATIVE_ADS_STATUS) == 1;
	}

	public int getIADAppearCondition () {
		return getIntValue (KEY_IAD_APPEAR_CONDIYION);
	}

	public bool needAutoStartLevel () {
		return getIntValue (KEY_AUTO_START_LEVEL) == 1;
	}

	public ReadLevelorderTable.Attribute getLevelOrder () {
		// Maps 1 to 4 onto OrderA to OrderD; any other value, e.g. 0 or 5, falls back to OrderA,
		// the same as the default of 1.
		switch (getIntValue (KEY_LEVEL_ORDER)) {
		case 1:
			return ReadLevelorderTable.Attribute.OrderA;
		case 2:
			return ReadLevelorderTable.Attribute.OrderB;
		case 3:
			return ReadLevelorderTable.Attribute.OrderC;
		case 4:
			return ReadLevelorderTable.Attribute.OrderD;
		default:
			return ReadLevelorderTable.Attribute.OrderA;
		}
	}

	public int getIntValue (string key) {
		try {
			ConfigValue configValue = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue (key, null);
			// Remote values are read as longs and narrowed to int for every getter.
			return (int)configValue.LongValue;
		} catch (Exception e) {
			// Any exception while reading returns the local default; a key absent from defaults
			// would throw KeyNotFoundException here instead.
			return (int)defaults[key];
		}
	}
}
