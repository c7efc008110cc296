/*
 * Purchase dialog for removing ads. The purchase button calls the IAP manager only while ads are
 * still on, otherwise it shows a toast. Success shows a toast, stores ads as off, sets
 * AdsManager's flag and destroys the dialog; close destroys it at once.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;

public class ShowPurchasePanel : MonoBehaviour
{
    public void OnCloseClick()
    {
        GameObject.DestroyImmediate(gameObject);
    }
    public void OnPurchaseClick()
    {
        buyNoAds();
    }
    public void buyNoAds()
    {
        if (GameDataManager.instance.adsValid())
        {
            IAPManager.instance.iap("com.line.physics.comics.noads", onBuyNoAdsFinish, null);
        }
        else
        {
            showToast("You Brought It!");
        }
    }
    void onBuyNoAdsFinish()
    {
        showToast("Successfully Purchased！");
        GameDataManager.instance.setAdsStatus(false);
        AdsManager.instance.userTurnOffAds = true;
        GameObject.DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Builds a toast from a Resources prefab under the object named Canvas, centred and moved to
    /// last sibling so it draws on top.
    /// </summary>
    public void showToast(string info)
    {
        GameObject toast = GameObject.Instantiate(Resources.Load<GameObject>("line_physics/Toast"));
        toast.transform.SetParent(GameObject.Find("Canvas").transform);
        // 设置到第一层。
        toast.transform.SetAsLastSibling();
        toast.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        Text label = toast.GetComponentInChildren<Text>();
        Debug.LogWarning(label);
        label.text = info;
        // 因为预制体中包含宿主，因此才使用 text的宿主激活。
        label.transform.parent.gameObject.SetActive(true);
    }
}
