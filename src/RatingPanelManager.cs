using System;
using UnityEngine;

/// <summary>
/// The rating prompt: five star buttons and a close button. A star reports its count, then the
/// panel closes; every close reports ratingClose.
/// </summary>
public class RatingPanelManager : MonoBehaviour
{
    public static RatingPanelManager Instance;

    public GameObject panel;
    public Action<int> ratingBtnClick;
    public Action ratingClose;

    void Awake()
    {
        Instance = this;
    }

    public void show()
    {
        panel.SetActive(true);
    }

    public void hide()
    {
        panel.SetActive(false);
    }

    /// <summary>
    /// Star button handler, 1 to 5.
    /// </summary>
    public void onStarClick(int stars)
    {
        if (ratingBtnClick != null)
        {
            ratingBtnClick(stars);
        }
        onClose();
    }

    public void onClose()
    {
        hide();
        if (ratingClose != null)
        {
            ratingClose();
        }
    }
}
