/*
 * Runs the daily challenge: a hidden persistent object, created in the static constructor, picks
 * one level group per calendar day and three unfinished levels from it, and keeps all progress in
 * CustomPlayerPrefs. InitTodayData does the selection. It must run after LevelGroups is filled,
 * because CalculateTodayGroup walks that table. It computes the group before the levels, because
 * CalculateTodayLevels reads the stored group. Today's choices are stored under keys ending in the
 * day of the month, finished levels under keys of group and level, and trophies, reward unlocks
 * and play counts under fixed keys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class DailyChallengeDataManager : MonoBehaviour
{
    /// <summary>
    /// Seconds since the last day check in Update; reset to 0 each time it reaches one second.
    /// </summary>
    float timer;

    static DailyChallengeDataManager _instance;

    //Should be inital when program launch
    public static Dictionary<int, int> LevelGroups = new Dictionary<int, int>();
    /// <summary>
    /// Trophies needed for reward index 1 to 4; GetCurrentTrophyNeed looks up the index one past
    /// the number of rewards already unlocked.
    /// </summary>
    public static Dictionary<int, int> cupsNeedForReward = new Dictionary<int, int>();
    /// <summary>
    /// Texts for reward indices 1 to 3; index 4 has no entry.
    /// </summary>
    public static Dictionary<int, string> rewardDes = new Dictionary<int, string>();
    /// <summary>
    /// Groups listed here are never chosen by CalculateTodayGroup, even when they have enough
    /// unfinished levels.
    /// </summary>
    public static List<int> ExclusiveGroups = new List<int>();

    /// <summary>
    /// Number of levels offered per day, and also the minimum number of unfinished levels a group
    /// needs to be chosen.
    /// </summary>
    public const int EACH_DAY_COUNT = 3;

    /// <summary>
    /// Invoked from Update only when non-null, once per second while the stored TodayDay differs
    /// from the current day of month.
    /// </summary>
    public Action EnterAnotherDay;

    /// <summary>
    /// Day of month (1 to 31), read once in the static constructor; every per-day key uses it, so
    /// the keys stay on that day while the app keeps running.
    /// </summary>
    int DateDay;

    /// <summary>
    /// Prefix of per-level completion keys, e.g. group 2 level 17 becomes DCLevel_2_17 with value 1
    /// once finished.
    /// </summary>
    private const string DCLevel = "DCLevel";
    /// <summary>
    /// With DateDay appended, e.g. DCTodayLevel14, holds today's three levels as a comma-separated
    /// string.
    /// </summary>
    private const string DCTodayLevel = "DCTodayLevel";
    /// <summary>
    /// With an underscore and DateDay appended, e.g. DCGroup_14, holds today's group.
    /// </summary>
    private const string DCGroup = "DCGroup";
    public const string IsFirstTime = "FirstTimeOpen";
    /// <summary>
    /// Day of month on which today's data was last computed.
    /// </summary>
    private const string TodayDay = "TodayDay";
    /// <summary>
    /// Sundays counted since the last full reset.
    /// </summary>
    private const string WeekCount = "WeekCount";
    private const string TodayChallengeTime = "TodayChallengeTime";


    private const string TrophyCount = "TrophyCount";

    /// <summary>
    /// Followed by the reward index; the value 1 marks that reward unlocked.
    /// </summary>
    public const string KEY_REWARD_INDEX_PRE = "RewardIndex-";

    /// <summary>
    /// Runs before the class is first used: it creates the host object, fills LevelGroups and then
    /// computes today's data; the reward tables are filled afterwards, since InitTodayData does not
    /// read them.
    /// </summary>
    static DailyChallengeDataManager()
    {
        GameObject obj = new GameObject();
        obj.name = "DailyChallengeManager";

        _instance = obj.AddComponent<DailyChallengeDataManager>();
        _instance.DateDay = DateTime.Now.Day;
        
        GameObject.DontDestroyOnLoad(obj);

        // Key is the group id and value its level count; levels are numbered 1 to the count, so
        // group 3 has levels 1 to 15.
        LevelGroups.Add(1, 54);
        LevelGroups.Add(2, 55);
        LevelGroups.Add(3, 15);
        LevelGroups.Add(4, 38);
        // Must follow the LevelGroups entries, since choosing today's group walks that table.
        Instance.InitTodayData();


        cupsNeedForReward.Add(1, 4);
        cupsNeedForReward.Add(2, 6);
        cupsNeedForReward.Add(3, 9);
        cupsNeedForReward.Add(4, 99);

        rewardDes.Add(1, "New Emoji Unlocked!");
        rewardDes.Add(2, "New Emoji Unlocked!");
        rewardDes.Add(3, "New Emoji Unlocked!");

    }

    public static DailyChallengeDataManager Instance
    {
        get
        {
            return _instance;
        }

    }

    public int TodayGroup
    {
        get
        {
            return GetTodayLevelGroup();
        }

    }

    /// <summary>
    /// First of today's three levels, in stored order, that is not finished; 0 once all three are
    /// finished. Example: stored 5,12,40 with 5 finished gives 12.
    /// </summary>
    public int TodayLevel
    {
        get
        {

            foreach(int i in GetTodayLevelsArray())
            {
                int levelState = GetDCLevelState(this.TodayGroup, i);
                if (levelState == 0)
                {
                    return i;
                }
            }
            return 0;

        }

    }

    /// <summary>
    /// Number of today's levels still unfinished, from 3 down to 0.
    /// </summary>
    public int TodayDCTimeLeft
    {
        get
        {
            int result = 0;
            foreach (int i in GetTodayLevelsArray())
            {
                int levelState = GetDCLevelState(this.TodayGroup, i);
                if (levelState == 0)
                {
                    result++;
                }
            }
            return result;

        }

    }

    /// <summary>
    /// Checks the day once per second instead of every frame.
    /// </summary>
    void Update()
    {

       timer += Time.deltaTime;

        if (timer >= 1.0f)
        {
            timer = 0;
            // Nobody listens until the trophy page has been opened.
            if (CustomPlayerPrefs.GetInt(TodayDay) != DateTime.Now.Day && EnterAnotherDay != null)
            {
                EnterAnotherDay();
            }
        }
     }

    /// <summary>
    /// Marks the level finished and adds one trophy per call, so finishing the same level twice
    /// adds two trophies.
    /// </summary>
    public void DCLevelFinish(int levelGroup, int level)
    {

        CustomPlayerPrefs.SetInt(DCLevel + "_" + levelGroup + "_" + level, 1);
        this.AddTrophyCount();
    }

    public int GetDCLevelState(int levelGroup, int level)
    {
        //Output 
        // 0 : Not Finish
        // 1 : Finish
        return CustomPlayerPrefs.GetInt(DCLevel + "_" + levelGroup + "_" + level, 0);
    }

    /// <summary>
    /// Clears completion flags for every level of every group, numbered 1 to the group's count.
    /// </summary>
    void DeleteAllDCLevelData()
    {
        foreach (KeyValuePair<int, int> keyValuePair in LevelGroups)
        {
            for (int i = 0; i < keyValuePair.Value; i++)
            {
                CustomPlayerPrefs.DeleteKey(DCLevel + "_" + keyValuePair.Key + "_" + (i + 1));
            }

        }

    }



    /// <summary>
    /// Chooses three distinct unfinished levels of today's group at random. It needs at least
    /// EACH_DAY_COUNT unfinished levels in that group, which CalculateTodayGroup ensures when it
    /// runs first.
    /// </summary>
    void CalculateTodayLevels()
    {
        int todayGroup = this.GetTodayLevelGroup();


        List<int> unFinishLevels = new List<int>();
        List<int> pickedRecord = new List<int>();

        for (int i = 1; i <= LevelGroups[todayGroup]; i++)
        {
            if (GetDCLevelState(todayGroup, i) == 0)
            {
                unFinishLevels.Add(i);
            }

        }

        for (int i = 0; i < EACH_DAY_COUNT; i++)
        {
            // With int bounds Range excludes the maximum, so the index stays inside the list, and
            // removing the picked value keeps the picks distinct. Example: [3, 7, 9, 12] with
            // index 1 picks 7 and leaves [3, 9, 12].
            int random = UnityEngine.Random.Range(0, unFinishLevels.Count);

            int pickedLevel = unFinishLevels[random];

            pickedRecord.Add(pickedLevel);

            unFinishLevels.Remove(pickedLevel);
        }

        SetTodayLevelsArray(pickedRecord.ToArray());

    }

    /// <summary>
    /// Joins the first EACH_DAY_COUNT entries with commas, e.g. {5, 12, 40} becomes 5,12,40.
    /// </summary>
    void SetTodayLevelsArray(int[] levels)
    {

        string finalStr = levels[0].ToString();

        for (int i = 1; i < EACH_DAY_COUNT; i++)
        {
            finalStr += ("," + levels[i]);
        }

        CustomPlayerPrefs.SetString(DCTodayLevel + DateDay, finalStr);

    }

    /// <summary>
    /// Parses the string written by SetTodayLevelsArray for the same DateDay back into an array of
    /// EACH_DAY_COUNT levels.
    /// </summary>
    int[] GetTodayLevelsArray()
    {
        string todayLevels = CustomPlayerPrefs.GetString(DCTodayLevel + DateDay, "null!");

        string[] levelStrings = todayLevels.Split(',');

        int[] levels = new int[EACH_DAY_COUNT];

        for(int i =0;i < levelStrings.Length;i++)
        {
            levels[i] = Int32.Parse(levelStrings[i]);
        }

        return levels;

    }


    /// <summary>
    /// Picks today's group at random from the groups that have at least three unfinished levels and
    /// are not in ExclusiveGroups, and stores it under DCGroup_ plus DateDay.
    /// </summary>
    void CalculateTodayGroup()
    {
        Dictionary<int, int> unfinishRecord = new Dictionary<int, int>();
        List<int> pickedRecords = new List<int>();

        //Count unfinished levels per group
        foreach (int i in LevelGroups.Keys)
        {
            unfinishRecord.Add(i, 0);
        }

        foreach (KeyValuePair<int, int> keyValuePair in LevelGroups)
        {
            for (int i = 0; i < keyValuePair.Value; i++)
            {
                //If level unfinished, count it
                if (GetDCLevelState(keyValuePair.Key, i + 1) == 0)
                {
                    // Counting stops at EACH_DAY_COUNT, so a tally never exceeds 3. Example: group
                    // 3 with levels 1 to 13 finished reaches only 2 and is left out.
                    unfinishRecord[keyValuePair.Key]++;



                    //If it is 3 or more pass to group
                    if (unfinishRecord[keyValuePair.Key] >= EACH_DAY_COUNT)
                    {
                        //Add to pickup list
                        if (!ExclusiveGroups.Contains(keyValuePair.Key))
                        {
                            pickedRecords.Add(keyValuePair.Key);
                        }

                        break;  //Skip on the first 3 unfinished rule
                    }
                }


            }



        }
        // Every group is played out: its levels start over, as at the six-week reset.
        if (pickedRecords.Count == 0)
        {
            this.DeleteAllDCLevelData();
            // After the wipe every level is unfinished, so the second pass can pick any group not
            // in ExclusiveGroups.
            this.CalculateTodayGroup();
            return;
        }
        int pickedIndex = UnityEngine.Random.Range(0, pickedRecords.Count);
        Debug.LogWarning("Selected Index:" + pickedRecords[pickedIndex] + " list Count:" + pickedRecords.Count);

        CustomPlayerPrefs.SetInt(DCGroup + "_" + DateDay, pickedRecords[pickedIndex]);
    }

    /// <summary>
    /// Falls back to group 1 when no group was stored for this day.
    /// </summary>
    int GetTodayLevelGroup()
    {
        return CustomPlayerPrefs.GetInt(DCGroup + "_" + DateDay, 1);
    }

    /// <summary>
    /// Removes the stored groups for every possible day of month, 1 to 31.
    /// </summary>
    void DeleteAllLevelGroupData()
    {
        for (int i = 1; i <= 31; i++)
        {
            CustomPlayerPrefs.DeleteKey(DCGroup + "_" + i);
        }
    }

    /// <summary>
    /// Recomputes only when the stored day differs from DateDay, so relaunching on the same day
    /// keeps today's group and levels.
    /// </summary>
    void InitTodayData()
    {

        int day = CustomPlayerPrefs.GetInt(TodayDay, 0);

        if (day != DateDay)     //same day won't calculate
        {

            // This branch runs at most once per day, so only the first launch on a Sunday counts,
            // and a Sunday without a launch is not counted.
            if (DateTime.Now.DayOfWeek == DayOfWeek.Sunday) //Sunday Reset Every Week
            {

                int weekCount = CustomPlayerPrefs.GetInt(WeekCount, 0);
                weekCount += 1;      //Incerase Week Count

                CustomPlayerPrefs.SetInt(WeekCount, weekCount);


                // On the sixth counted Sunday all level and group data is erased and the count
                // restarts at 0.
                if (weekCount == 6) //When Week Count reaches 6, Full Reset
                {

                    this.DeleteAllDCLevelData();
                    this.DeleteAllLevelGroupData();


                    CustomPlayerPrefs.SetInt(WeekCount, 0);

                }

            }


            //Reset today's challenge mode played time
            this.SetTodayChallengeTime(0);

            //Calculate group for today
            this.CalculateTodayGroup();

            // Runs after CalculateTodayGroup because it reads the group just stored.
            this.CalculateTodayLevels();

            //Set Today
            CustomPlayerPrefs.SetInt(TodayDay, DateDay);

            //Set IsFirstTime
            CustomPlayerPrefs.SetInt(IsFirstTime, 1);



        }
    }

    /// <summary>
    /// Increments the play count, which InitTodayData resets to 0 on each new day.
    /// </summary>
    public void AddTodayChallengeTime()
    {
        int challengeTime = GetTodayChallengeTime();
        CustomPlayerPrefs.SetInt(TodayChallengeTime, ++challengeTime);
    }

    void SetTodayChallengeTime(int time)
    {
        CustomPlayerPrefs.SetInt(TodayChallengeTime, time);
    }

    public int GetTodayChallengeTime()
    {
        return CustomPlayerPrefs.GetInt(TodayChallengeTime, 0);
    }



    public int GetTrophyCount()
    {
        return CustomPlayerPrefs.GetInt(TrophyCount, 0);
    }

    public void AddTrophyCount(int count = 1)
    {
        int trophies = GetTrophyCount();
        trophies += count;

        CustomPlayerPrefs.SetInt(TrophyCount, trophies);
    }

    /// <summary>
    /// Deducts only when enough trophies exist; otherwise it returns false and leaves the count
    /// unchanged, e.g. 2 trophies and count 3 give false.
    /// </summary>
    public bool ConsumeTrophy(int count)
    {
        int trophies = GetTrophyCount();

        if(count > trophies)
        {
            return false;
        }

        trophies -= count;

        CustomPlayerPrefs.SetInt(TrophyCount, trophies);

        return true;

    }

    /// <summary>
    /// Trophies needed for the next reward: with 2 rewards unlocked it looks up index 3 and returns
    /// 9. The table holds indices 1 to 4, which covers 0 to 3 unlocked rewards.
    /// </summary>
    public int GetCurrentTrophyNeed()
    {
        int the_index = getUnlockRewardCount();

        int next_index = the_index + 1;

        return cupsNeedForReward[next_index];
    }

    /// <summary>
    /// Builds names such as d_2_17 for group 2, level 17.
    /// </summary>
    public string GetLevelFullName(int group, int level)
    {
        return "d_" + group + "_" + level;
    }

    public string GetTodayDCLevelFullName()
    {
        return "d_" + TodayGroup + "_" + TodayLevel;
    }

    #region Unlock reward

    public bool isRewardUnlock(int index)
    {
        return CustomPlayerPrefs.GetInt(KEY_REWARD_INDEX_PRE + index, 0) == 1;
    }

    public void unlockReward(int index)
    {
        CustomPlayerPrefs.SetInt(KEY_REWARD_INDEX_PRE + index, 1);
    }

    /// <summary>
    /// Counts the unlocked flags for indices 1 to the table size, 4. Gaps are allowed, so unlocking
    /// 1 and 3 gives 2.
    /// </summary>
    public int getUnlockRewardCount()
    {
        int count = 0;

        for (int i = 1; i <= cupsNeedForReward.Count; i++)
        {
            if (isRewardUnlock(i))
            {
                count++;
            }
        }

        return count;
    }
    #endregion
}
