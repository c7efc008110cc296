/*
 * Drives the in-game HUD and the dialogs that follow a finished level, reacting to events it
 * registers on EventManager in Awake and removes in OnDestroy. Start picks one of three HUD setups
 * by level type. Only the common setup wires the ink controller's callback, so only there does
 * each drawing stroke update the ink bar. On a win, onWin counts three-star results and afterWin
 * shows the win dialog; dealPopupDialig then queues rating and chapter prompts that run one at a
 * time. The first prompt starts once the win dialog's box message reports no box popup, and each
 * later one starts when a popup-close event arrives. Scene changes hand their target mode to the
 * Start scene through CustomPlayerPrefs.
 */
using EasyMessageSystem;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using System.Collections;

public class GameUIController : MonoBehaviour
{
    /// <summary>
    /// Preference key for the 150-star prompt in dealPopupDialig; the prompt is queued only while
    /// the stored value is 0, and its action writes 1, so it runs at most once.
    /// </summary>
    public const string SHOW_GOTOPANDADOM = "showgotopandadom";
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened controller.
    /// </summary>
    public static GameUIController instance;

    [Header("模块系列")]
    public InkController inkController;

    [Header("界面组件系列")]
    public RectTransform topMenu;
    public RectTransform inkContent;
    /// <summary>
    /// Hidden by the daily-challenge and interesting-level setups; only initCommonUI leaves them
    /// visible.
    /// </summary>
    public GameObject[] inkContentExceptAdsBtn;
    public Text levelLable;
    public Text inkNumber;
    public Slider inkBar;
    public Image HintIconInTopBar;
    /// <summary>
    /// Shown when needHighLightHintInGame holds, and hidden again on the first in-game hint
    /// request.
    /// </summary>
    public GameObject highLightHint;
    public Image hardIcon;
    public Text hardText;
    public Text hardText2;
    public GameObject difficultyContent;
    public GameObject difficultyLable;
    public Text difficultyPassText;
    public Text difficultyText;
    public Text challengeTextOnBegin;

    [Header("弹窗系列")]
    public WinDialog winDialog;
    public DailyChallengeWinDialog dailyChallengeWinDialog;
    public FailDialog failDialog;
    public DailyChallengeFailDialog dailyChallengeFailDialog;
    public GameObject goToOthersChapterDialog;
    public Toast toast;

    [Header("其他")]
    public GameObject canvasInputObstacle;
    public GameObject adsIconInWinDialogBtn;
    public GameObject adsIconInFailDialogBtn;
    public GameObject editorEdgesFlag;
    /// <summary>
    /// Hidden together by dealAdsButtonWhenTutorialValid.
    /// </summary>
    public GameObject[] adsButtons;
    /// <summary>
    /// Scaled up by optForDiffrent on screens taller than the 1.77 height-to-width reference.
    /// </summary>
    public GameObject[] diffrentDevicesOptObjs;

    [Header("资源引用系列")]
    public Sprite HintIconWithVideo;
    public Sprite HintIconWithoutVideo;
    public Sprite[] difficultyPassSprites;
    public Sprite[] difficultyUnpassSprites;

    //控制弹窗队列变量相关
    private Queue<Action> popupQueue = new Queue<Action>();
    /// <summary>
    /// Set once dealPopupDialig has filled the queue; boxInWinDialogListener starts the queue
    /// itself only when this is already true.
    /// </summary>
    private bool didFinishHandlePopupDialog = false;
    /// <summary>
    /// Set only by the first-time chapter prompt; goToOthersChapter then opens the Start scene on
    /// chapter index 2 with the scaling flag.
    /// </summary>
    private bool needHighLightChapterLogo = false;
    /// <summary>
    /// Records that the win dialog's box message has arrived; if it came before dealPopupDialig,
    /// that method starts the queue after its delay instead.
    /// </summary>
    private bool reciveBoxInWinDialogMsg = false;
    /// <summary>
    /// True when the win dialog showed its own box popup; the queue then waits for that popup's
    /// close event rather than starting right away.
    /// </summary>
    private bool didBoxInWinDialogPopup = false;

    /// <summary>
    /// False from onWin until afterWin, so RestartInEditor is ignored while a win is being
    /// processed.
    /// </summary>
    private bool isRestartValid = true;

