/*
 * Drives single levels of the game scene through the harness and checks what the player sees and
 * what gets saved. Each test starts from Fresh, which wipes saved preferences and opens a level
 * with ads set to fill. It then draws lines with Drag or raw mouse steps, forces physics contacts
 * and advances time with EngineHost.Run. Finally it reads dialogs, coin totals, stored ink and
 * analytics events. The helpers rebuild every path from the live level's name, so each lookup
 * follows whichever level instance is currently loaded.
 */
using System.Linq;
using GameAnalyticsSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// A level of the game scene: drawing and ink, win and stars, fail and retry, hint, next and home.
/// </summary>
public class PlayTests
{
    /// <summary>
    /// Read fresh on each access, so a value captured before a win can be compared with the total
    /// afterwards.
    /// </summary>
    static float Coins => SkinShopDataManager.Instance.GetTotalCoin();

    /// <summary>
    /// Instantiated levels carry the "(Clone)" suffix, so this is the root name for child paths
    /// such as Level + "/Character".
    /// </summary>
    static string Level => LevelDes.instance.levelResName + "(Clone)";

    /// <summary>
    /// Preferences are wiped after Boot so no progress, coins or unlocked skins carry over from an
    /// earlier test. The ads mode is set before the level opens.
    /// </summary>
    static void Fresh(string level)
    {
        GameHarness.Boot();
        CustomPlayerPrefs.DeleteAll();
        AdsHost.Mode = "fill";
        GameHarness.PlayLevel(level);
    }

    /// <summary>
    /// Runs 1.3 s because the first test finds the win dialog still hidden at 1.1 s and shown by
    /// 1.3 s.
    /// </summary>
    static void Win()
    {
        EngineHost.Contact(GameHarness.Find(Level + "/Character"), GameHarness.Find(Level + "/Target"));
        EngineHost.Run(1.3f);
    }

    /// <summary>
    /// Counts Star1 to Star3 by activeSelf, giving 0 to 3.
    /// </summary>
    static int Stars()
    {
        return Enumerable.Range(1, 3).Count(i => GameHarness.Find("Canvas/WinDialog/Stars/Star" + i).activeSelf);
    }

    /// <summary>
    /// Uses the null-tolerant EngineHost.Find and activeInHierarchy. A missing object, or one under
    /// a hidden parent, reads as inactive instead of throwing.
    /// </summary>
    static bool Active(string path)
    {
        GameObject go = EngineHost.Find(path);
        return go != null && go.activeInHierarchy;
    }

    [Fact]
    public void AShortLineAndTheTargetWinThreeStarsCoinsTheWheelThenNext()
    {
        Fresh("1_1");
        float coins = Coins;
        // A 0.4-unit stroke, which the level stores as used ink 0.03 and which lands in the 3-star
        // band.
        GameHarness.Drag(-1, 0, -0.6f, 0);
        EngineHost.Contact(GameHarness.Find(Level + "/Character"), GameHarness.Find(Level + "/Target"));
        EngineHost.Run(1.1f);
        // Still hidden at 1.1 s; the next 0.2 s crosses the dialog's delay.
        Assert.False(Active("Canvas/WinDialog"));
        EngineHost.Run(0.2f);

        Assert.True(Active("Canvas/WinDialog"));
        Assert.Equal(3, Stars());
        Assert.Equal(0.03f, GameDataManager.instance.getLevelUsedInk(1, 1));
        // A first 3-star win pays 50 coins.
        Assert.Equal(coins + 50, Coins);
        Assert.Contains("progression Complete level_1_1", GameAnalytics.Events);
        Assert.True(Active("Canvas/TurnTablePanel(Clone)"));
        GameHarness.Click("Canvas/TurnTablePanel(Clone)/CloseBtn");
        GameHarness.Click("Canvas/WinDialog/Next");
        EngineHost.Run(0.2f);
        Assert.Equal("Level 2", GameHarness.Text("Canvas/TopMenu/LevelLabel"));
    }

