/*
 * Runs one play of a level in the game scene, from loading to win or fail. Awake registers event
 * handlers, fills the shared LevelDes record from the level name or the daily-challenge data, and
 * instantiates the level prefab. Start then logs analytics, counts retries, fits camera and level
 * to the screen, builds the boundary and prepares the level by type. Reaching the target leads
 * through onFinish to a per-type win handler, and touching the edges leads to onFail; each
 * notifies result events and schedules follow-ups in delayed coroutines. Once isFinish is set,
 * later target or edge events are ignored.
 */
using UnityEngine;
using EasyMessageSystem;
using GameAnalyticsSDK;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Points at the controller whose Awake ran last; other code reaches the running game through
    /// it.
    /// </summary>
    public static GameController instance = null;
    /// <summary>
    /// Assigned by loadLevel from the instantiated prefab; stays null if the prefab is missing, and
    /// Start then skips the per-type setup.
    /// </summary>
    public Level currentLevel;
    public DrawingManager drawingManager;
    public InkController inkController;
    /// <summary>
    /// Set by onFinish and checked by both collision handlers, so after a win no second win and no
    /// fail is processed.
    /// </summary>
    [HideInInspector]
    public bool isFinish = false;
    /// <summary>
    /// Set by onFail; a fail does not block a later win or a repeated fail.
    /// </summary>
    [HideInInspector]
    public bool isFail = false;
    public AdjustmentManager adjustmentManager;
    public EdgeCollider2D gameEdges;

    /// <summary>
    /// Static, so it survives scene reloads; counts daily-challenge levels finished in a row, and
    /// while it is zero initLevel snapshots the reward progress.
    /// </summary>
    public static int continueDailyChallengeCount = 0;
    private InputHelper inputHelper = new InputHelper();
    /// <summary>
    /// Makes the first-line event fire only once per controller.
    /// </summary>
    private bool isFirstTouchUp = true;
    /// <summary>
    /// When set, initLevel loads the name from GameDataManager directly and onFinish only shows the
    /// common win dialog.
    /// </summary>
    public static bool isDailyChallengeLevelTest = false;

    public InterestingLevel interestingLevel;

    /// <summary>
    /// Static record of the last level started, used by initRetryCounter; -1 means none, so the
    /// next start resets retryCount.
    /// </summary>
    public static int preMainLevel = -1;
    public static int preLevel = -1;

    /// <summary>
    /// Handlers are registered and initLevelDes fills LevelDes before initLevel, which reads
    /// levelType and levelResName. The physics step of 1/70 s is about 14.3 ms.
    /// </summary>
    void Awake()
    {
        instance = this;
        Application.targetFrameRate = 60;
        Time.fixedDeltaTime = 1f / 70;
        initInput();
        EventManager.instance.register("character_meet_edges", onCharacterMeetEdges);
        EventManager.instance.register("character_meet_targer", onCharacterMeetTarget);
        EventManager.instance.register("gameuicontroller_player_click_back", onPlayerQuitGame);
        EventManager.instance.register("gameuicontroller_player_click_home", onPlayerQuitGame);
        EventManager.instance.register("gameuicontroller_player_enter_next_level", onPlayerEnterNextLevel);
        EventManager.instance.register("interestinglevel_final_remind_finish", onInsterestingLevelFinalRemindFinish);
        EventManager.instance.register("gameuicontroller_player_use_hint", onPlayerUseHint);
        EventManager.instance.register("gameuicontroller_player_leave_game_scene", onPlayerLeaveGameScene);

        initLevelDes();
        initLevel();
    }

    private void initLevelDes()
    {
        // Regular level names are "<main>_<level>": "3_7" gives mainLevelIndex 3 and levelIndex 7;
        // int.Parse throws if a part is missing or not a number.
        if(GameDataManager.instance.getLevelType() == GameDataManager.VALUE_LEVEL_TYPE_DEFAULT)
        {
            //常规关卡
            string levelName = GameDataManager.instance.getLevelForGameScene();      //prefab名字就是小关卡的名字
            LevelDes.instance.levelResName = levelName;
            LevelDes.instance.thisTimePassLevel = false;
            string[] nameL = levelName.Split('_');
            LevelDes.instance.mainLevelIndex = int.Parse(nameL[0]);
            LevelDes.instance.levelIndex = int.Parse(nameL[1]);
            // Main indices from 99 up are remapped, 99 to 1 and 100 to 2, while lower ones stay as
            // they are; mainOrder minus one then indexes levelIDOrder, so it must be at least 1.
            LevelDes.instance.mainOrder = LevelDes.instance.mainLevelIndex >= 99 ? LevelDes.instance.mainLevelIndex - 98 : LevelDes.instance.mainLevelIndex;
            // The order inside the main level is looked up in that table by the full level name.
            LevelDes.instance.order = GameDataManager.levelIDOrder[LevelDes.instance.mainOrder - 1][GameDataManager.instance.getLevelForGameScene()];

            if (LevelDes.instance.mainLevelIndex >= 99)
            {
                LevelDes.instance.levelType = LevelDes.LevelType.InterestringLevel;                             //趣味关卡
                LevelDes.instance.needOutline = false;
            }
            else {
                LevelDes.instance.levelType = LevelDes.LevelType.Default;
                LevelDes.instance.needOutline = true;
            }
        }
        else if(GameDataManager.instance.getLevelType() == GameDataManager.VALUE_LEVEL_TYPE_DAILY_CHALLENGE)
        {

            //每日挑战
            LevelDes.instance.levelType = LevelDes.LevelType.DailyChallenge;

            //Resources/dailylevel中的目录
            LevelDes.instance.mainLevelIndex = DailyChallengeDataManager.Instance.TodayGroup;

            //mainLevelIndex目录下的文件
            LevelDes.instance.levelIndex = DailyChallengeDataManager.Instance.TodayLevel;

            // Daily challenges have no order; levelResName becomes, for group 2 and level 5,
            // "d_2_5". A level type other than the two handled leaves LevelDes unchanged.
            LevelDes.instance.mainOrder = LevelDes.instance.order = 0;

            //文件名
            LevelDes.instance.levelResName = "d_" + LevelDes.instance.mainLevelIndex + "_" + LevelDes.instance.levelIndex;

            LevelDes.instance.thisTimePassLevel = false;
            LevelDes.instance.needOutline = true;
        }
    }


    /// <summary>
    /// Derives the same fields from the name of the level already in the scene instead of from
    /// saved data; order is fixed at 1 rather than looked up. Any name containing "d_" is taken as
    /// a daily challenge.
    /// </summary>
    private void initLevelDesInEditor()
    {
        string levelName = currentLevel.gameObject.name;
        if(!levelName.Contains("d_"))
        {
            LevelDes.instance.levelResName = levelName;
            LevelDes.instance.thisTimePassLevel = false;
            string[] nameL = levelName.Split('_');
            LevelDes.instance.mainLevelIndex = int.Parse(nameL[0]);
            LevelDes.instance.levelIndex = int.Parse(nameL[1]);
            LevelDes.instance.mainOrder = LevelDes.instance.mainLevelIndex >= 99 ? LevelDes.instance.mainLevelIndex - 98 : LevelDes.instance.mainLevelIndex;
            LevelDes.instance.order = 1;
            if(LevelDes.instance.mainLevelIndex >= 99)
            {
                LevelDes.instance.levelType = LevelDes.LevelType.InterestringLevel;
            }
            else
            {
                LevelDes.instance.levelType = LevelDes.LevelType.Default;
            }
        }
		else
		{
            // "d_2_5" splits into "d", "2", "5", so indices 1 and 2 hold group and level.
            string[] strs = levelName.Split('_');
            LevelDes.instance.levelType = LevelDes.LevelType.DailyChallenge;
            LevelDes.instance.mainLevelIndex = int.Parse(strs[1]);
            LevelDes.instance.levelIndex = int.Parse(strs[2]);
            LevelDes.instance.mainOrder = LevelDes.instance.mainLevelIndex;
            LevelDes.instance.order = LevelDes.instance.levelIndex;
            LevelDes.instance.levelResName = levelName;
            LevelDes.instance.thisTimePassLevel = false;
        }
        
    }

    /// <summary>
    /// LevelDes outlives the scene, so the hint flag is cleared here to keep it from carrying into
    /// the next level.
    /// </summary>
    private void onPlayerQuitGame(EventMessage msg)
    {
        LevelDes.instance.needShowHint = false;
    }

    private void onPlayerEnterNextLevel(EventMessage msg)
    {
        LevelDes.instance.needShowHint = false;
    }

    // Use this for initialization
    void Start()
    {

        // The same "level_" name is used for the Complete and Fail events.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "level_" + LevelDes.instance.levelResName);

        // Runs first so retryCount is up to date before the level is set up.
        initRetryCounter();

        //根据设备大小，调整关卡位置
        adapterScreen();

        // Must follow adapterScreen, because it reads the camera size that adapterScreen sets.
        setEdges();

        if (currentLevel != null)
        {
            // Daily challenges take the common path, the same as regular levels.
            if(LevelDes.instance.levelType == LevelDes.LevelType.InterestringLevel)
            {
                onInterestringLevelStart();
            }
            else {
                onCommonLevelStart();
            }
        }
       // Sent after the per-type setup, and also when no level was loaded.
       EventManager.instance.notify("gamecontroller_start", null);
    }

    /// <summary>
    /// Starting the same main and level again increments retryCount: playing 3_7 twice gives 0,
    /// then 1. A different level resets it to 0 and becomes the new reference.
    /// </summary>
    private void initRetryCounter()
    {
        if(LevelDes.instance.mainLevelIndex == preMainLevel && LevelDes.instance.levelIndex == preLevel)
        {
            LevelDes.instance.retryCount += 1;
        }
        else
        {
            preMainLevel = LevelDes.instance.mainLevelIndex;
            preLevel = LevelDes.instance.levelIndex;
            LevelDes.instance.retryCount = 0;
        }
    }

    /// <summary>
    /// The prefab holds both variants; every child whose name lacks "InterestingLevel" is
    /// destroyed. Destroy takes effect at the end of the frame, so childCount does not shrink
    /// during the loop.
    /// </summary>
    private void onInterestringLevelStart()
    {
        //配置levelprefab的状态
        for (var i = 0; i < currentLevel.transform.childCount; i++)
        {
            GameObject temp = currentLevel.transform.GetChild(i).gameObject;
            if (!temp.name.Contains("InterestingLevel"))
            {
                Destroy(temp);
            }
        }

        // Transform.Find looks for a direct child named exactly "InterestingLevel".
        interestingLevel = currentLevel.transform.Find("InterestingLevel").GetComponent<InterestingLevel>();
        interestingLevel.begin();

        // The tutorial shows only if a hint was already requested for this level.
        if (LevelDes.instance.needShowHint)
        {
            interestingLevel.setTutorial(true);
        }
        else
        {
            interestingLevel.setTutorial(false);
        }

        drawingManager.gameObject.SetActive(true);
    }


    /// <summary>
    /// Does the opposite of the interesting-level setup, removing the InterestingLevel children.
    /// initTutorial sets the ink limit, so it runs before the init event.
    /// </summary>
    private void onCommonLevelStart()
    {
        //配置levelprefab的状态
        for (var i = 0; i < currentLevel.transform.childCount; i++)
        {
            GameObject temp = currentLevel.transform.GetChild(i).gameObject;
            if (temp.name.Contains("InterestingLevel"))
            {
                Destroy(temp);
            }
        }

        drawingManager.gameObject.SetActive(true);

        adjustmentManager.setType(currentLevel.adjustmentType);
        initTutorial();

        EventManager.instance.notify("gamecontroller_init_game", null);
    }


    //开始游玩的时候初始化关卡
    private void initLevel()
    {
        //如果是测试关卡
        if (isDailyChallengeLevelTest)
        {
            // Test mode takes the name from GameDataManager and ignores LevelDes.
            loadLevel(GameDataManager.instance.getLevelForGameScene());
        }
        else
        {
            if (LevelDes.instance.levelType == LevelDes.LevelType.DailyChallenge)
            {
                loadLevel(LevelDes.instance.levelResName);
                // Only the first level of a streak snapshots progress. With 2 rewards unlocked,
                // nextReward is 3, and hasGetWinCupsThisTime counts today's plays already used,
                // EACH_DAY_COUNT minus the plays left.
                if(continueDailyChallengeCount == 0)
                {
                    //记录当前奖励进度
                    int nextReward = DailyChallengeDataManager.Instance.getUnlockRewardCount() + 1;
                    DailyChallengeHelper.rewardIndexThisTime = nextReward;
                    DailyChallengeHelper.cupsCountThisTime = DailyChallengeDataManager.cupsNeedForReward[nextReward];
                    DailyChallengeHelper.winCupsCountThisTime = DailyChallengeDataManager.Instance.GetTrophyCount();
                    DailyChallengeHelper.hasGetWinCupsThisTime = DailyChallengeDataManager.EACH_DAY_COUNT - DailyChallengeDataManager.Instance.TodayDCTimeLeft;
                }
            }
            else
            {
                loadLevel(LevelDes.instance.levelResName);
            }
        }
    }

    /// <summary>
    /// Loads from Resources at "line_physics/levels/&lt;name&gt;"; if the prefab is missing it logs
    /// and leaves currentLevel unchanged.
    /// </summary>
    public void loadLevel(string levelName)
    {
        GameObject levelPrefab = Resources.Load("line_physics/levels/" + levelName) as GameObject;
        if(levelPrefab != null)
        {
            GameObject go = GameObject.Instantiate(levelPrefab);
            currentLevel = go.GetComponent<Level>();
        }
        else
        {
            Log.e("levelPrefab == null");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Keys W, E and R fake a win using 10, 50 or 90 percent of the ink, truncated to an int:
        // with limitInk 50, W gives 5. They go through the events, so the isFinish guards still
        // apply.
        if (Input.GetKeyDown(KeyCode.W))
        {
            inkController.usedInk = (int)(inkController.limitInk * 0.1);
            EventManager.instance.notify("character_meet_targer", null);
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            inkController.usedInk = (int)(inkController.limitInk * 0.5);
            EventManager.instance.notify("character_meet_targer", null);
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            inkController.usedInk = (int)(inkController.limitInk * 0.9);
            EventManager.instance.notify("character_meet_targer", null);
        }
        if (Input.GetKeyDown(KeyCode.F))
        {
            EventManager.instance.notify("character_meet_edges", null);
        }

        if (GlobalConfig.EASY_WIN && Input.GetKeyDown(KeyCode.Escape))
        {
            inkController.usedInk = 8;
            EventManager.instance.notify("character_meet_targer", null);
        }

        // Polls mouse and touch every frame; only onTouchUp is wired.
        inputHelper.mouseInput();
        inputHelper.touchInput();
    }
    #region input
    /// <summary>
    /// Called from Awake, so the callback is in place before the first Update.
    /// </summary>
    public void initInput()
    {
        inputHelper.onTouchUp = this.onTouchUp;
    }

    /// <summary>
    /// Taps that leave no vertices in drawingManager do not count as the first line.
    /// </summary>
    private void onTouchUp(Vector3 position)
    {
        if (isFirstTouchUp && currentLevel != null && drawingManager.newVerticies.Count > 0)
        {
            isFirstTouchUp = false;
            EventManager.instance.notify("gamecontroller_player_first_line_finish", null);
        }
    }
    #endregion

    public void onCharacterMeetTarget(EventMessage msg)
    {
        if (isFinish)
        {
            return;
        }

        onFinish();
    }

    /// <summary>
    /// isFinish is set before branching so events arriving during the win are dropped. Test mode
    /// returns before analytics and saving.
    /// </summary>
    public void onFinish()
    {
        isFinish = true;

        //如果是测试关卡
        if (isDailyChallengeLevelTest)
        {
            GameUIController.instance.showCommonWinDialog();
            return;
        }

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "level_" + LevelDes.instance.levelResName);

        switch (LevelDes.instance.levelType)
        {
            case LevelDes.LevelType.Default:
                onCommonLevelWin();
                break;
            case LevelDes.LevelType.DailyChallenge:
                onDailyChallengeLevelFinish();
                break;
            case LevelDes.LevelType.InterestringLevel:
                onInterestingLevelWin();
                break;
        }
    }

    /// <summary>
    /// Records the finish, then checks the next reward once: with 1 unlocked it compares trophies
    /// with cupsNeedForReward[2], and if they are enough that amount is consumed and reward 2 is
    /// unlocked. At most one reward opens per finish.
    /// </summary>
    private void onDailyChallengeLevelFinish()
    {
        DailyChallengeDataManager.Instance.DCLevelFinish(LevelDes.instance.mainLevelIndex, LevelDes.instance.levelIndex);

        //如果能领取下一个而奖励
        int nextReward = DailyChallengeDataManager.Instance.getUnlockRewardCount() + 1;
        if (DailyChallengeDataManager.Instance.GetTrophyCount() >= DailyChallengeDataManager.cupsNeedForReward[nextReward])
        {
            DailyChallengeDataManager.Instance.ConsumeTrophy(DailyChallengeDataManager.cupsNeedForReward[nextReward]);
            DailyChallengeDataManager.Instance.unlockReward(nextReward);
            GameAnalytics.NewDesignEvent("chest_" + nextReward);
        }
            
        // A nonzero count makes the next initLevel skip the progress snapshot.
        continueDailyChallengeCount++;

        //如果今天不能畅玩了
        if (DailyChallengeDataManager.Instance.TodayDCTimeLeft == 0)
        {
            //结果
            EventMessage msg = new EventMessage();
            msg.param = LevelDes.instance.levelType;
            // With no plays left the result is shown and the end dialog follows after 1.1 s.
            // Otherwise, after 1.1 s, the next-level event is sent, which also reaches
            // onPlayerEnterNextLevel here and clears the hint.
            EventManager.instance.notify("gamecontroller_win", msg);

            //1s后打开尾部弹窗
            StartCoroutine(CoroutineHelper.StartCoroutineDelay(1.1f, () => {
                EventManager.instance.notify("gamecontroller_after_win", msg);
            }));
        }
        else
        {
            //1s后进入下一关
            StartCoroutine(CoroutineHelper.StartCoroutineDelay(1.1f, () => {
                    //触发打开下一关绑定的事件
                    EventManager.instance.notify("gameuicontroller_player_enter_next_level", null);

                    //播放过渡动画
                    FadeImgController.Instance.StartFadeIn();
            }));
        }
    }

    /// <summary>
    /// usedInk is zeroed first, so perInk is 0 whenever limitInk is nonzero. The result is saved
    /// every time, and after_win waits for onInsterestingLevelFinalRemindFinish.
    /// </summary>
    private void onInterestingLevelWin()
    {
        inkController.usedInk = 0;
        float perInk = (float)System.Math.Round(inkController.usedInk * 1.0f / inkController.limitInk, 2);
        float oldLevelInk = GameDataManager.instance.getLevelUsedInk(LevelDes.instance.mainOrder, LevelDes.instance.order);

        // A negative stored value means the level had never been passed.
        if (oldLevelInk < 0)
        {
            LevelDes.instance.thisTimePassLevel = true;
        }

        GameDataManager.instance.finishLevel(LevelDes.instance.mainOrder, LevelDes.instance.order, perInk);

        //关闭划线工具
        drawingManager.gameObject.SetActive(false);

        EventMessage msg1 = new EventMessage();
        msg1.param = LevelDes.instance.levelType;
        EventManager.instance.notify("gamecontroller_win", msg1);
    }

    /// <summary>
    /// perInk is the used share rounded to two places: 37 of 100 gives 0.37. The save happens on a
    /// first pass or when the share beats the stored one, so 0.25 replaces 0.37 but 0.5 does not.
    /// </summary>
    private void onCommonLevelWin()
    {
        EventMessage msg1 = new EventMessage();
        msg1.param = LevelDes.instance.levelType;
        EventManager.instance.notify("gamecontroller_win", msg1);

        float perInk = (float)System.Math.Round(inkController.usedInk * 1.0f / inkController.limitInk, 2);
        float oldLevelInk = GameDataManager.instance.getLevelUsedInk(LevelDes.instance.mainOrder, LevelDes.instance.order);

        if (oldLevelInk < 0)
        {
            LevelDes.instance.thisTimePassLevel = true;
            GameDataManager.instance.finishLevel(LevelDes.instance.mainOrder, LevelDes.instance.order, perInk);
        }
        else {
            if (perInk < oldLevelInk)
            {
                GameDataManager.instance.finishLevel(LevelDes.instance.mainOrder, LevelDes.instance.order, perInk);
            }
        }
        


        // The delay is 1.2 s, or 1.7 s when mainOrder is 3 or 4.
        float nextSceneDelay = 1.2f;
        //如果是特殊画风，则加多0.5秒
        if (LevelDes.instance.mainOrder == 3 || LevelDes.instance.mainOrder == 4)
        {
            nextSceneDelay += 0.5f;
        }

        StartCoroutine(CoroutineHelper.StartCoroutineDelay(nextSceneDelay, () =>
        {
            EventMessage msg = new EventMessage();
            msg.param = LevelDes.instance.levelType;
            EventManager.instance.notify("gamecontroller_after_win", msg);

            drawingManager.gameObject.SetActive(false);
        }));
    }

    public void onInsterestingLevelFinalRemindFinish(EventMessage msg)
    {
        EventMessage msg1 = new EventMessage();
        msg1.param = LevelDes.instance.levelType;
        EventManager.instance.notify("gamecontroller_after_win", msg1);
    }

    /// <summary>
    /// Only isFinish is checked, so hitting an edge after a win is ignored.
    /// </summary>
    public void onCharacterMeetEdges(EventMessage msg)
    {
        if (isFinish)
        {
            return;
        }

        onFail();
    }

    /// <summary>
    /// gamecontroller_fail goes out at once; after 0.8 s gamecontroller_after_fail follows and
    /// drawing is turned off, with a fade added for all but daily challenges.
    /// </summary>
    public void onFail()
    {
        isFail = true;

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "level_" + LevelDes.instance.levelResName);

        if (LevelDes.instance.levelType != LevelDes.LevelType.DailyChallenge)
        {
            StartCoroutine(CoroutineHelper.StartCoroutineDelay(0.8f, () =>
            {
                EventMessage msg = new EventMessage();
                msg.param = LevelDes.instance.levelType;
                EventManager.instance.notify("gamecontroller_after_fail", msg);

                //原DailyChallenge不需要fadeIn
                FadeImgController.Instance.StartFadeIn();

                drawingManager.gameObject.SetActive(false);
            }));

        }
        else
        {
            StartCoroutine(CoroutineHelper.StartCoroutineDelay(0.8f, () =>
            {
                EventMessage msg = new EventMessage();
                msg.param = LevelDes.instance.levelType;
                EventManager.instance.notify("gamecontroller_after_fail", msg);

                drawingManager.gameObject.SetActive(false);
            }));
        }

        EventMessage msg1 = new EventMessage();
        msg1.param = LevelDes.instance.levelType;
        EventManager.instance.notify("gamecontroller_fail", msg1);
    }

    /// <summary>
    /// The ink budget comes from the dashed hint paths: each sprite's point count is turned into
    /// ink and the sum is divided by 0.3, so a total of 12 gives a limit of 40 and the hint path
    /// uses 30 percent of it. Without dashes, limitInk keeps its value.
    /// </summary>
    private void initTutorial()
    {
        //level的tutorial  获得投票点
        TutorialSetting ts = currentLevel.tutorialSetting;
        if (currentLevel.tutorialSetting.allDashed.Length > 0)
        {
            //提示用虚线占有投票点
            float totalTutorialPoint = 0f;

            for (int i = 0; i < ts.allDashed.Length; i++)
            {
                Vector2[] tempPoint = GameSlider.getDashedPositionFromSprite(ts.allDashed[i]);
                totalTutorialPoint += InkHelper.TutorialPathPointToInk(tempPoint.Length);
            }

            inkController.limitInk = totalTutorialPoint / 0.3f;
        }
        else
        {
            Log.e("No Tutorial!");
        }

        //如果已经触发提示事件
        if (LevelDes.instance.needShowHint)
        {
            showTutorial();
        }
        else
        {
            if (ts.tutorialType == TutorialSetting.TutorialType.Common)
            {
                LevelDes.instance.needShowHint = true;
                showTutorial();
            }
            else
            {
                foreach (SpriteRenderer sr in ts.allDashed)
                {
                    sr.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Regular and daily levels show the dashes on the top sorting layer, and the dash animation
    /// starts 0.1 s later only for names in highLightLevel. Interesting levels use the
    /// interestingLevel field set in onInterestringLevelStart.
    /// </summary>
    public void showTutorial()
    {
        int layerID = SortingLayer.NameToID("TopGameSceneObj");
        if(LevelDes.instance.levelType == LevelDes.LevelType.Default || LevelDes.instance.levelType == LevelDes.LevelType.DailyChallenge)
        {
            foreach (SpriteRenderer sr in currentLevel.tutorialSetting.allDashed)
            {
                sr.gameObject.SetActive(true);
                sr.sortingLayerID = layerID;
            }

            if (GameConfig.highLightLevel.Contains(LevelDes.instance.levelResName))
            {
                //虚线动画延迟一些时间出现
                StartCoroutine(CoroutineHelper.StartCoroutineDelay(0.1f, () =>
                {
                    currentLevel.tutorialSetting.StartTutorial();
                }));
            }
        }
        else if (LevelDes.instance.levelType == LevelDes.LevelType.InterestringLevel)
        {
            interestingLevel.setTutorial(true);
        }
    }

    #region event handler
    /// <summary>
    /// The flag persists, so retries of this level keep showing the hint.
    /// </summary>
    private void onPlayerUseHint(EventMessage msg)
    {
        LevelDes.instance.needShowHint = true;
        showTutorial();
    }

    /// <summary>
    /// Clearing the reference level makes the next start count retries from 0.
    /// </summary>
    private void onPlayerLeaveGameScene(EventMessage msg)
    {
        preMainLevel = -1;
        preLevel = -1;
        LevelDes.instance.needShowHint = false;
    }

    #endregion

    /// <summary>
    /// Matches the registrations in Awake, so a destroyed controller receives no events.
    /// </summary>
    private void OnDestroy()
    {
        EventManager.instance.unregister("character_meet_edges", onCharacterMeetEdges);
        EventManager.instance.unregister("character_meet_targer", onCharacterMeetTarget);
        EventManager.instance.unregister("gameuicontroller_player_click_back", onPlayerQuitGame);
        EventManager.instance.unregister("gameuicontroller_player_click_home", onPlayerQuitGame);
        EventManager.instance.unregister("gameuicontroller_player_enter_next_level", onPlayerEnterNextLevel);
        EventManager.instance.unregister("interestinglevel_final_remind_finish", onInsterestingLevelFinalRemindFinish);
        EventManager.instance.unregister("gameuicontroller_player_use_hint", onPlayerUseHint);
        EventManager.instance.unregister("gameuicontroller_player_leave_game_scene", onPlayerLeaveGameScene);
    }

    /// <summary>
    /// Half width comes from the aspect ratio: size 5 on 1080x1920 gives x = 2.8125. The points
    /// form left, bottom and right walls, with the open top at 999 times the half height, 4995
    /// here.
    /// </summary>
    public void setEdges()
    {
        float halfHeight = Camera.main.orthographicSize;
        float x = halfHeight * Screen.width / Screen.height;

        Vector2[] points = new Vector2[4];
        points[0] = new Vector2(-x, halfHeight * 999f);
        points[1] = new Vector2(-x, -halfHeight);
        points[2] = new Vector2(x, -halfHeight);
        points[3] = new Vector2(x, halfHeight * 999f);

        gameEdges.points = points;
    }

    /// <summary>
    /// Uses height over width. For 1080x2160 the ratio is 2.0: mHeight 1774, orthographic size
    /// about 4.62, flag y = (887 - 736 - 105) * 10/1774 ≈ 0.259, and the level sits 105 * 9.24/1774
    /// ≈ 0.547 lower, at about -0.288.
    /// </summary>
    private void adapterScreen()
    {
        float screenRatio18D9 = 1.77f;
        float gameSceneUItop = 105;
        float gameSceneUIbottom = 105;
        float iphonexPointSize = 105;

        float curScreenRatio = Screen.height * 1f / Screen.width;
        //18:9的设备
        if (curScreenRatio > screenRatio18D9)
        {
            float mHeight = 887 * curScreenRatio;               //Canvas的高

            float scale = mHeight / 1920;                       //Canvas放大到多大
            float scaleMul = 10 / mHeight;                      //在预制体基础上缩小

            Camera.main.orthographicSize = 5 * scale;           //视角放大

            Vector2 temp = Vector2.zero;
            if (GlobalConfig.IS_IPHONEX)
            {
                temp.y = (mHeight / 2 - 736 - gameSceneUItop - iphonexPointSize) * scaleMul;
            }
            else
            {
                temp.y = (mHeight / 2 - 736 - gameSceneUItop) * scaleMul;
            }
            GameUIController.instance.editorEdgesFlag.transform.position = temp;                  //顶部调整

            temp.y = temp.y - gameSceneUItop * (Camera.main.orthographicSize * 2 / mHeight);    //乘以视角/屏幕高度为缩小倍数，转换到world pos
            currentLevel.transform.position = temp;
        }
        //16.7:9的设备
        else
        {
            // For a ratio of 1.6, mHeight is 1419.2 and viewHeight is 1314.2 * 10/1419.2 ≈ 9.26,
            // which over 7.667 gives 1.208, so the orthographic size is about 4.14.
            Vector2 originSize = Vector2.zero;
            originSize.x = 4.61979161f;
            originSize.y = 7.66666651f;

            float mHeight = 887 * curScreenRatio;               //Canvas的高
            float scaleMul = 10 / mHeight;                                                              //Canvas缩放比
            float viewHeight = (mHeight - gameSceneUItop) * scaleMul;
            float flagPointSizeD = viewHeight / originSize.y;

            Camera.main.orthographicSize = 5 / flagPointSizeD;                   //显示全屏的视角大小

            Vector2 temp = Vector2.zero;
            // mHeight/2 - (mHeight - 105)/2 is always 52.5, so the flag y is -52.5 times scaleMul,
            // about -0.370 at ratio 1.6, and the level about -0.983.
            temp.y = -(mHeight / 2 - (mHeight - gameSceneUItop) / 2) * scaleMul;

            GameUIController.instance.editorEdgesFlag.transform.position = temp;                  //底部调整

            temp.y = temp.y - gameSceneUIbottom * (Camera.main.orthographicSize * 2 / mHeight);    //乘以视角/屏幕高度为缩小倍数，转换到world pos
            currentLevel.transform.position = temp;
        }
    }

}
