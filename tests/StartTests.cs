/*
 * Checks how the Start scene picks its opening page from saved preferences and unlocks chapters by
 * total stars. OpenStart writes the mode and chapter before loading, so the scene reads them when
 * it opens.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    static void OpenStart(int mode, int chapter = 1)
    {
        GameHarness.Boot();
        // Must be written before Load, since the scene reads them on opening.
        CustomPlayerPrefs.SetInt("LoadStartSceneMode", mode);
        CustomPlayerPrefs.SetInt("CurrentChapterIndex", chapter);
        GameHarness.Load("Start");
    }

    [Fact]
    public void LaunchingTwiceDoesTheOneTimeWorkOnce()
    {
        GameHarness.Boot();
        CustomPlayerPrefs.DeleteAll();
        GameDataManager.instance.finishLevel(1, 1, 0.1f);
        EngineHost.Boot(GameStart.Launch);
        // A launch over existing progress leaves the coin total at 0. Chapter 1 still counts 33
        // levels, the same as the order table.
        Assert.Equal(0f, SkinShopDataManager.Instance.GetTotalCoin());
        Assert.Equal(33, GameDataManager.chapterAndLevels[1]);
        // Cleared again so the saved level does not leak into later tests.
        CustomPlayerPrefs.DeleteAll();
    }

    [Fact]
    public void TheSavedModeOpensItsPage()
    {
        OpenStart(2, 2);
        Assert.True(GameHarness.Find("Canvas/LevelPage").activeInHierarchy);
        Assert.False(GameHarness.Find("Canvas/StartPage").activeInHierarchy);
        Assert.Equal("1", GameHarness.Text("Canvas/LevelPage/Level1/Text"));
        // Chapter 2 has 31 levels, so button 32 is hidden.
        Assert.False(GameHarness.Find("Canvas/LevelPage/Level32").activeSelf);

        OpenStart(3);
        Assert.True(GameHarness.Find("Canvas/TrophyPage").activeInHierarchy);
    }

    [Fact]
    public void ChapterFourStaysLockedBelow150Stars()
    {
        GameHarness.Boot();
        CustomPlayerPrefs.DeleteAll();
        for (int i = 1; i <= 30; i++)
        {
            GameDataManager.instance.finishLevel(1, i, 0.1f);
            // A ink value of 0.1 earns 3 stars. Chapter 1 gives 30 × 3 = 90, and chapter 2 levels
            // 1 to 19 give 57 out of 31 × 3 = 93. The -1 entries add nothing, so the total is 147,
            // below 150.
            GameDataManager.instance.finishLevel(2, i, i <= 19 ? 0.1f : -1f);
        }
        OpenStart(1);
        Assert.True(GameHarness.Find("Canvas/ChapterPage/Chapter4/Lock").activeSelf);
        Assert.Equal("57/93", GameHarness.Text("Canvas/ChapterPage/Chapter2/Stars"));

        // One more 3-star level brings the total to 150, which unlocks chapter 4.
        GameDataManager.instance.finishLevel(2, 20, 0.1f);
        OpenStart(1);
        Assert.False(GameHarness.Find("Canvas/ChapterPage/Chapter4/Lock").activeSelf);
        CustomPlayerPrefs.DeleteAll();
    }

    [Fact]
    public void ALevelButtonStartsThatLevel()
    {
        CustomPlayerPrefs.DeleteAll();
        OpenStart(2, 1);
        GameHarness.Click("Canvas/LevelPage/Level2");
        EngineHost.Run(0.2f);
        Assert.Equal("game", EngineHost.CurrentScene);
        // The level button stores the chosen level ID for the game scene to load.
        Assert.Equal("1_2", GameDataManager.instance.getLevelForGameScene());
        Assert.Equal("Level 2", GameHarness.Text("Canvas/TopMenu/LevelLabel"));
    }
}
