/// <summary>
/// The iOS native-ad bridge: a request goes back through AdsManager's AdMob loader.
/// </summary>
public class AdmobNativeAdIOSInterfaces
{
    public static AdmobNativeAdIOSInterfaces instance = new AdmobNativeAdIOSInterfaces();

    public void requestNativeAds()
    {
        AdsManager.instance.requestAdmobNativeAd();
    }
}
