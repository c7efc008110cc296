using EasyMessageSystem;
using UnityEngine;

/// <summary>
/// The after-win prompts of the game scene: rating, the chapter-4 offer and the no-ads panel.
/// </summary>
public class RatingPlugins : MonoBehaviour
{
    public static RatingPlugins Instance;

    public RatingPanelManager ratingPanel;
    public GameObject goPandadomPanel;

    void Awake()
    {
        Instance = this;
    }

    public void ShowRating()
    {
        ratingPanel.show();
    }

    /// <summary>
    /// Called once a rating is given. Whether to ask again is GameDataManager's NeedRate, which
    /// the caller sets by the stars, so this only takes the prompt down.
    /// </summary>
    public void DisableRating()
    {
        ratingPanel.hide();
    }

    public void ShowGoPandadom()
    {
        goPandadomPanel.SetActive(true);
    }

    /// <summary>
    /// The chapter-4 offer's close button; the win dialog's prompt queue goes on.
    /// </summary>
    public void OnGoPandadomClose()
    {
        goPandadomPanel.SetActive(false);
        EventManager.instance.notify("gameuicontroller_popup_in_windialog_close", null);
    }

    public void ShowPurchasePanel()
    {
        GameObject panel = Instantiate(Resources.Load<GameObject>("line_physics/Pre/PurchasePanel"), GameObject.Find("Canvas").transform);
        panel.transform.SetAsLastSibling();
    }
}
