// Stands in for the Google Mobile Ads Unity plugin (legacy v3 API, GoogleMobileAds.Api): no network;
// a load reports a frame later, filled or not as AdsHost.Mode says; each event prints a line.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	// Host switch: "fill" (loads succeed), "nofill" (loads fail), "skip" (rewarded videos closed before the reward).
	public static class AdsHost
	{
		public static string Mode = "fill";
	}

	public class MobileAds
	{
		public static void Initialize(string appId) { Console.WriteLine("Ads: initialized " + appId); }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Bottom }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs { }

	// Shared load/event logic of the fake ad units (not part of the real API).
	public abstract class FakeAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		protected string kind, id;
		protected bool loaded;

		protected void Print(string what) { Console.WriteLine("Ads: " + kind + " " + id + " " + what); }

		protected void Load()
		{
			EngineHost.NextFrame(() => {
				if (AdsHost.Mode == "nofill") {
					Print("failed to load: No fill");
					OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
				} else {
					loaded = true;
					Print("loaded");
					OnAdLoaded?.Invoke(this, EventArgs.Empty);
				}
			});
		}

		protected void Open()
		{
			loaded = false;
			Print("opened");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
		}

		protected void Close()
		{
			Print("closed");
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded; }
	}

	public class BannerView : FakeAd
	{
		public bool Visible { get; private set; }

		/// <summary>
		/// The size and position arguments are ignored in this stub: Show and Hide only flip
		/// Visible and print, and no banner is drawn anywhere.
		/// </summary>
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { kind = "banner"; id = adUnitId; }

		public void LoadAd(AdRequest request) { Load(); }

		public void Show() { Visible = true; Console.WriteLine("Ads: banner shown"); }

		public void Hide() { Visible = false; Console.WriteLine("Ads: banner hidden"); }
	}

	public class InterstitialAd : FakeAd
	{
		public InterstitialAd(string adUnitId) { kind = "interstitial"; id = adUnitId; }

		public void LoadAd(AdRequest request) { Load(); }

		public void Show()
		{
			if (!loaded) {
				Print("not loaded");
				return;
			}
			Open();
			EngineHost.NextFrame(Close);
		}

		public void Destroy() { loaded = false; Print("destroyed"); }
	}

	public class RewardBasedVideoAd : FakeAd
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;

		RewardBasedVideoAd() { kind = "rewarded video"; }

		public void LoadAd(AdRequest request, string adUnitId)
		{
			id = adUnitId;
			Load();
		}

		public void Show()
		{
			if (!loaded) {
				Print("not loaded");
				return;
			}
			Open();
			Print("started");
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			// No video plays here: the reward, unless AdsHost.Mode is "skip", and then the close
			// both come one frame after Show.
			EngineHost.NextFrame(() => {
				if (AdsHost.Mode != "skip") {
					Print("rewarded");
					OnAdRewarded?.Invoke(this, new Reward());
				}
				Close();
			});
		}
	}

	/// <summary>
	/// This stub always returns the same fixed texts, not text from a loaded ad, and each Register
	/// call returns true without using the object passed in.
	/// </summary>
	public class UnifiedNativeAd
	{
		public string GetHeadlineText() { return "Ad headline"; }
		public string GetBodyText() { return "Ad body"; }
		public string GetCallToActionText() { return "Install"; }
		public bool RegisterHeadlineTextGameObject(GameObject go) { return true; }
		public bool RegisterBodyTextGameObject(GameObject go) { return true; }
		public bool RegisterCallToActionGameObject(GameObject go) { return true; }
	}

	public class UnifiedNativeAdEventArgs : EventArgs
	{
		public UnifiedNativeAd nativeAd { get; set; }
	}

	public class AdLoader
	{
		public event EventHandler<UnifiedNativeAdEventArgs> OnUnifiedNativeAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		readonly string id;

		AdLoader(string adUnitId) { id = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			EngineHost.NextFrame(() => {
				if (AdsHost.Mode == "nofill") {
					Console.WriteLine("Ads: native " + id + " failed to load: No fill");
					OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
				} else {
					Console.WriteLine("Ads: native " + id + " loaded");
					OnUnifiedNativeAdLoaded?.Invoke(this, new UnifiedNativeAdEventArgs { nativeAd = new UnifiedNativeAd() });
				}
			});
		}

		public class Builder
		{
			readonly string id;

			public Builder(string adUnitId) { id = adUnitId; }

			public Builder ForUnifiedNativeAd() { return this; }

			public AdLoader Build() { return new AdLoader(id); }
		}
	}
}
