/*
 * Checks the daily challenge: a run started from the trophy page, trophies won per level and spent
 * on chests, the fail dialog, the once-a-day level pick from level groups, the Sunday week count,
 * and a bonus level. Fresh wipes saved prefs and reruns the private day check through reflection,
 * so today's pick is made from empty progress. PlayDaily marks the next game scene as a daily one
 * and loads it. Wins and fails come from a reported contact between the level's character and its
 * target or the game edges, plus one engine step. Later checks run more game time so that delayed
 * dialogs and level changes have happened.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DailyTests
{
    static DailyChallengeDataManager Dc => DailyChallengeDataManager.Instance;

    /// <summary>The launch's day check (it runs once, when the manager starts).</summary>
    public static void DayCheck()
    {
        // InitTodayData is private, so it is found and called through reflection; if the method
        // were renamed, GetMethod would return null and Invoke would throw.
        typeof(DailyChallengeDataManager).GetMethod("InitTodayData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Dc, null);
    }

    /// <summary>Nothing saved, then today's pick as on a first launch.</summary>
    static void Fresh()
    {
        GameHarness.Boot();
        CustomPlayerPrefs.DeleteAll();
        // The static continue count outlives a test, so it is zeroed here.
        GameController.continueDailyChallengeCount = 0;
        DayCheck();
    }

    static void PlayDaily()
    {
        // Only the level type is set here; loading the game scene then starts the next daily
        // level.
        GameDataManager.instance.setLevelType(GameDataManager.VALUE_LEVEL_TYPE_DAILY_CHALLENGE);
        GameHarness.Load("game");
    }

    static void Meet(GameObject other)
    {
        // One engine step lets the contact be handled; callers run more game time when they need
        // delayed dialogs.
        EngineHost.Contact(GameController.instance.currentLevel.character.gameObject, other);
        EngineHost.Step();
    }

    static void Win()
    {
        Meet(GameController.instance.currentLevel.target.gameObject);
    }

    [Fact]
    public void ADailyRunFromTheChestPageEndsWithTheChestAndItsEmoji()
    {
        Fresh();
        // Starting from 1 trophy, each won level adds one, so three wins reach 4, the cost of
        // chest 1.
        Dc.AddTrophyCount(1);
        // Start mode 3 opens Start on the trophy page, where the daily entrance is.
        CustomPlayerPrefs.SetInt("LoadStartSceneMode", 3);
        GameHarness.Load("Start");
        GameHarness.Click("Canvas/TrophyPage/DCEntrance");
        EngineHost.Run(0.2f);
        Assert.Equal("Challenge 1", GameHarness.Text("Canvas/TopMenu/LevelLabel"));
        string first = LevelDes.instance.levelResName;
        Assert.Equal(Dc.GetTodayDCLevelFullName(), first);

        Win();
        Assert.Equal(2, Dc.GetTrophyCount());
        EngineHost.Run(1.5f);
        // After 1.5 s the second challenge is loaded, and its level differs from the first.
        Assert.Equal("Challenge 2", GameHarness.Text("Canvas/TopMenu/LevelLabel"));
        Assert.NotEqual(first, LevelDes.instance.levelResName);
        Win();
        EngineHost.Run(1.5f);
        Win();
        Assert.True(Dc.isRewardUnlock(1));

        // The win dialog is active after 1.2 s, and after 3 s more it reads 4 / 4.
        EngineHost.Run(1.2f);
        Assert.True(GameHarness.Find("Canvas/DailyChallengeWinDialog").activeSelf);
        EngineHost.Run(3f);
        Assert.Equal("4 / 4", GameHarness.Text("Canvas/DailyChallengeWinDialog/Progress"));
        // The box needs 2.1 s to show the emoji unlock; the cup then leads back to the trophy
        // page, and the emoji's clone sits in the first reward holder.
        GameHarness.Click("Canvas/DailyChallengeWinDialog/BoxDialog/Open");
        EngineHost.Run(2.1f);
        Assert.Equal("New Emoji Unlocked!", GameHarness.Text("Canvas/DailyChallengeWinDialog/BoxDialog/Label"));
        GameHarness.Click("Canvas/DailyChallengeWinDialog/BoxDialog/CloseBtn");
        GameHarness.Click("Canvas/DailyChallengeWinDialog/Cup");
        EngineHost.Run(0.2f);
        GameHarness.Find("Canvas/TrophyPage/RewardPanel/Content/Holder1/Classic_Cry(Clone)");
        // Today's levels are done: the countdown and home instead of the entrance.
        Assert.False(GameHarness.Find("Canvas/TrophyPage/DCEntrance").activeSelf);
        Assert.True(GameHarness.Find("Canvas/TrophyPage/Countdown").activeSelf);
        Assert.True(GameHarness.Find("Canvas/TrophyPage/HomeBtn").activeSelf);
    }

    [Fact]
    public void AFailShowsTheRunsCupsAndTheNextRunCountsAgain()
    {
        Fresh();
        PlayDaily();
        Win();
        EngineHost.Run(1.5f);
        // Touching the game edges fails the second level after one win.
        Meet(GameController.instance.gameEdges.gameObject);
        EngineHost.Run(1f);
        Assert.True(GameHarness.Find("Canvas/DailyChallengeFailDialog").activeSelf);
        // The fail dialog marks only the first cup as won and shows progress 1 / 4.
        Assert.True(GameHarness.Find("Canvas/DailyChallengeFailDialog/Cups/Cup1/Won").activeSelf);
        Assert.False(GameHarness.Find("Canvas/DailyChallengeFailDialog/Cups/Cup2/Won").activeSelf);
        Assert.Equal("1 / 4", GameHarness.Text("Canvas/DailyChallengeFailDialog/Progress"));

        // The next run starts at challenge 2, and the helper still holds the one cup won, so that
        // win counts toward the run.
        PlayDaily();
        Assert.Equal("Challenge 2", GameHarness.Text("Canvas/TopMenu/LevelLabel"));
        Assert.Equal(1, DailyChallengeHelper.hasGetWinCupsThisTime);
        Assert.Equal(1, DailyChallengeHelper.winCupsCountThisTime);
    }

    [Fact]
    public void AFinishSpendsTheCostOfOneChestOnly()
    {
        Fresh();
        Dc.AddTrophyCount(11);
        PlayDaily();
        Win();
        // 12 trophies pay chest 1 (4); the 8 left would pay chest 2 (6) but wait for the next finish.
        Assert.Equal(8, Dc.GetTrophyCount());
        Assert.False(Dc.isRewardUnlock(2));
        EngineHost.Run(1.5f);
        Win();
        // The next win makes 8 + 1 = 9, which pays chest 2's cost of 6 and leaves 3.
        Assert.Equal(3, Dc.GetTrophyCount());
        Assert.True(Dc.isRewardUnlock(2));
    }

    [Fact]
    public void ANewDayPicksOnceFromAGroupWithThreeLevelsLeft()
    {
        GameHarness.Boot();
        CustomPlayerPrefs.DeleteAll();
        // Group 4 keeps levels 5, 20 and 38 open, and every other group keeps only levels 1 and 2
        // open, so group 4 is the only group with three levels left.
        foreach (KeyValuePair<int, int> group in DailyChallengeDataManager.LevelGroups)
        {
            for (int level = 1; level <= group.Value; level++)
            {
                if (group.Key == 4 ? level != 5 && level != 20 && level != 38 : level > 2)
                {
                    Dc.DCLevelFinish(group.Key, level);
                }
            }
        }
        // Storing yesterday's day of the month makes the day check see a new day, and it must
        // reset the challenge time added just before.
        CustomPlayerPrefs.SetInt("TodayDay", DateTime.Now.AddDays(-1).Day);
        Dc.AddTodayChallengeTime();
        DayCheck();
        Assert.Equal(4, Dc.TodayGroup);
        Assert.Equal(0, Dc.GetTodayChallengeTime());
        SortedSet<int> picked = new SortedSet<int>();
        // Finishing each picked level brings the next pick until today's count is used up; the
        // three picks must be exactly the three open levels.
        while (Dc.TodayDCTimeLeft > 0)
        {
            picked.Add(Dc.TodayLevel);
            Dc.DCLevelFinish(4, Dc.TodayLevel);
        }
        Assert.Equal(new[] { 5, 20, 38 }, picked);

        // Later the same day nothing is picked.
        DayCheck();
        Assert.Equal(0, Dc.TodayDCTimeLeft);

        // The next day no group has three levels left: the levels start over and three are picked.
        CustomPlayerPrefs.SetInt("TodayDay", DateTime.Now.AddDays(-1).Day);
        // Group 4 now has no level left and the other groups have two each, so progress starts
        // over and three levels are picked again.
        DayCheck();
        Assert.Equal(3, Dc.TodayDCTimeLeft);
    }

    [Fact]
    public void ASundayCountsAWeekAndTheSixthClearsTheProgress()
    {
        // The rule reads the real weekday: on other days the test sees that nothing is counted.
        GameHarness.Boot();
        CustomPlayerPrefs.DeleteAll();
        // One finished daily level and a week count of 5 are set up, so a Sunday day check makes
        // this the sixth week and clears both.
        Dc.DCLevelFinish(1, 1);
        CustomPlayerPrefs.SetInt("WeekCount", 5);
        CustomPlayerPrefs.SetInt("TodayDay", DateTime.Now.AddDays(-1).Day);
        DayCheck();
        bool sunday = DateTime.Now.DayOfWeek == DayOfWeek.Sunday;
        Assert.Equal(sunday ? 0 : 5, CustomPlayerPrefs.GetInt("WeekCount"));
        Assert.Equal(sunday ? 0 : 1, Dc.GetDCLevelState(1, 1));
    }

    [Fact]
    public void ABonusLevelWakesItsTargetAndEndsInTheWinDialog()
    {
        GameHarness.Boot();
        CustomPlayerPrefs.DeleteAll();
        GameHarness.PlayLevel("99_1");
        Assert.Equal(1, GameController.instance.currentLevel.transform.childCount);
        string il = "99_1(Clone)/InterestingLevel/";
        Rigidbody2D ball = GameHarness.Find(il + "InterestingLevelEnvironment/InterestingLevelCharacter").GetComponent<Rigidbody2D>();
        // The ball stays a static body until the drag below makes it dynamic.
        Assert.Equal(RigidbodyType2D.Static, ball.bodyType);
        EngineHost.Run(3f);
        // After 3 s the intro text's animator has played its hide state.
        Assert.Equal("hide", GameHarness.Find(il + "InterestingLevelCanvas/DynamicText").GetComponent<Animator>().currentState);

        GameHarness.Drag(-1.6f, 1, 0, 0, 1, -1);
        Assert.Equal(RigidbodyType2D.Dynamic, ball.bodyType);

        GameObject target = GameHarness.Find(il + "InterestingLevelEnvironment/InterestingLevelTarget");
        EngineHost.Contact(ball.gameObject, target);
        EngineHost.Step();
        Assert.Equal("WakeUp", target.GetComponent<Animator>().currentState);
        // Hitting the target wakes it and records the bonus level as chapter 1 level 31.
        Assert.True(GameDataManager.instance.isLevelFinish(1, 31));
        EngineHost.Run(1.6f);
        // The final reminder shows 1.6 s later while the win dialog waits; 3 s after that, the win
        // dialog opens.
        Assert.True(GameHarness.Find(il + "InterestingLevelCanvas/FinalRemind").activeSelf);
        Assert.False(GameHarness.Find("Canvas/WinDialog").activeSelf);
        EngineHost.Run(3f);
        Assert.True(GameHarness.Find("Canvas/WinDialog").activeSelf);
    }
}
