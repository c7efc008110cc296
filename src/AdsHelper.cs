/// <summary>
/// AdMob ids. These are Google's public sample (test) ids, not the game's own.
/// </summary>
public static class AdsHelper
{
    public const string ADMOB_APP_ID = "ca-app-pub-3940256099942544~3347511713";
    public const string ADMOB_BANNER_ID = "ca-app-pub-3940256099942544/6300978111";
    public const string ADMOB_INTERSTITIAL_ID = "ca-app-pub-3940256099942544/1033173712";
    public const string ADMOB_BACK_UP_INTERSTITIAL_ID = "ca-app-pub-3940256099942544/8691691433";
    public const string ADMOB_STATIC_INTERSTITIAL_ID = "ca-app-pub-3940256099942544/4411468910";
    public const string ADMOB_REWARDVIDEO_ID = "ca-app-pub-3940256099942544/5224354917";
    public const string ADMOB_NATIVE_ID = "ca-app-pub-3940256099942544/2247696110";
}