    // Use this for initialization
    void Awake()
    {
        instance = this;

        // Each registration here has a matching unregister in OnDestroy; the last two keys map to
        // the same handler, so either close event advances the popup queue.
        EventManager.instance.register("gamecontroller_win", onWin);
        EventManager.instance.register("gamecontroller_after_win", afterWin);
        EventManager.instance.register("gamecontroller_after_fail", afterFail);
        EventManager.instance.register("gameuicontroller_toast_in_game", toastMsg);
        EventManager.instance.register("windialog_finish_handle_box", boxInWinDialogListener);
        EventManager.instance.register("gameuicontroller_popup_in_windialog_close", onPopupInWinDialogClose);
        EventManager.instance.register("common_dialog_turntable_close", onPopupInWinDialogClose);
    }

    // Use this for initialization
    void Start()
    {
        initUI();
    }

    /// <summary>
    /// Only daily challenges open a dialog from this handler; default and interesting levels show
    /// nothing here.
    /// </summary>
    private void afterFail(EventMessage msg)
    {
        switch (msg.getParam<LevelDes.LevelType>())
        {
            case LevelDes.LevelType.Default:
                break;
            case LevelDes.LevelType.InterestringLevel:
                break;
            case LevelDes.LevelType.DailyChallenge:
                dailyChallengeFailDialog.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Device adjustments run first, then exactly one level-type setup; any type other than daily
    /// challenge or interesting level, Default included, gets the common UI.
    /// </summary>
    private void initUI()
    {
        optForDiffrent();

        if (GlobalConfig.IS_IPHONEX)
        {
            ForiphoneX();
        }

        if (LevelDes.instance.levelType == LevelDes.LevelType.DailyChallenge)
        {
            initDailyChallengeUI();
        }
        else if (LevelDes.instance.levelType == LevelDes.LevelType.InterestringLevel)
        {
            initInterestingLevelUI();
        }
        else
        {
            initCommonUI();
        }
    }

    /// <summary>
    /// Scales each listed object by how much taller the screen is than the 1.77 reference. Example:
    /// a 1125x2436 screen gives a ratio of about 2.165 and a scale of about 1.223, so an object at
    /// unit scale grows to about 1.223; screens at or below 1.77 are untouched.
    /// </summary>
    private void optForDiffrent()
    {
        float referenceRatio = 1.77f;
        // Multiplying by 1.0f forces float division; integer division would truncate the ratio to
        // a whole number.
        float screenRatio = Screen.height * 1.0f / Screen.width;
        if (screenRatio > referenceRatio)
        {
            float scale = screenRatio / referenceRatio;
            Log.i("optForDiffrent " + scale);
            // Always true inside this branch, because screenRatio > referenceRatio already holds.
            if (scale > 1f)
            {
                foreach (GameObject go in diffrentDevicesOptObjs)
                {

                    // Multiplies the current scale rather than replacing it, so objects whose
                    // prefab scale is not 1 keep their proportions.
                    go.transform.localScale = scale * go.transform.localScale;
                }
            }
        }
    }

    /// <summary>
    /// The challenge number is 4 minus the attempts left: with TodayDCTimeLeft at 3 the label reads
    /// Challenge 1, and at 1 it reads Challenge 3. No ink callback is wired here.
    /// </summary>
    private void initDailyChallengeUI()
    {
        difficultyContent.SetActive(false);

        foreach (GameObject go in inkContentExceptAdsBtn)
        {
            go.SetActive(false);
        }
        handleHintIconInTopBar();
        levelLable.text = "Challenge " + (4 - DailyChallengeDataManager.Instance.TodayDCTimeLeft);

        showChallengeTextOnBegin("" + (4 - DailyChallengeDataManager.Instance.TodayDCTimeLeft));
    }

    /// <summary>
    /// Shows the text's parent panel and hides it after 1.5 seconds through a delayed coroutine;
    /// each call starts its own timer, so the earliest pending timer hides the panel first.
    /// </summary>
    public void showChallengeTextOnBegin(string str)
    {
        challengeTextOnBegin.text = str;
        challengeTextOnBegin.transform.parent.gameObject.SetActive(true);
        StartCoroutine(CoroutineHelper.StartCoroutineDelay(1.5f, () =>
        {
            challengeTextOnBegin.transform.parent.gameObject.SetActive(false);
        }));
    }

    /// <summary>
    /// Same hiding as the daily challenge, with no ink callback; ads buttons are also hidden while
    /// a tutorial hint is shown.
    /// </summary>
    private void initInterestingLevelUI()
    {
        difficultyContent.SetActive(false);

        foreach (GameObject go in inkContentExceptAdsBtn)
        {
            go.SetActive(false);
        }

        handleHintIconInTopBar();

        if (LevelDes.instance.needShowHint)
        {
            dealAdsButtonWhenTutorialValid();
        }

        levelLable.text = "Level " + LevelDes.instance.order;
    }

    private void initCommonUI()
    {
        // Only this setup assigns the callback, so the ink bar and percentage change only on
        // common levels.
        inkController.onInkUsing = onInkUsing;
        levelLable.text = "Level " + LevelDes.instance.order;
        inkNumber.text = "100%";
        inkBar.value = 1f;
        // Difficulty and pass rate are looked up by zero-based chapter index (mainOrder - 1) and
        // the level's resource name; difficulty then serves as a one-based sprite index, so it
        // must lie between 1 and each array's length.
        int difficulty = GameDataManager.levelDifficulty[LevelDes.instance.mainOrder - 1][LevelDes.instance.levelResName];
        int hardPercent = GameDataManager.levelPassRate[LevelDes.instance.mainOrder - 1][LevelDes.instance.levelResName];
        // Finished levels get the pass sprite and unfinished ones the unpass sprite, on both the
        // top-bar icon and the label's child named Icon.
        if (GameDataManager.instance.isLevelFinish(LevelDes.instance.mainOrder, LevelDes.instance.order))
        {
            Sprite pass = difficultyPassSprites[difficulty - 1];
            hardIcon.sprite = pass;
            difficultyLable.transform.Find("Icon").GetComponent<Image>().sprite = pass;
        }
        else
        {
            Sprite unpass = difficultyUnpassSprites[difficulty - 1];
            hardIcon.sprite = unpass;
            difficultyLable.transform.Find("Icon").GetComponent<Image>().sprite = unpass;
        }

        hardText.text = hardPercent + "%";
        difficultyPassText.text = hardPercent + "% Pass";
        // Difficulty 3 colors all three pass-rate texts orange-red (255, 72, 0).
        if (difficulty == 3)
        {
            difficultyPassText.color = new Color(255f / 255f, 72f / 255f, 0f);
            hardText.color = new Color(255f / 255f, 72f / 255f, 0f);
            hardText2.color = new Color(255f / 255f, 72f / 255f, 0f);
        }

        // Difficulty 1 leaves the label hidden; 2 shows Hard and 3 shows Very Hard; any higher
        // value shows the label with whatever text it already had.
        if (difficulty >= 2)
        {
            switch (difficulty)
            {
                case 2:
                    difficultyText.text = "Hard";
                    break;
                case 3:
                    difficultyText.text = "Very Hard";
                    break;
            }

            difficultyLable.SetActive(true);
        }

        handleHintIconInTopBar();

        if (needHighLightHintInGame())
        {
            highLightHint.SetActive(true);
        }

        if (LevelDes.instance.needShowHint)
        {
            dealAdsButtonWhenTutorialValid();
        }
    }

    /// <summary>
    /// Before the player has finished GameConfig.show_ad_min_level levels, or when ads are turned
    /// off, the hint icon loses its video badge and the ad icons on the win and fail dialog buttons
    /// are hidden; otherwise those icons are left as they are. SetNativeSize then fits the rect to
    /// the chosen sprite.
    /// </summary>
    private void handleHintIconInTopBar()
    {
        if (GameDataManager.instance.getFinishLevelsCount() < GameConfig.show_ad_min_level || AdsManager.instance.userTurnOffAds)
        {
            HintIconInTopBar.sprite = HintIconWithoutVideo;
            adsIconInWinDialogBtn.SetActive(false);
            adsIconInFailDialogBtn.SetActive(false);
        }
        else
        {
            HintIconInTopBar.sprite = HintIconWithVideo;
        }

        HintIconInTopBar.SetNativeSize();
    }

    /// <summary>
    /// Moves the top menu and the ink panel down by 105 local units; initUI calls this once at
    /// startup.
    /// </summary>
    private void ForiphoneX()
    {
        Vector3 pos = topMenu.localPosition;
        pos.y -= 105;
        topMenu.localPosition = pos;

        pos = inkContent.localPosition;
        pos.y -= 105;
        inkContent.localPosition = pos;
    }

    /// <summary>
    /// True once retries reach GameConfig.retry on a level without a tutorial hint; with a retry
    /// setting of 3, a retryCount of 3 or more turns the highlight on.
    /// </summary>
    private bool needHighLightHintInGame()
    {
        if ((LevelDes.instance.retryCount >= GameConfig.retry) && !LevelDes.instance.needShowHint)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Re-enables restart. Default and interesting levels then show their stars and queue post-win
    /// prompts; daily challenges only open their own win dialog and queue nothing.
    /// </summary>
    public void afterWin(EventMessage msg)
    {
        isRestartValid = true;
        switch (msg.getParam<LevelDes.LevelType>())
        {
            case LevelDes.LevelType.Default:
                showCommonWinDialog();

                dealPopupDialig();
                break;
            case LevelDes.LevelType.InterestringLevel:
                showCommonWinDialog();

                dealPopupDialig();
                break;
            case LevelDes.LevelType.DailyChallenge:
                dailyChallengeWinDialog.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Queues up to three prompts, in this order: rating, go to chapter 2, then the 150-star
    /// prompt. The playReason map always carries all three keys, with true for each queued prompt,
    /// and is broadcast so listeners know which prompts are coming. The actions run later through
    /// handlePopupQueue, which dequeues one per call.
    /// </summary>
    private void dealPopupDialig()
    {
        // Seconds to wait before starting the queue when the box message arrived before this
        // method ran.
        float delay = 2.5f;

        Dictionary<string, bool> playReason = new Dictionary<string, bool>();
        playReason.Add("MessageSystemParams-RatingPopupStatus", false);
        playReason.Add("MessageSystemParams-Go2ndChapterPopupStatus", false);
        playReason.Add("MessageSystemParams-Go4thChapterPopupStatus", false);

        // Rating is considered only while needRate holds; the first-time case is checked before
        // the three-star case, so at most one rating prompt is queued.
        if (GameDataManager.instance.needRate())
        {
            if (needRateBecauseOfFirstTime())
            {
                playReason["MessageSystemParams-RatingPopupStatus"] = true;
                popupQueue.Enqueue(() =>
                    {
                        // Each action lowers the input blocker that handlePopupQueue raised, so
                        // the popup it opens can receive input.
                        canvasInputObstacle.SetActive(false);

                        showRateDialog();

                        GameDataManager.instance.setHasShowRate(true);
                    });
            }
            else if (needRateBecauseOf3Stars())
            {
                playReason["MessageSystemParams-RatingPopupStatus"] = true;
                popupQueue.Enqueue(() =>
                    {
                        canvasInputObstacle.SetActive(false);

                        showRateDialog();

                        // Resetting to zero restarts the count of three-star wins that
                        // onCommonLevelWin builds up.
                        GameDataManager.instance.set3StarCountSinceLastRate(0);
                    });
            }
        }

        //3.5弹窗
        if (canShowGoOtherChapterDialog() && !hasUserPlay2Chapter() && !GameDataManager.instance.isLevelFinish(2, 1))
        {
            // The first-time case is checked before the play-count case; when neither matches, the
            // else branch stores an incremented counter, so each qualifying win without this
            // prompt adds one.
            if (needGoOtherChapterDialogBecauseOfFirstTime())
            {
                playReason["MessageSystemParams-Go2ndChapterPopupStatus"] = true;
                popupQueue.Enqueue(() =>
                    {
                        canvasInputObstacle.SetActive(false);

                        goToOthersChapterDialog.SetActive(true);

                        GameDataManager.instance.setHasShowGoOtherChapterDialog(true);
                        needHighLightChapterLogo = true;
                    });
            }
            else if (needGoOtherChapterDialogBecauseOfPlayCount())
            {
                playReason["MessageSystemParams-Go2ndChapterPopupStatus"] = true;
                popupQueue.Enqueue(() =>
                    {
                        canvasInputObstacle.SetActive(false);

                        goToOthersChapterDialog.SetActive(true);

                        GameDataManager.instance.setGoOtherChapterDialogCounter(0);
                    });
            }
            else
            {
                // Example with GameConfig.theme_continue at 3: two wins without the prompt take
                // the counter from 0 to 2, and the next win with retryCount 0 sees 2 + 1 = 3 and
                // queues the prompt, which resets the counter.
                int counter = GameDataManager.instance.getGoOtherChapterDialogCounter();
                counter++;
                GameDataManager.instance.setGoOtherChapterDialogCounter(counter);
            }
        }

        //3.6弹窗
        if (GameDataManager.instance.getTotalStarCount() >= 150
            && CustomPlayerPrefs.GetInt(SHOW_GOTOPANDADOM, 0) == 0)
        {
            playReason["MessageSystemParams-Go4thChapterPopupStatus"] = true;
            popupQueue.Enqueue(() =>
                    {
                        canvasInputObstacle.SetActive(false);

                        RatingPlugins.Instance.ShowGoPandadom();

                        CustomPlayerPrefs.SetInt(SHOW_GOTOPANDADOM, 1);
                    });
        }

        // Must be set before the notify below, because listeners may send the box message
        // synchronously and rely on this flag; such a message starts the queue itself.
        bool boxMsgArrivedBefore = reciveBoxInWinDialogMsg;
        didFinishHandlePopupDialog = true;

        EventMessage popupMsg = new EventMessage();
        popupMsg.param = playReason;

        EventManager.instance.notify("gameuicontroller_finish_handle_dialogs", popupMsg);

        // True if any prompt was queued. The blocker is then raised and stays up until the first
        // action lowers it; with nothing queued it is left alone.
        bool enableInputObstacle = false;
        foreach (string key in playReason.Keys)
        {
            enableInputObstacle = enableInputObstacle || playReason[key];
        }

        if (enableInputObstacle)
        {
            canvasInputObstacle.SetActive(true);
        }

        // Starts the queue here only if the box message came earlier and reported no box popup. If
        // the message comes later, boxInWinDialogListener starts the queue; if a box popup was
        // shown, its close event does.
        if (boxMsgArrivedBefore && !didBoxInWinDialogPopup)
        {
            StartCoroutine(CoroutineHelper.StartCoroutineDelay(delay, () =>
            {
                handlePopupQueue();
            }));
        }
    }

    /// <summary>
    /// Blocks restart until afterWin; only default and interesting levels update the three-star
    /// counter.
    /// </summary>
    public void onWin(EventMessage msg)
    {
        isRestartValid = false;
        switch (msg.getParam<LevelDes.LevelType>())
        {
            case LevelDes.LevelType.Default:
                onCommonLevelWin();
                break;
            case LevelDes.LevelType.InterestringLevel:
                onCommonLevelWin();
                break;
            case LevelDes.LevelType.DailyChallenge:
                break;
        }
    }

    /// <summary>
    /// A three-star result counts toward the rating prompt only after more than
    /// GameConfig.score_first finished levels; the stars come from the used ink stored for this
    /// level.
    /// </summary>
    private void onCommonLevelWin()
    {
        if (GameDataManager.instance.getFinishLevelsCount() > GameConfig.score_first
                && InkHelper.usedInkToStars(GameDataManager.instance.getLevelUsedInk(LevelDes.instance.mainOrder, LevelDes.instance.order)) == 3)
        {
            GameDataManager.instance.set3StarCountSinceLastRate(GameDataManager.instance.get3StarCountSinceLastRate() + 1);
        }
    }

    private bool canShowGoOtherChapterDialog()
    {
        if (GameDataManager.instance.getFinishLevelsCount() < GameConfig.theme_first)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Counts chapters, numbered from 1, whose first level is finished; returns true once at least
    /// two are.
    /// </summary>
    private bool hasUserPlay2Chapter()
    {
        int finishChapterCount = 0;
        for (int i = 1; i <= GameDataManager.chapterAndLevels.Count; i++)
        {
            if (GameDataManager.instance.isLevelFinish(i, 1))
            {
                finishChapterCount++;
            }
        }

        return finishChapterCount >= 2;
    }

    /// <summary>
    /// Fires only when the finished-level count equals GameConfig.theme_first exactly and the
    /// prompt has never been shown.
    /// </summary>
    private bool needGoOtherChapterDialogBecauseOfFirstTime()
    {
        if (GameDataManager.instance.getFinishLevelsCount() == GameConfig.theme_first
            && !GameDataManager.instance.hasShowGoOtherChapterDialog())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only wins with retryCount 0 can trigger. The stored counter is compared as counter + 1
    /// without being saved here; dealPopupDialig's else branch stores the increment.
    /// </summary>
    private bool needGoOtherChapterDialogBecauseOfPlayCount()
    {
        if (LevelDes.instance.retryCount == 0)
        {
            int counter = GameDataManager.instance.getGoOtherChapterDialogCounter();
            counter++;

            if (counter >= GameConfig.theme_continue)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Fires only when the finished-level count equals GameConfig.score_first exactly and the
    /// rating has never been shown.
    /// </summary>
    private bool needRateBecauseOfFirstTime()
    {
        if (GameDataManager.instance.getFinishLevelsCount() == GameConfig.score_first
            && !GameDataManager.instance.hasShowRate())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Allows at most one three-star rating prompt per date string: today's string must differ from
    /// the stored last-rate date, and at least GameConfig.score_interval three-star wins must have
    /// been counted.
    /// </summary>
    private bool needRateBecauseOf3Stars()
    {
        if (!GameDataManager.getDateString().Equals(GameDataManager.instance.getLastRateDate())
            && GameDataManager.instance.get3StarCountSinceLastRate() >= GameConfig.score_interval)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Storing today's date string makes needRateBecauseOf3Stars return false for the rest of that
    /// date.
    /// </summary>
    private void showRateDialog()
    {
        RatingPlugins.Instance.ShowRating();

        initRating();

        GameDataManager.instance.setLastRateDate(GameDataManager.getDateString());
    }

    /// <summary>
    /// Both rating callbacks lead into this controller; closing posts the same popup-close event
    /// that advances the queue.
    /// </summary>
    private void initRating()
    {
        RatingPanelManager.Instance.ratingBtnClick = onRate;
        RatingPanelManager.Instance.ratingClose = onRatingClose;
    }

    /// <summary>
    /// Rating页面的关闭按钮监听返回值调用的方法
    /// </summary>
    public void onRatingClose()
    {
        // Posting the event, rather than calling handlePopupQueue directly, reaches
        // onPopupInWinDialogClose through the registration made in Awake.
        EventManager.instance.notify("gameuicontroller_popup_in_windialog_close", null);
    }

    /// <summary>
    /// goToOthersChapterDialog弹窗的关闭按钮监听返回值调用的方法
    /// </summary>
    public void onGoToOthersChapterDialogClose()
    {
        EventManager.instance.notify("gameuicontroller_popup_in_windialog_close", null);
    }

    /// <summary>
    /// Rating按钮点击的回掉方法
    /// </summary>
    /// <param name="starCount"></param>
    public void onRate(int starCount)
    {
        // One or two stars stop future rating prompts. Three or four only hide the panel and keep
        // needRate, so three-star prompts can return. Five opens the store page and also stops
        // prompts.
        Log.i("onRate " + starCount);
        RatingPlugins.Instance.DisableRating();

        if (starCount <= 2)
        {
            GameDataManager.instance.setNeedRate(false);
            return;
        }
        else if (starCount <= 4)
        {

        }
        else if (starCount == 5)
        {
            Application.OpenURL(GameConfig.GAME_APPSTORE_URL);

            GameDataManager.instance.setNeedRate(false);
            return;
        }
    }

    /// <summary>
    /// Converts used ink into a remaining fraction rounded to two decimals and clamped at zero.
    /// Example with limitInk 100: 25 used gives 0.25, so the bar is 0.75 and the text reads 75%;
    /// 120 used gives -0.2, clamped to 0.
    /// </summary>
    public void onInkUsing(float used)
    {
        double usedPercent = Math.Round((used * 1.0f / inkController.limitInk), 2);

        double restPercent = 1 - usedPercent;
        restPercent = restPercent > 0 ? restPercent : 0;

        inkBar.value = (float)restPercent;

        inkNumber.text = ((int)(restPercent * 100)) + "%";
    }

    /// <summary>
    /// Ignored between onWin and afterWin; otherwise fades, plays the click sound and asks the game
    /// controller to reset.
    /// </summary>
    public void RestartInEditor()
    {
        if (!isRestartValid)
        {
            return;
        }

        FadeImgController.Instance.StartFadeIn();
        AudioManager.Instance.PlayAudioEffect("button", 1f);

        EventManager.instance.notify("gamecontroller_reset", null);
    }

    /// <summary>
    /// The daily-challenge test flag goes to demo_menu and returns early, skipping the sound,
    /// banner and click-back event. Otherwise LoadStartSceneMode is 0 after a daily challenge, or 2
    /// for other levels along with the current chapter index.
    /// </summary>
    public void demoOnHomeClick()
    {
        EventManager.instance.notify("gameuicontroller_player_leave_game_scene", null);

        if (GameController.isDailyChallengeLevelTest)
        {
            SceneManager.LoadScene("demo_menu", LoadSceneMode.Single);
            return;
        }
        else if (LevelDes.instance.levelType == LevelDes.LevelType.DailyChallenge)
        {
            // SceneManager.LoadScene finishes in a later frame, so preferences written right after
            // the call are already stored when the new scene loads.
            SceneManager.LoadScene("Start");
            CustomPlayerPrefs.SetInt("LoadStartSceneMode", 0);
        }
        else
        {
            SceneManager.LoadScene("Start");
            CustomPlayerPrefs.SetInt("CurrentChapterIndex", GameDataManager.instance.getChapterIndex());
            CustomPlayerPrefs.SetInt("LoadStartSceneMode", 2);
        }

        AudioManager.Instance.PlayAudioEffect("button", 1f);
        AdsManager.instance.setBannerVisiable(true);
        EventManager.instance.notify("gameuicontroller_player_click_back", null);
    }

    /// <summary>
    /// Stars come from the fraction of ink used, rounded to two decimals; 30 of 100 gives 0.3,
    /// leaving 0.7, which is 3 stars.
    /// </summary>
    public void showCommonWinDialog()
    {
        winDialog.gameObject.SetActive(true);

        float usedPercent = (float)Math.Round((inkController.usedInk) * 1.0f / inkController.limitInk, 2);
        winDialog.show(InkHelper.usedInkToStars(usedPercent));
    }

    public void showFailDialog()
    {
        failDialog.show();
    }

    /// <summary>
    /// Advances only from a finished level. Within the chapter it loads the next level, using the
    /// incremented one-based order as the inner lookup key; from the chapter's last level it calls
    /// goToOthersChapter instead. Unfinished levels do nothing.
    /// </summary>
    public void nextLevel()
    {
        int mainOrder = LevelDes.instance.mainOrder;
        int order = LevelDes.instance.order;

        if (GameDataManager.instance.isLevelFinish(mainOrder, order))
        {
            int LevelCount = GameDataManager.instance.getChapterLevelsCount(mainOrder);

            if (order < LevelCount)
            {
                ++order;

                string mainLevelId = GameDataManager.orderedLevelID[mainOrder - 1][order];

                GameDataManager.instance.setLevelForGameScene(mainLevelId);

                SceneManager.LoadScene("game");

                AudioManager.Instance.PlayAudioEffect("button", 1f);

                EventManager.instance.notify("gameuicontroller_player_enter_next_level", null);
            }
            else
            {
                goToOthersChapter();
            }
        }
        else
        {
            return;
        }
    }

    public void showToast(string info)
    {
        toast.infoText.text = info;
        toast.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears the highlight, then gives the hint without a video under the same threshold and ads
    /// opt-out used for the top-bar icon. Otherwise a loaded rewarded video is required; audio is
    /// muted first, and both showHint and the second callback unmute it.
    /// </summary>
    public void getHintViaVideoAdsInGame()
    {
        if (highLightHint.active)
        {
            highLightHint.SetActive(false);
        }

        if (GameDataManager.instance.getFinishLevelsCount() < GameConfig.show_ad_min_level || AdsManager.instance.userTurnOffAds)
        {
            showHint();
            return;
        }

        if (!AdsManager.instance.isRewardedVideoValid(AdsHelper.ADMOB_REWARDVIDEO_ID))
        {
            showToast("There is no rewarded video.");
            return;
        }

        audioBeforeRewardVideo();

        AdsManager.instance.rewardedVideo(AdsHelper.ADMOB_REWARDVIDEO_ID, showHint, audioAfterRewardVideo);
    }

    /// <summary>
    /// Unlike the in-game path, this checks adsValid for the free case, and the hint is applied by
    /// posting the use-hint event and reloading the game scene.
    /// </summary>
    public void getHintViaVideoAdsInFailDialog()
    {
        if (GameDataManager.instance.getFinishLevelsCount() < GameConfig.show_ad_min_level || !GameDataManager.instance.adsValid())
        {
            setHintAndReload();
            return;
        }

        if (!AdsManager.instance.isRewardedVideoValid(AdsHelper.ADMOB_REWARDVIDEO_ID))
        {
            showToast("There is no rewarded video.");
            return;
        }

        audioBeforeRewardVideo();

        AdsManager.instance.rewardedVideo(AdsHelper.ADMOB_REWARDVIDEO_ID, setHintAndReload, audioAfterRewardVideo);
    }

    /// <summary>
    /// Reuses the fail-dialog path, so a hint taken from the win dialog also reloads the level.
    /// </summary>
    public void getHintViaVideoAdsInWinDialog()
    {
        getHintViaVideoAdsInFailDialog();
    }

    public void getRemoveADsInWinDialog()
    {
        RatingPlugins.Instance.ShowPurchasePanel();
    }

    private void setHintAndReload()
    {
        EventManager.instance.notify("gameuicontroller_player_use_hint", null);

        SceneManager.LoadScene("game");

        audioAfterRewardVideo();
    }

    public void showHint()
    {
        dealAdsButtonWhenTutorialValid();

        EventManager.instance.notify("gameuicontroller_player_use_hint", null);

        audioAfterRewardVideo();
    }

    /// <summary>
    /// Called when a tutorial hint is active and after any in-game hint is used.
    /// </summary>
    public void dealAdsButtonWhenTutorialValid()
    {
        foreach (GameObject go in adsButtons)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Mutes only the channels the player has enabled, so audioAfterRewardVideo unmutes the same
    /// set and leaves disabled channels as they are.
    /// </summary>
    public void audioBeforeRewardVideo()
    {
        if (GameDataManager.instance.getGameSound())
        {
            AudioManager.Instance.audioEffect.mute = true;
        }

        if (GameDataManager.instance.getGameMusic())
        {
            AudioManager.Instance.audioBG.mute = true;
        }
    }

    public void audioAfterRewardVideo()
    {
        if (GameDataManager.instance.getGameSound())
        {
            AudioManager.Instance.audioEffect.mute = false;
        }

        if (GameDataManager.instance.getGameMusic())
        {
            AudioManager.Instance.audioBG.mute = false;
        }
    }

    /// <summary>
    /// Sets LoadStartSceneMode to 1; after the first-time chapter prompt, it also selects chapter
    /// index 2 with IsChapterScaling set to 1.
    /// </summary>
    public void goToOthersChapter()
    {
        EventManager.instance.notify("gameuicontroller_player_leave_game_scene", null);

        AdsManager.instance.setBannerVisiable(true);
        AudioManager.Instance.PlayAudioEffect("button", 1f);

        if (needHighLightChapterLogo)
        {
            CustomPlayerPrefs.SetInt("CurrentChapterIndex", 2);
            CustomPlayerPrefs.SetInt("IsChapterScaling", 1);
        }

        SceneManager.LoadScene("Start");
        CustomPlayerPrefs.SetInt("LoadStartSceneMode", 1);
        EventManager.instance.notify("gameuicontroller_player_click_home", null);
    }

    /// <summary>
    /// LoadStartSceneMode 3 is written before the load.
    /// </summary>
    public void gotoCupUI()
    {
        EventManager.instance.notify("gameuicontroller_player_leave_game_scene", null);

        CustomPlayerPrefs.SetInt("LoadStartSceneMode", 3);
        SceneManager.LoadScene("Start");
    }

    /// <summary>
    /// Works only when GlobalConfig.EASY_WIN is set. It fixes used ink at 8 and posts the
    /// target-reached event; with a limit of 100 that is 0.08 used, giving 3 stars.
    /// </summary>
    public void easyWin()
    {
        if (GlobalConfig.EASY_WIN)
        {
            inkController.usedInk = 8f;

            EventManager.instance.notify("character_meet_targer", null);
        }
    }

    private void toastMsg(EventMessage msg)
    {
        string info = msg.getParam<string>();
        showToast(info);
    }

    private void onPopupInWinDialogClose(EventMessage msg)
    {
        handlePopupQueue();
    }

    /// <summary>
    /// The bool parameter is true when the win dialog showed its own box popup; in that case the
    /// queue waits for the close event.
    /// </summary>
    private void boxInWinDialogListener(EventMessage msg)
    {
        reciveBoxInWinDialogMsg = true;
        didBoxInWinDialogPopup = msg.getParam<bool>();

        if (!didBoxInWinDialogPopup && didFinishHandlePopupDialog)
        {
            handlePopupQueue();
        }
        else
        {
            //其他弹窗展示的逻辑写在onPopupInWinDialogClose里
        }
    }

    /// <summary>
    /// An empty queue leaves everything unchanged. Otherwise the blocker is raised and the next
    /// action runs 0.25 seconds later.
    /// </summary>
    private void handlePopupQueue()
    {
        if (popupQueue.Count > 0)
        {
            canvasInputObstacle.SetActive(true);

            //这里延迟是为了优化上一个弹窗继续被点击导致新弹窗被遮挡的问题
            StartCoroutine(CoroutineHelper.StartCoroutineDelay(0.25f, () =>
            {
                popupQueue.Dequeue().Invoke();
            }));
        }
    }

    /// <summary>
    /// LoadStartSceneMode 4 is written before the load.
    /// </summary>
    public void gotoShop()
    {
        EventManager.instance.notify("gameuicontroller_player_leave_game_scene", null);

        CustomPlayerPrefs.SetInt("LoadStartSceneMode", 4);
        SceneManager.LoadScene("Start");
    }

    /// <summary>
    /// Removes every handler added in Awake, so events posted after destruction no longer reach
    /// this controller.
    /// </summary>
    private void OnDestroy()
    {
        EventManager.instance.unregister("gamecontroller_win", onWin);
        EventManager.instance.unregister("gamecontroller_after_fail", afterFail);
        EventManager.instance.unregister("gamecontroller_after_win", afterWin);
        EventManager.instance.unregister("gameuicontroller_toast_in_game", toastMsg);
        EventManager.instance.unregister("windialog_finish_handle_box", boxInWinDialogListener);
        EventManager.instance.unregister("gameuicontroller_popup_in_windialog_close", onPopupInWinDialogClose);
        EventManager.instance.unregister("common_dialog_turntable_close", onPopupInWinDialogClose);
    }
}
