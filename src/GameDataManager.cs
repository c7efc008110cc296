/*
 * Stores the main game's per-player state in CustomPlayerPrefs and answers questions about
 * chapters, levels, stars, coins and settings. The static constructor creates a persistent host
 * object. Chapter sizes are known only after InitOrderTable loads the level order table, so the
 * chapter methods need that call first. A level counts as finished when its stored ink amount is 0
 * or more; stars come from that amount through InkHelper, and coin rewards come from the stars.
 * Chapters are numbered from 1, and most loops read keys 1 to Count, so the keys must run without
 * gaps.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameDataManager : MonoBehaviour
{
    /// <summary>
    /// Sets instance before any static member is read, so instance is available without an object
    /// placed in a scene.
    /// </summary>
    static GameDataManager()
    {
        GameObject tempObj = new GameObject();
        instance = tempObj.AddComponent<GameDataManager>();
        DontDestroyOnLoad(tempObj);
	}

	public static GameDataManager instance;

    /// <summary>
    /// Chapter number to level count, filled by InitOrderTable from the size of each ordered level
    /// list.
    /// </summary>
    public static Dictionary<int, int> chapterAndLevels = new Dictionary<int, int>();
    /// <summary>
    /// 难度排序数据
    /// </summary>
    public static ReadLevelorderTable.Attribute Order;
    /// <summary>
    /// 根据难度排序后的关卡名称
    /// </summary>
    public static Dictionary<int, string>[] orderedLevelID;
    /// <summary>
    /// 以关卡名称为key，对应的难度排序数据为value
    /// </summary>
    public static Dictionary<string, int>[] levelIDOrder;
    /// <summary>
    /// 以关卡名 称为key，难度为value
    /// </summary>
    public static Dictionary<string, int>[] levelDifficulty;
    /// <summary>
    /// 以关卡名称为key，通过率为value
    /// </summary>
    public static Dictionary<string, int>[] levelPassRate;


    /// <summary>
    /// Loads the ordered level data from the line_physics/CSV/datalevelorder resource and publishes
    /// its tables. It then derives chapter sizes from the first four ordered lists and sets the
    /// star coin rewards. Dictionary.Add throws on an existing key, so a second call stops at the
    /// chapter entries.
    /// </summary>
    public static void InitOrderTable(ReadLevelorderTable.Attribute order)
    {
        Order = order;
        ReadLevelorderTable r = new ReadLevelorderTable("line_physics/CSV/datalevelorder");
        orderedLevelID = r.orderedLevelID;
        levelDifficulty = r.levelDifficulty;
        levelPassRate = r.levelPassRate;
        levelIDOrder = r.levelIDOrder;

        // Array index 0 holds chapter 1, so chapter n is orderedLevelID[n - 1].
        chapterAndLevels.Add(1, orderedLevelID[0].Count);
        chapterAndLevels.Add(2, orderedLevelID[1].Count);
        chapterAndLevels.Add(3, orderedLevelID[2].Count);
        chapterAndLevels.Add(4, orderedLevelID[3].Count);

        // Coins for each earned star: 3 stars pay 10 + 15 + 25 = 50 in total.
        starsToCoins = new Dictionary<int, int>();
        starsToCoins[1] = 10;
        starsToCoins[2] = 15;
        starsToCoins[3] = 25;
    }

    /// <summary>
    /// 关卡完成
    /// </summary>
    /// <param name="mainLevelIndex">Chapter index.</param>
    /// <param name="levelIndex">Level index.</param>
    public void finishLevel(int mainLevelIndex, int levelIndex, float usedInk)
    {
        // The ink amount doubles as the finished flag, since getLevelUsedInk reads -1 when no
        // value exists.
        CustomPlayerPrefs.SetFloat(KEY_LEVEL_FINISH_PRE + mainLevelIndex + "_" + levelIndex, usedInk);
    }

    /// <summary>
    /// 关卡是否已完成
    /// </summary>
    /// <param name="mainLevelIndex">Chapter index.</param>
    /// <param name="levelIndex">Level index.</param>
    public bool isLevelFinish(int mainLevelIndex, int levelIndex)
    {
        // Unfinished levels read the default -1, while a stored 0 still counts as finished.
        return getLevelUsedInk(mainLevelIndex, levelIndex) >= 0;
    }

    /// <summary>
    /// 是否通关所有关卡
    /// </summary>
    /// <returns><c>true</c>, if level finish was alled, <c>false</c> otherwise.</returns>
    public bool isAllLevelFinish()
    {
        // Chapter keys are read as 1 to Count, so they must run from 1 without gaps.
        for (int i = 0; i < chapterAndLevels.Keys.Count; i++)
        {
            for (int j = 0; j < chapterAndLevels[i + 1]; j++)
            {
                if (!isLevelFinish(i + 1, j + 1))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// 获取关卡截图
    /// </summary>
    /// <returns>The level sprite.</returns>
    /// <param name="mainLevelIndex">Chapter index.</param>
    /// <param name="levelIndex">Level index.</param>
    public Sprite getLevelSprite(int mainLevelIndex, int levelIndex)
    {
        // Loads a screenshot named chapter_level, e.g. 2_5, from Resources; Resources.Load returns
        // null when no such asset exists.
        return Resources.Load<Sprite>("line_physics/LevelScreenShots/" + mainLevelIndex.ToString() + "_" + levelIndex.ToString());
    }

    /// <summary>
    /// 获取关卡画线用量
    /// </summary>
    /// <returns>The level score.</returns>
    /// <param name="mainLevelIndex">Chapter index.</param>
    /// <param name="levelIndex">Level index.</param>
    public float getLevelUsedInk(int mainLevelIndex, int levelIndex)
    {
        return CustomPlayerPrefs.GetFloat(KEY_LEVEL_FINISH_PRE + mainLevelIndex + "_" + levelIndex, -1);
    }

    /// <summary>
    /// 获取指定章节的关卡总数
    /// </summary>
    /// <returns>The chapter levels count.</returns>
    /// <param name="chapterIndex">Chapter index.</param>
    public int getChapterLevelsCount(int chapterIndex)
    {
        // Returns -1 for a chapter missing from the table, including before InitOrderTable has
        // run.
        if (chapterAndLevels.ContainsKey(chapterIndex))
        {
            return chapterAndLevels[chapterIndex];
        }
        
        return -1;
    }

    /// <summary>
    /// 获取章节中第一个未通关的关卡序号(从1开始). 如果本章是全部通关的，则返回0
    /// </summary>
    /// <returns>The first unpass level.</returns>
    /// <param name="chapterIndex">Chapter index.</param>
    public int getFirstUnpassLevel(int chapterIndex)
    {
        // The indexer needs chapterIndex to be a loaded chapter.
        int levelCount = chapterAndLevels[chapterIndex];

        for (int i = 0; i < levelCount; i++)
        {
            if (!isLevelFinish(chapterIndex, i + 1))
            {
                return i + 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// 获取第一个未通关的章节序号（从1开始）。如果全部关卡都通关了，返回1.
    /// </summary>
    /// <returns>The first unpass chapter.</returns>
    public int getFirstUnpassChapter()
    {
        // Scans chapters in order and returns the first with any unfinished level. Example:
        // chapter 1 all done and chapter 2 level 4 open gives 2.
        for (int i = 0; i < chapterAndLevels.Count; i++)
        {
            for (int j = 0; j < chapterAndLevels[i + 1]; j++)
            {
                int level = j + 1;
                if (!isLevelFinish(i + 1, level))
                {
                    return i + 1;
                }
            }
        }

        // Falls back to 1 once every level is finished.
        return 1;
    }

    public const string KEY_LEVEL_FINISH_PRE = "LevelUsedInk_";

    #region 游戏设置


    /// <summary>
    /// 设置游戏音效开启状态
    /// </summary>
    /// <param name="valid">If set to <c>true</c> valid.</param>
    public void setGameSound(bool valid)
    {
        int sound = valid ? 1 : 0;
        CustomPlayerPrefs.SetInt(KEY_GAME_SOUND, sound);
    }

    /// <summary>
    /// 获取游戏音效开启状态
    /// </summary>
    /// <returns><c>true</c>, if game sound was gotten, <c>false</c> otherwise.</returns>
    public bool getGameSound()
    {
        // Sound counts as on when no value was ever stored.
        return CustomPlayerPrefs.GetInt(KEY_GAME_SOUND, 1) == 1;
    }

    /// <summary>
    /// 设置游戏音乐开启状态
    /// </summary>
    /// <param name="valid">If set to <c>true</c> valid.</param>
    public void setGameMusic(bool valid)
    {
        int sound = valid ? 1 : 0;
        CustomPlayerPrefs.SetInt(KEY_GAME_MUSIC, sound);
    }

    /// <summary>
    /// 获取游戏音乐开启状态
    /// </summary>
    /// <returns><c>true</c>, if game music was gotten, <c>false</c> otherwise.</returns>
    public bool getGameMusic()
    {
        // Music counts as on when no value was ever stored.
        return CustomPlayerPrefs.GetInt(KEY_GAME_MUSIC, 1) == 1;
    }

    public const string KEY_GAME_SOUND = "GameSound";
    public const string KEY_GAME_MUSIC = "GameMusic";
    #endregion

    /// <summary>
    /// 设置将要进入Game场景的关卡名
    /// </summary>
    /// <param name="level">Level.</param>
    public void setLevelForGameScene(int mainLevel, int level)
    {
        // Stores the pair as chapter_level, e.g. 2_5, the form that getChapterIndex parses.
        CustomPlayerPrefs.SetString(LEVEL_IN_GAME, mainLevel + "_" + level);
    }

    /// <summary>
    /// 设置将要进入Game场景的关卡名
    /// </summary>
    /// <param name="name">Level name.</param>
    public void setLevelForGameScene(string name)
    {
        CustomPlayerPrefs.SetString(LEVEL_IN_GAME, name);
    }

    /// <summary>
    /// 获取将要进入Game场景的关卡名
    /// </summary>
    /// <returns>The level for game scene.</returns>
    public string getLevelForGameScene()
    {
        // Defaults to 1_1 when nothing was stored.
        return CustomPlayerPrefs.GetString(LEVEL_IN_GAME, "1_1");
    }

    public const string LEVEL_IN_GAME = "LevelInNewGame";

    /// <summary>
    /// Separates normal levels (0) from daily challenge levels (1); getLevelType reads 0 when
    /// nothing was stored.
    /// </summary>
    public const string KEY_LEVEL_TYPE = "LevelType";
    public const int VALUE_LEVEL_TYPE_DEFAULT = 0;
    public const int VALUE_LEVEL_TYPE_DAILY_CHALLENGE = 1;
    /// <summary>
    /// 设置当前关卡类型（默认关|每日挑战）
    /// </summary>
    /// <param name="type"></param>
    public void setLevelType(int type)
    {
        CustomPlayerPrefs.SetInt(KEY_LEVEL_TYPE, type);
    }

    /// <summary>
    /// 获取当前关卡类型
    /// </summary>
	public int getLevelType()
	{
		return CustomPlayerPrefs.GetInt(KEY_LEVEL_TYPE, VALUE_LEVEL_TYPE_DEFAULT);
	}

    /// <summary>
    /// 获取当前章节Index
    /// </summary>
	public int getChapterIndex()
	{
		string name = getLevelForGameScene();
		if (string.IsNullOrEmpty(name))
		{
			return 1;
		}
		string[] strs = name.Split('_');
		// Only the part before the first underscore is used, and Int32.Parse throws if that part
		// is not an integer.
		var chapter = Int32.Parse(strs[0]);
		// Examples: 99_3 gives 1, 100_5 gives 2, and 3_7 stays 3.
		chapter = chapter >= 99 ? chapter - 98 : chapter; // 99,100用作每日挑战
        return chapter;
	}

	public static string getDateString()
    {
        // Formats the current local date as eight digits: year, then month, then day.
        return DateTime.Now.ToString("yyyyMMdd");
    }

    /// <summary>
    /// 获取关卡总数
    /// </summary>
    public int getLevelCount()
    {
        // Sums the sizes of chapters 1 to Count.
        int levelCount = 0;
        for(int i = 1; i <= chapterAndLevels.Keys.Count; i++)
        {
            levelCount += chapterAndLevels[i];
        }

        return levelCount;
    }


	/// <summary>
	/// 设置广告标记
	/// </summary>
	/// <param name="valid">If set to <c>true</c> valid.</param>
	public void setAdsStatus(bool valid)
	{
        int value = valid ? 1 : 0;
        CustomPlayerPrefs.SetInt(KEY_ADS_STATUS, value);
	}

    /// <summary>
    /// 广告是否生效
    /// </summary>
    public bool adsValid()
    {
        // Ads count as enabled until setAdsStatus(false) stores 0.
        return CustomPlayerPrefs.GetInt(KEY_ADS_STATUS, 1) == 1;
    }

	/// <summary>
	/// 已经完成的关卡总数
	/// </summary>
	public int getFinishLevelsCount()
	{
		// Counts every finished level in chapters 1 to Count.
		int count = 0;
        for (int i = 1; i <= chapterAndLevels.Keys.Count; i++)
		{
            for (int j = 1; j <= chapterAndLevels[i]; j++)
			{
                if (isLevelFinish(i, j))
				{
					count++;
				}
			}
		}

		return count;
	}

	/// <summary>
	/// 总星数
	/// </summary>
	public int getTotalStarCount()
	{
		int starCount = 0;

		// Negative star values from InkHelper add nothing, so only levels with a non-negative
		// result contribute.
		for (int i = 0; i < chapterAndLevels.Keys.Count; i++)
		{
			for (int j = 0; j < chapterAndLevels[i + 1]; j++)
			{
				float usedInk = getLevelUsedInk(i + 1, j + 1);
				int stars = InkHelper.usedInkToStars(usedInk);
				starCount += stars >= 0 ? stars : 0;
			}
		}

		return starCount;
	}

    /// <summary>
    /// Same star sum as getTotalStarCount, limited to one chapter, which must be in the table.
    /// </summary>
    public int getChapterStarCount(int chapter)
    {
        var starCount = 0;

        for (int j = 0; j < chapterAndLevels[chapter]; j++)
        {
            float usedInk = getLevelUsedInk(chapter, j + 1);
            int stars = InkHelper.usedInkToStars(usedInk);
            starCount += stars >= 0 ? stars : 0;
        }

        return starCount;
    }

    /// <summary>
    /// 章节是否解锁
    /// </summary>
    /// <param name="chapterIndex">Chapter index.</param>
    public bool isChapterUnlock(int chapterIndex)
	{
		// Compares the stars summed over all chapters, not just earlier ones, with the chapter's
		// threshold.
		int starCount = chapterStarNeed(chapterIndex);
		return getTotalStarCount() >= starCount;
    }

    /// <summary>
    /// 需要达到多少颗星才能解锁某个章节
    /// </summary>
    /// <param name="chapterIndex">Chapter index.</param>
    public int chapterStarNeed(int chapterIndex)
    {
        int starCount = 0;
        // Chapter 4 needs 150 stars; chapters 1 to 3 and any other number need 0, so they are
        // always unlocked.
        switch (chapterIndex)
        {
            case 1:
            case 2:
			case 3:
				starCount = 0;
                break;
			case 4:
				starCount = 150;
				break;
        }

        return starCount;
    }

    #region 调用过激励看广告才出现的一次性形状盒

    /// <summary>
    /// 是否已显示过一次性形状盒
    /// </summary>
    /// <param name="hasOpen">If set to <c>true</c> has open.</param>
    public void setLevelSkinBoxStatus(int mainLevelIndex, int levelIndex, bool hasOpen)
    {
        int open = hasOpen ? 1 : 0;
        CustomPlayerPrefs.SetInt(KEY_LEVEL_SKIN_BOX_PRE + mainLevelIndex + "_" + levelIndex, open);
    }

    /// <summary>
    /// 是否可以显示激励视频获得的一次性形状盒
    /// </summary>
    public bool isLevelSkinBoxVaild(int mainLevelIndex, int levelIndex)
    {
        // True while the flag is 0 or unset; once setLevelSkinBoxStatus stores true, the box is no
        // longer offered.
        return CustomPlayerPrefs.GetInt(KEY_LEVEL_SKIN_BOX_PRE + mainLevelIndex + "_" + levelIndex, 0) == 0;
    }

    public const string KEY_LEVEL_SKIN_BOX_PRE = "LevelSkinBoxStatus_";		//是否成功抽过奖，只有成功抽过奖，对应的形状权限才会被打开！

    #endregion

    #region 金币系统

    /// <summary>
    /// 完成金币系统相关数据初始化（首次进游戏，要把之前已完成关卡的关卡奖励和形状皮肤均发出去，
    /// 这里使用金币数量而不是形状数量，因为以后会有商城系统，顶不定系统会变化，而金币系统是永久的）
    /// </summary>
    public void finishInitDataForShopSys()
    {
        CustomPlayerPrefs.SetInt(KEY_INIT_DATA_FOR_SHOP_SYS_STATUS, 1);
    }

    /// <summary>
    /// 是否已完成金币系统相关数据初始化
    /// </summary>
    /// <returns></returns>
    public bool didInitDataForShopSys()
    {
        return CustomPlayerPrefs.GetInt(KEY_INIT_DATA_FOR_SHOP_SYS_STATUS, 0) == 1;
    }

    /// <summary>
    /// Grants coins and skins for progress made before the shop existed. For each finished level it
    /// pays the coins of each earned star, marks each star reward as claimed and lowers the level's
    /// remaining coins by the same amount. It unlocks skins where the level's skin box was opened.
    /// It walks chapters 1 to 4 directly, so chapterAndLevels must hold them. It does not set the
    /// done flag itself; finishInitDataForShopSys does that.
    /// </summary>
    public void initDataForShopSys()
    {
        //主动预先发钱和皮肤
        for (int i = 1; i <= 4; i++)
        {
            for (int j = 1; j <= chapterAndLevels[i]; j++)
            {
                if (isLevelFinish(i, j))
                {
                    int starCount = InkHelper.usedInkToStars(getLevelUsedInk(i, j));
                    int coins = 0;
                    for (int k = 1; k <= starCount; k++)
                    {
                        // Example: 2 stars pay 10 + 15 = 25 coins.
                        coins += starsToCoins[k];
                        instance.setLevelStarsRewardStatus(i, j, k, true);																	//初始化本地金币数据,完成时间为空，这样reward画面就不会显示本地金币了
                    }
                    SkinShopDataManager.Instance.AddCoin(coins);

                    // From the default of 50 this leaves 25 obtainable coins for a 2-star level,
                    // and 0 for a 3-star level.
                    addLevelRestCoins(i, j, -coins);
                }

                //关卡圆使用的形状
                string skinName = CharacterSkinTable.instance.getSkinName(i, j);
                // Levels without a skin name are skipped.
                if (skinName != null)
                {
                    // An opened box, stored as 1, is what unlocks the skin.
                    bool isSkinUnlocked = !isLevelSkinBoxVaild(i, j);
                    if (isSkinUnlocked)
                    {
                        SkinShopDataManager.Instance.UnlockSkin(skinName);
                    }
                }
            }
        }
        Log.i("initDataForShopSys Coins " + SkinShopDataManager.Instance.GetTotalCoin());
    }

    /// <summary>
    /// Adjusts the coins still obtainable from a level, starting from 50 and clamped at 0, e.g. 50
    /// plus -60 stores 0.
    /// </summary>
    public void addLevelRestCoins(int mainOrder, int order, int num)
    {
        string key = KEY_LEVEL_REST_COINS_PRE + mainOrder + "-" + order;
        var current_num = CustomPlayerPrefs.GetInt(key, 50);
        current_num += num;
        current_num = current_num > 0 ? current_num : 0;
        CustomPlayerPrefs.SetInt(key, current_num);
    }

    public int getLevelRestCoins(int mainOrder, int order)
    {
        string key = KEY_LEVEL_REST_COINS_PRE + mainOrder + "-" + order;
        // Reads 50 for a level whose value was never changed.
        return CustomPlayerPrefs.GetInt(key, 50);
    }

    public void setLevelTurntableStatus(int mainOrder, int order, bool valid)
    {
        string key = KEY_LEVEL_TURNTABLE_STATUS_PRE + mainOrder + "-" + order;
        int value = valid ? 1 : 0;
        CustomPlayerPrefs.SetInt(key, value);
    }

    public bool getLevelTurntableStatus(int mainOrder, int order)
    {
        string key = KEY_LEVEL_TURNTABLE_STATUS_PRE + mainOrder + "-" + order;
        // The turntable counts as available until it is set to false.
        return CustomPlayerPrefs.GetInt(key, 1) == 1;
    }

    public void setLevelStarsRewardStatus(int mainOrder, int order, int starCount, bool get)
    {
        // One flag per level and star count, e.g. LevelStarsRewardStatus-2-5-3 for chapter 2,
        // level 5, star 3.
        string key = KEY_LEVEL_STARS_REWARD_STATUS_PRE + mainOrder + "-" + order + "-" + starCount;
        int value = get ? 1 : 0;
        CustomPlayerPrefs.SetInt(key, value);
    }

    public bool didGetLevelStarsReward(int mainOrder, int order, int starCount)
    {
        string key = KEY_LEVEL_STARS_REWARD_STATUS_PRE + mainOrder + "-" + order + "-" + starCount;
        return CustomPlayerPrefs.GetInt(key, 0) == 1;
    }

    public static Dictionary<int, int> starsToCoins;

    public const string KEY_LEVEL_REST_COINS_PRE = "LevelRestCoins-";
    public const string KEY_INIT_DATA_FOR_SHOP_SYS_STATUS = "InitDataForShopSysStatus";
    public const string KEY_LEVEL_TURNTABLE_STATUS_PRE = "LevelTurntableStatus-";			//转盘是否已经转过过
    public const string KEY_LEVEL_STARS_REWARD_STATUS_PRE = "LevelStarsRewardStatus-";      //完成对应星级是否领取过奖励

    #endregion

    #region 内测评价

    public void setHasShowRate(bool has)
    {
        int value = has ? 1 : 0;
        CustomPlayerPrefs.SetInt(KEY_HAS_SHOW_RATE, value);
    }

    public bool hasShowRate()
    {
        return CustomPlayerPrefs.GetInt(KEY_HAS_SHOW_RATE, 0) == 1;
    }

    public void setNeedRate(bool need)
    {
        int value = need ? 1 : 0;

        CustomPlayerPrefs.SetInt(KEY_NEED_RATE, value);
    }

    public bool needRate()
    {
        // The rating prompt stays wanted until setNeedRate(false) is called.
        return CustomPlayerPrefs.GetInt(KEY_NEED_RATE, 1) == 1;
    }

    public void setLastRateDate(string date)
    {
        CustomPlayerPrefs.SetString(KEY_LAST_RATE_DATE, date);
    }

    public string getLastRateDate()
    {
        // Returns null when no rate date was stored.
        return CustomPlayerPrefs.GetString(KEY_LAST_RATE_DATE, null);
    }

    public void set3StarCountSinceLastRate(int count)
    {
        CustomPlayerPrefs.SetInt(KEY_3_STAR_COUNT_SINCE_LAST_RATE, count);
    }

    public int get3StarCountSinceLastRate()
    {
        return CustomPlayerPrefs.GetInt(KEY_3_STAR_COUNT_SINCE_LAST_RATE, 0);
    }

    public const string KEY_HAS_SHOW_RATE = "HasShowRate";              //是否显示过评价
    public const string KEY_NEED_RATE = "NeedRate";                     //是否还需要再显示评价
    public const string KEY_LAST_RATE_DATE = "LastRateDate";            //最近一次评价的日期(包括Later和NoWTF)
    public const string KEY_3_STAR_COUNT_SINCE_LAST_RATE = "Rate3StarCountSinceLastRate";                   //从上次评价之后，到现在通关3星关卡的次数

    #endregion

	#region 显示跳转到第二第四章的弹窗

	public void setHasShowGoOtherChapterDialog(bool status)
	{
		int value = status ? 1 : 0;
		CustomPlayerPrefs.SetInt(KEY_HAS_FIRST_SHOW_GO_OTHER_CHAPTER_DIALOG, value);
	}

	public bool hasShowGoOtherChapterDialog()
	{
		return CustomPlayerPrefs.GetInt(KEY_HAS_FIRST_SHOW_GO_OTHER_CHAPTER_DIALOG, 0) == 1;
	}

	public void setGoOtherChapterDialogCounter(int count)
	{
		CustomPlayerPrefs.SetInt(KEY_GO_OTHER_CHAPTER_DIALOG_COUNTER, count);
	}

	public int getGoOtherChapterDialogCounter()
	{
		// Reads 0 before any counter value was saved.
		return CustomPlayerPrefs.GetInt(KEY_GO_OTHER_CHAPTER_DIALOG_COUNTER, 0);
	}

	public const string KEY_HAS_FIRST_SHOW_GO_OTHER_CHAPTER_DIALOG = "HasFirstGoOtherChapterDialog";
	public const string KEY_GO_OTHER_CHAPTER_DIALOG_COUNTER = "GoOtherChapterDialogCounter";

	#endregion

	public const string KEY_ADS_STATUS = "AdsStatus";				//广告开关
}
