using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The AdMob native ad in the win dialog: fills its texts from the ad and registers them with it.
/// </summary>
public class AdmobNativePanel : MonoBehaviour
{
    public Text headline;
    public Text body;
    public Text callToAction;

    public void show(UnifiedNativeAd ad)
    {
        headline.text = ad.GetHeadlineText();
        body.text = ad.GetBodyText();
        callToAction.text = ad.GetCallToActionText();
        ad.RegisterHeadlineTextGameObject(headline.gameObject);
        ad.RegisterBodyTextGameObject(body.gameObject);
        ad.RegisterCallToActionGameObject(callToAction.gameObject);
    }
}
