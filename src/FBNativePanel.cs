using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// The Facebook native ad panel, kept across scenes (the first one made stays; later copies remove
/// themselves). The Facebook SDK is not available, so the ad loads through the AdMob native loader.
/// </summary>
public class FBNativePanel : MonoBehaviour
{
    public const string PLACEMENT_ID = "fb-native-placement";
    public static FBNativePanel instance;

    public GameObject panel;
    public bool didAdsLoaded;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        panel.SetActive(false);
        LoadAd();
    }

    public void LoadAd()
    {
        didAdsLoaded = false;
        AdLoader loader = new AdLoader.Builder(PLACEMENT_ID).ForUnifiedNativeAd().Build();
        loader.OnUnifiedNativeAdLoaded += (sender, args) => didAdsLoaded = true;
        // Tries again later, as AdsManager does for its native ad.
        loader.OnAdFailedToLoad += (sender, args) => StartCoroutine(CoroutineHelper.StartCoroutineDelay(30f, LoadAd));
        loader.LoadAd(new AdRequest.Builder().Build());
    }

    public void show()
    {
        panel.SetActive(true);
    }

    public void hide()
    {
        panel.SetActive(false);
    }
}
