using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skin in the shop grid. PurchaseBtn and SelectBtn are direct children; the item's name is its
/// 1-based number in the chapter.
/// </summary>
public class EachCommodity : MonoBehaviour
{
    public enum CommodityState
    {
        Lock,
        Unlock,
        Using
    }

    public string SkinID;
    public Image Face;
    public Image Skin;
    public Button PurchaseBtn;
    public Button SelectBtn;
    public Text price;
    public GameObject usingMark;

    public void SetSkinSprite(Sprite sprite)
    {
        Skin.sprite = sprite;
    }

    public void SetFaceSprite(Sprite sprite)
    {
        Face.sprite = sprite;
    }

    public void SetPrice(float value)
    {
        price.text = value.ToString();
    }

    /// <summary>
    /// Lock shows the price and the buy button, Unlock the select button, Using the equipped mark.
    /// </summary>
    public void SetCommodityState(CommodityState state)
    {
        PurchaseBtn.gameObject.SetActive(state == CommodityState.Lock);
        price.gameObject.SetActive(state == CommodityState.Lock);
        SelectBtn.gameObject.SetActive(state == CommodityState.Unlock);
        usingMark.SetActive(state == CommodityState.Using);
    }
}
