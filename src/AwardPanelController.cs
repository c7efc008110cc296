using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows what the prize wheel awarded: the skin panel (face of its chapter and the hat) or the
/// coin panel. SkinPanelGO's OK sends ChangeSkin up to here, which equips the won skin.
/// </summary>
public class AwardPanelController : MonoBehaviour
{
    public GameObject SkinPanelGO;
    public Image skinFace;
    public Image skinHat;
    public Sprite[] faces;
    public GameObject CoinPanelGO;
    public Text coinText;

    private Prize skinPrize;
    private int skinChapter;

    public void ShowSkinPanel(Prize prize, int chapter)
    {
        skinPrize = prize;
        skinChapter = chapter;
        skinFace.sprite = faces[chapter - 1];
        skinHat.sprite = Resources.Load<Sprite>("line_physics/hats/" + prize.content);
        CoinPanelGO.SetActive(false);
        SkinPanelGO.SetActive(true);
    }

    public void ShowCoinPanel(Prize prize)
    {
        coinText.text = "+" + prize.content;
        CoinPanelGO.SetActive(true);
        StartCoroutine(HideCoinPanel());
    }

    IEnumerator HideCoinPanel()
    {
        yield return new WaitForSeconds(2f);
        CoinPanelGO.SetActive(false);
    }

    /// <summary>
    /// Receiver of SkinAwardPanel.OnOKClick's SendMessageUpwards.
    /// </summary>
    void ChangeSkin()
    {
        SkinShopDataManager.Instance.SetChapterSkinID(skinChapter, skinPrize.content);
    }
}