    [Fact]
    public void DrawingSpendsInkAndTheFirstLineReleasesTheBall()
    {
        Fresh("1_2");
        InkController ink = GameController.instance.inkController;
        // The ball is held static until something is drawn.
        Assert.Equal(RigidbodyType2D.Static, GameController.instance.currentLevel.character.GetComponent<Rigidbody2D>().bodyType);
        // The button stays held across two steps, so the bar can be read mid-stroke.
        EngineHost.SetMouse(EngineHost.WorldToScreen(new Vector3(-2, 2)), true);
        EngineHost.Step();
        EngineHost.SetMouse(EngineHost.WorldToScreen(new Vector3(0, 2)), true);
        EngineHost.Step();
        float half = GameHarness.Find("Canvas/InkContent/InkBar").GetComponent<UnityEngine.UI.Slider>().value;
        // Two units of line leave about 86 % of the bar.
        Assert.InRange(half, 0.85f, 0.87f);
        GameHarness.Drag(2, 2);
        // Four units in total cost about 30 ink, shown as 72 % left. Together with the bar above,
        // this is roughly 15 ink per unit.
        Assert.InRange(ink.usedInk, 29.9f, 30.1f);
        Assert.Equal("72%", GameHarness.Text("Canvas/InkContent/InkNumber"));

        GameObject line = GameObject.FindGameObjectsWithTag("Line").Single();
        Assert.Same(GameController.instance.currentLevel.transform, line.transform.parent);
        // The three sampled mouse positions (-2,2), (0,2) and (2,2) become the collider's three
        // points.
        Assert.Equal(3, line.GetComponent<EdgeCollider2D>().points.Length);
        Assert.Equal(RigidbodyType2D.Dynamic, line.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(RigidbodyType2D.Dynamic, GameController.instance.currentLevel.character.GetComponent<Rigidbody2D>().bodyType);

        // A long zigzag stops where the ink runs out; a later press draws nothing.
        GameHarness.Drag(-2, 1, 2, 1, 2, 0, -2, 0, -2, -1, 2, -1);
        Assert.InRange(ink.usedInk, ink.limitInk - 0.01f, ink.limitInk + 0.01f);
        GameHarness.Drag(-2, -2, 2, -2);
        // The first line plus the clipped zigzag. The press at y = -2 added nothing.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Line").Length);
        float coins = Coins;
        Win();
        Assert.Equal(1, Stars());
        // A 1-star first win pays 10.
        Assert.Equal(coins + 10, Coins);
    }

    [Fact]
    public void StarsFollowTheInkLeft()
    {
        // The boundaries sit between 0.33/0.34 and 0.66/0.67. The negative input passes straight
        // through as -1.
        Assert.Equal(3, InkHelper.usedInkToStars(0.33f));
        Assert.Equal(2, InkHelper.usedInkToStars(0.34f));
        Assert.Equal(2, InkHelper.usedInkToStars(0.66f));
        Assert.Equal(1, InkHelper.usedInkToStars(0.67f));
        Assert.Equal(-1, InkHelper.usedInkToStars(-1f));
    }

    [Fact]
    public void TheBetterInkIsKeptAndEachStarPaysOnce()
    {
        Fresh("1_2");
        float coins = Coins;
        // 7 units of line: about half the ink, 2 stars.
        GameHarness.Drag(-2, 3, 2, 3, 2, 0);
        Win();
        Assert.Equal(2, Stars());
        // The first 2-star win pays 25.
        Assert.Equal(coins + 25, Coins);
        float twoStars = GameDataManager.instance.getLevelUsedInk(1, 2);

        GameHarness.PlayLevel("1_2");
        GameHarness.Drag(-1, 0, -0.6f, 0);
        Win();
        Assert.Equal(3, Stars());
        // Moving from 2 to 3 stars pays only the 25 still owed, so the total matches a first
        // 3-star win of 50.
        Assert.Equal(coins + 50, Coins);
        Assert.Equal(0.03f, GameDataManager.instance.getLevelUsedInk(1, 2));
        // The wheel offered on the first test's 3-star win is absent on this replay.
        Assert.False(Active("Canvas/TurnTablePanel(Clone)"));

        GameHarness.PlayLevel("1_2");
        GameHarness.Drag(-2, 3, 2, 3, 2, 0);
        Win();
        Assert.Equal(2, Stars());
        // No stars beyond the best already paid, so the dialog shows +0.
        Assert.Equal("+0", GameHarness.Text("Canvas/WinDialog/Coins"));
        Assert.Equal(coins + 50, Coins);
        // The worse replay leaves the stored 0.03 in place.
        Assert.Equal(0.03f, GameDataManager.instance.getLevelUsedInk(1, 2));
        Assert.True(twoStars > 0.34f);
    }

    [Fact]
    public void ALevelWithASkinOffersItsBoxUntilOpened()
    {
        Fresh("1_3");
        GameHarness.Drag(-1, 0, -0.6f, 0);
        Win();
        // Level 1_3 carries skin1_2 (see the skin table test), so its box replaces the wheel.
        Assert.True(Active("Canvas/DressBoxDialog"));
        Assert.False(Active("Canvas/TurnTablePanel(Clone)"));
        GameHarness.Click("Canvas/DressBoxDialog/Open");
        // The opening needs about 2 s before the unlock is recorded.
        EngineHost.Run(2.1f);
        Assert.True(SkinShopDataManager.Instance.IsSkinUnlock("skin1_2"));
        GameHarness.Click("Canvas/DressBoxDialog/CloseBtn");
        Assert.False(Active("Canvas/DressBoxDialog"));

        GameHarness.PlayLevel("1_3");
        GameHarness.Drag(-1, 0, -0.6f, 0);
        Win();
        // Once the skin is unlocked, a replay offers no box.
        Assert.False(Active("Canvas/DressBoxDialog"));
    }

    [Fact]
    public void TheEdgeBurstsTheBallAndTheFadeReloadsTheLevel()
    {
        Fresh("1_1");
        GameHarness.Drag(-1, 0, -0.6f, 0);
        // Contact with the edges is treated as a fail.
        EngineHost.Contact(GameHarness.Find(Level + "/Character"), GameHarness.Find("GameController/GameEdges"));
        EngineHost.Step();
        // The ball object is already gone after a single step.
        Assert.Null(EngineHost.Find(Level + "/Character"));
        Assert.Equal("progression Fail level_1_1", GameAnalytics.Events.Last());
        GameController before = GameController.instance;
        EngineHost.Run(1f);
        // A new controller instance shows the fade reloaded the scene rather than resetting it in
        // place.
        Assert.NotSame(before, GameController.instance);
        Assert.Equal("progression Start level_1_1", GameAnalytics.Events.Last());
        Assert.Equal(1, LevelDes.instance.retryCount);
    }

    [Fact]
    public void FiveReplaysHighlightTheHintAndLeavingResetsTheCount()
    {
        Fresh("1_1");
        for (int i = 0; i < 5; i++)
        {
            // Checked before each fail, so the highlight stays off through the first five
            // attempts.
            Assert.False(Active("Canvas/TopMenu/Hint/HighLight"));
            EngineHost.Contact(GameHarness.Find(Level + "/Character"), GameHarness.Find("GameController/GameEdges"));
            EngineHost.Run(1f);
        }
        Assert.Equal(5, LevelDes.instance.retryCount);
        Assert.True(Active("Canvas/TopMenu/Hint/HighLight"));

        // Leaving through Home and reopening the level resets the retry count to 0.
        GameHarness.Click("Canvas/TopMenu/Home");
        EngineHost.Run(0.2f);
        GameHarness.Click("Canvas/LevelPage/Level1");
        EngineHost.Run(0.2f);
        Assert.Equal(0, LevelDes.instance.retryCount);
    }

    [Fact]
    public void TheHintShowsAndThePenTracesItOnTheFirstLevel()
    {
        Fresh("1_1");
        SpriteRenderer dashed = GameHarness.Find(Level + "/Tutorial/Dashed").GetComponent<SpriteRenderer>();
        Vector2[] dots = GameSlider.getDashedPositionFromSprite(dashed);
        // The level's ink limit equals the dashed hint's dot count divided by 0.3, to three
        // decimals.
        Assert.Equal(dots.Length / 0.3f, GameController.instance.inkController.limitInk, 3);
        Assert.False(dashed.gameObject.activeSelf);

        GameHarness.Click("Canvas/TopMenu/Hint");
        Assert.True(dashed.gameObject.activeSelf);
        EngineHost.Run(0.2f);
        // The pen appears within 0.2 s of showing the hint.
        GameObject pen = GameHarness.Find("Pen(Clone)");
        Assert.True(pen.activeSelf);
        Vector2 start = pen.transform.position;
        for (int i = 0; i < 3; i++)
        {
            Vector2 at = pen.transform.position;
            // Three samples 0.5 s apart must each lie within 0.15 units of some hint dot.
            Assert.True(dots.Any(d => Vector2.Distance(d, at) < 0.15f), "pen off the hint at " + at);
            EngineHost.Run(0.5f);
        }
        // The pen must actually travel more than a unit along the path.
        Assert.True(Vector2.Distance(start, pen.transform.position) > 1f);
        EngineHost.Run(0.5f);
        // The pen is hidden 2.2 s after the hint was clicked.
        Assert.False(pen.activeSelf);
    }

    [Fact]
    public void TheHintIsFreeBelowFifteenLevelsElseItNeedsAVideo()
    {
        Fresh("1_1");
        for (int i = 1; i <= 15; i++)
        {
            // Fifteen finished levels switch later hints to the video icon.
            GameDataManager.instance.finishLevel(1, i, 0.1f);
        }
        GameHarness.PlayLevel("1_16");
        Assert.Equal("HintWithVideo", GameHarness.Find("Canvas/TopMenu/Hint/Icon").GetComponent<UnityEngine.UI.Image>().sprite.name);
        AdsHost.Mode = "nofill";
        GameHarness.Click("Canvas/TopMenu/Hint");
        // Fill mode was active since Fresh, so a video was ready and this click still shows the
        // hint.
        Assert.True(Active(Level + "/Tutorial/Dashed"));
        // With nofill in effect, no replacement video is available after that one was used.
        Assert.False(AdsManager.instance.isRewardedVideoValid(AdsHelper.ADMOB_REWARDVIDEO_ID));

        GameHarness.PlayLevel("1_17");
        GameHarness.Click("Canvas/TopMenu/Hint");
        // With no video loaded, the click only shows a toast and leaves the hint hidden.
        Assert.Equal("There is no rewarded video.", GameHarness.Text("Canvas/Toast/Text"));
        Assert.True(Active("Canvas/Toast"));
        Assert.False(Active(Level + "/Tutorial/Dashed"));

        AdsManager.instance.userTurnOffAds = true;
        // With ads turned off by the user, the hint is given without a video.
        GameHarness.Click("Canvas/TopMenu/Hint");
        AdsManager.instance.userTurnOffAds = false;
        Assert.True(Active(Level + "/Tutorial/Dashed"));
        // The failed load retries after 6 s.
        AdsHost.Mode = "fill";
        EngineHost.Run(6.5f);
        Assert.True(AdsManager.instance.isRewardedVideoValid(AdsHelper.ADMOB_REWARDVIDEO_ID));
    }

    [Fact]
    public void TheHintFromTheWinDialogReloadsTheLevelWithItAndLeavingThroughTheShopDropsIt()
    {
        Fresh("1_1");
        GameHarness.Drag(-1, 0, -0.6f, 0);
        Win();
        GameHarness.Click("Canvas/WinDialog/Hint");
        EngineHost.Run(0.2f);
        // The hint from the win dialog reloads the level with the dashed path already visible and
        // the top hint button hidden.
        Assert.False(Active("Canvas/WinDialog"));
        Assert.True(Active(Level + "/Tutorial/Dashed"));
        Assert.False(Active("Canvas/TopMenu/Hint"));

        // Out through the win dialog's Shop: the next level opened from the Start scene asks for its own hint.
        GameHarness.Drag(-1, 0, -0.6f, 0);
        Win();
        GameHarness.Click("Canvas/WinDialog/Shop");
        EngineHost.Run(0.3f);
        GameHarness.Click("Canvas/ShopPage/BackBtn");
        GameHarness.Click("Canvas/StartPage/PlayBtn");
        GameHarness.Click("Canvas/ChapterPage/Chapter1");
        GameHarness.Click("Canvas/LevelPage/Level2");
        EngineHost.Run(0.5f);
        // The Start-scene route opens the next level, 1_2. That level again shows the hint button
        // and no dashed path.
        Assert.Equal("1_2(Clone)", Level);
        Assert.True(Active("Canvas/TopMenu/Hint"));
        Assert.False(Active(Level + "/Tutorial/Dashed"));
    }

    [Fact]
    public void NextAfterTheChapterEndOpensTheChapterPageAndHomeTheLevelList()
    {
        // 1_29 is opened only to test Home, which returns to the level list.
        Fresh("1_29");
        GameHarness.Click("Canvas/TopMenu/Home");
        EngineHost.Run(0.2f);
        Assert.Equal("Start", EngineHost.CurrentScene);
        Assert.True(Active("Canvas/LevelPage"));

        // Chapter 1 ends with its bonus level 99_3.
        GameHarness.PlayLevel("99_3");
        GameHarness.Drag(-1, 0, -0.6f, 0);
        // The bonus level nests its ball and target under InterestingLevel, so the usual Character
        // and Target paths do not apply.
        EngineHost.Contact(GameHarness.Find(Level + "/InterestingLevel/InterestingLevelEnvironment/InterestingLevelCharacter"),
            GameHarness.Find(Level + "/InterestingLevel/InterestingLevelEnvironment/InterestingLevelTarget"));
        // A longer run than Win, to get past this level's own sequence.
        EngineHost.Run(5f);
        GameHarness.Click("Canvas/WinDialog/Next");
        EngineHost.Run(0.2f);
        Assert.Equal("Start", EngineHost.CurrentScene);
        // Next after chapter 1's last level goes to the chapter page, not the level list.
        Assert.True(Active("Canvas/ChapterPage"));
        Assert.False(Active("Canvas/LevelPage"));
    }
}
