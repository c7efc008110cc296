using UnityEngine;
using UnityEngine.UI;
using EasyMessageSystem;

/// <summary>
/// The win dialog of a level: its stars, the coins of the stars not rewarded before, then its own
/// popup when one is due (the level's skin box, else the prize wheel once per level). It reports
/// with "windialog_finish_handle_box" whether it opened a popup.
/// </summary>
public class WinDialog : MonoBehaviour
{
    public GameObject[] starObjs;
    public Text coinText;
    public DressBoxDialog dressBoxDialog;

    private string skinName;

    public void show(int stars)
    {
        for (int i = 0; i < starObjs.Length; i++)
        {
            starObjs[i].SetActive(i < stars);
        }

        // A test-mode daily level is no chapter level: no coins, box or wheel.
        bool testMode = GameController.isDailyChallengeLevelTest;
        coinText.text = "+" + (testMode ? 0 : rewardCoins(stars));

        EventMessage msg = new EventMessage();
        msg.param = !testMode && (showSkinBoxIfDue() || showTurntableIfDue());
        EventManager.instance.notify("windialog_finish_handle_box", msg);
    }

    private int rewardCoins(int stars)
    {
        int mainOrder = LevelDes.instance.mainOrder;
        int order = LevelDes.instance.order;
        int coins = 0;
        for (int k = 1; k <= stars; k++)
        {
            if (!GameDataManager.instance.didGetLevelStarsReward(mainOrder, order, k))
            {
                coins += GameDataManager.starsToCoins[k];
                GameDataManager.instance.setLevelStarsRewardStatus(mainOrder, order, k, true);
            }
        }

        if (coins > 0)
        {
            SkinShopDataManager.Instance.AddCoin(coins);
            GameDataManager.instance.addLevelRestCoins(mainOrder, order, -coins);
        }
        return coins;
    }

    private bool showSkinBoxIfDue()
    {
        skinName = CharacterSkinTable.instance.getSkinName(LevelDes.instance.mainOrder, LevelDes.instance.order);
        if (skinName == null || !GameDataManager.instance.isLevelSkinBoxVaild(LevelDes.instance.mainOrder, LevelDes.instance.order))
        {
            return false;
        }

        dressBoxDialog.gameObject.SetActive(true);
        return true;
    }

    private bool showTurntableIfDue()
    {
        if (!GameDataManager.instance.getLevelTurntableStatus(LevelDes.instance.mainOrder, LevelDes.instance.order))
        {
            return false;
        }

        GameDataManager.instance.setLevelTurntableStatus(LevelDes.instance.mainOrder, LevelDes.instance.order, false);
        Instantiate(Resources.Load<GameObject>("line_physics/Pre/TurnTablePanel"), GameObject.Find("Canvas").transform);
        return true;
    }

    /// <summary>
    /// The skin box's open button: a rewarded video, then the box opens and its skin is unlocked.
    /// </summary>
    public void openSkinBox()
    {
        if (!GameDataManager.instance.isLevelSkinBoxVaild(LevelDes.instance.mainOrder, LevelDes.instance.order))
        {
            return;
        }

        if (!AdsManager.instance.isRewardedVideoValid(AdsHelper.ADMOB_REWARDVIDEO_ID))
        {
            EventMessage toast = new EventMessage();
            toast.param = "There is no rewarded video.";
            EventManager.instance.notify("gameuicontroller_toast_in_game", toast);
            return;
        }

        GameUIController.instance.audioBeforeRewardVideo();
        AdsManager.instance.rewardedVideo(AdsHelper.ADMOB_REWARDVIDEO_ID, onSkinBoxVideoFinish, GameUIController.instance.audioAfterRewardVideo);
    }

    private void onSkinBoxVideoFinish()
    {
        GameUIController.instance.audioAfterRewardVideo();
        SkinShopDataManager.Instance.UnlockSkin(skinName);
        GameDataManager.instance.setLevelSkinBoxStatus(LevelDes.instance.mainOrder, LevelDes.instance.order, true);
        dressBoxDialog.openBox();
    }

    /// <summary>
    /// The skin box's close (and skip) button.
    /// </summary>
    public void closeSkinBox()
    {
        dressBoxDialog.gameObject.SetActive(false);
        EventManager.instance.notify("gameuicontroller_popup_in_windialog_close", null);
    }
}
