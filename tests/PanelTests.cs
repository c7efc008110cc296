/*
 * Drives the start scene's shop and trophy pages, the prize wheel that follows a first win, the
 * toast and the sound settings like a player, by clicking objects found by hierarchy path and
 * tapping the screen. Each test begins with Fresh, which boots once, wipes stored prefs and sets
 * ad fill, and most end by wiping prefs again so coins, unlocks and the wheel credit do not reach
 * the next test. OpenStart picks the start page through a stored mode before loading Start; the
 * wheel tests reach the wheel through WinFirstLevel and read its result through PrizeUnderPointer.
 */
using System;
using System.IO;
using System.Linq;
using EasyMessageSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
    /// <summary>
    /// Path prefixes joined with child paths; Wheel names the spawned wheel prefab, so it exists
    /// only while that panel is open.
    /// </summary>
    const string Shop = "Canvas/ShopPage/ShopPanel/";
    const string Wheel = "Canvas/TurnTablePanel(Clone)/";

    static SkinShopDataManager Skins => SkinShopDataManager.Instance;

    /// <summary>
    /// In these tests mode 4 leads to the shop page, 3 to the trophy page and 0 to the start page.
    /// </summary>
    static void OpenStart(int mode)
    {
        CustomPlayerPrefs.SetInt("LoadStartSceneMode", mode);
        GameHarness.Load("Start");
    }

    static void Fresh()
    {
        GameHarness.Boot();
        CustomPlayerPrefs.DeleteAll();
        // Ad mode is forced back to "fill" because an earlier test may have changed it.
        GoogleMobileAds.Api.AdsHost.Mode = "fill";
        // A hint used by an earlier test would hide the top bar's hint button.
        LevelDes.instance.needShowHint = false;
    }

    /// <summary>
    /// A press and a release at screen point (540, 960), one frame each; the wheel spins on it and
    /// an open toast hides.
    /// </summary>
    static void Tap()
    {
        EngineHost.SetMouse(new Vector3(540, 960), true);
        EngineHost.Step();
        EngineHost.SetMouse(new Vector3(540, 960), false);
        EngineHost.Step();
    }

    /// <summary>Wins chapter 1 level 1 for the first time: the win dialog opens the prize wheel.</summary>
    static TurnTablePanelController WinFirstLevel()
    {
        // The ball touching the target wins; two seconds give the win dialog time to open the
        // wheel.
        GameHarness.PlayLevel("1_1");
        GameObject ball = GameController.instance.currentLevel.character.gameObject, target = GameController.instance.currentLevel.target.gameObject;
        EngineHost.Contact(ball, target);
        EngineHost.Step();
        EngineHost.EndContact(ball, target);
        EngineHost.Run(2f);
        return GameHarness.Find(Wheel).GetComponent<TurnTablePanelController>();
    }

    /// <summary>The prize of the slot under the pointer once the wheel has stopped.</summary>
    static Prize PrizeUnderPointer(TurnTablePanelController wheel)
    {
        // The dial is the wheel's first child, with six 60-degree slots: an angle of 300 gives
        // slot 5 and 360 wraps to slot 0 through % 6; the range check demands the dial stopped
        // within 0.01 degrees of a slot boundary.
        float angle = wheel.transform.GetChild(0).eulerAngles.z;
        int slot = Mathf.RoundToInt(angle / 60f) % 6;
        Assert.InRange(Mathf.Abs(angle - 60f * Mathf.Round(angle / 60f)), 0f, 0.01f);
        return wheel.RandomSelectedPrizes[slot];
    }

    [Fact]
    public void ABuyTakesThePriceWhenTheCoinsSufficeElseOpensTheChestPanel()
    {
        Fresh();
        Skins.AddCoin(150);
        OpenStart(4);
        // The top bar shows the 150 coins added before the scene loaded.
        Assert.Equal("150", GameHarness.Text("Canvas/TopBar/CoinText"));

        // Item 3 costs more than 150, so the chest panel opens and nothing is spent; item 1 costs
        // 100, leaving 50, and is equipped for chapter 1 at once.
        GameHarness.Click(Shop + "Panels/Panel1/Content/3/PurchaseBtn");
        Assert.True(GameHarness.Find(Shop + "ChestPanel").activeSelf);
        Assert.Equal(150, Skins.GetTotalCoin());
        Assert.False(Skins.IsSkinUnlock("skin1_3"));
        Assert.True(GameHarness.Find(Shop + "Panels/Panel1/Content/3/PurchaseBtn").activeSelf);

        GameHarness.Click(Shop + "Panels/Panel1/Content/1/PurchaseBtn");
        Assert.Equal(50, Skins.GetTotalCoin());
        Assert.Equal("50", GameHarness.Text("Canvas/TopBar/CoinText"));
        Assert.True(Skins.IsSkinUnlock("skin1_1"));
        Assert.Equal("skin1_1", Skins.GetChapterSkinID(1));
        Assert.True(GameHarness.Find(Shop + "Panels/Panel1/Content/1/Using").activeSelf);
        Assert.False(GameHarness.Find(Shop + "Panels/Panel1/Content/1/PurchaseBtn").activeSelf);
        Assert.False(GameHarness.Find(Shop + "Panels/Panel1/Content/3/Using").activeSelf);
        // The analytics event carries the bought item's index.
        Assert.Equal("design sale_1", GameAnalyticsSDK.GameAnalytics.Events.Last());

        // A buy on the incoming panel while its tab still slides in is that chapter's skin.
        Skins.AddCoin(100);
        // Clicking straight after the tab, with no frames run between, is the case where the panel
        // is still sliding in.
        GameHarness.Click(Shop + "Tab2");
        GameHarness.Click(Shop + "Panels/Panel2/Content/2/PurchaseBtn");
        Assert.True(Skins.IsSkinUnlock("skin2_2"));
        Assert.False(Skins.IsSkinUnlock("skin1_2"));
        Assert.Equal("skin2_2", Skins.GetChapterSkinID(2));
        Assert.Equal("skin1_1", Skins.GetChapterSkinID(1));
        Assert.Equal("design sale_2", GameAnalyticsSDK.GameAnalytics.Events.Last());
        CustomPlayerPrefs.DeleteAll();
    }

    [Fact]
    public void ATabSlidesItsPanelInAndSelectEquipsForThatChapterOnly()
    {
        Fresh();
        Skins.UnlockSkin("skin2_8");
        Skins.UnlockSkin("skin3_2");
        Skins.SetChapterSkinID(2, "skin2_8");
        OpenStart(4);
        // Chapter 2's equipped item is marked and scrolled into the 1335-high view: the content (1980
        // high, y -990 at its top, so 645 at most) shows item 8, 1490 to 1940 from its top.
        Assert.True(GameHarness.Find(Shop + "Panels/Panel2/Content/8/Using").activeSelf);
        Assert.True(GameHarness.Find(Shop + "Panels/Panel3/Content/2/SelectBtn").activeSelf);
        // Adding 990 gives how far the content has scrolled from its top; item 8's bottom at 1940
        // needs at least 1940 - 1335 = 605, and 1980 - 1335 = 645 is the most the content allows.
        float scroll = GameHarness.Find(Shop + "Panels/Panel2/Content").GetComponent<RectTransform>().anchoredPosition.y + 990;
        Assert.InRange(scroll, 1940 - 1335, 645);

        GameHarness.Click(Shop + "Tab3");
        // Selected while the panel still slides in.
        GameHarness.Click(Shop + "Panels/Panel3/Content/2/SelectBtn");
        EngineHost.Run(0.6f);
        // After 0.6 seconds panel 3 sits at x 0 and the others lie over 1000 off screen, lower
        // tabs to the left and higher ones to the right.
        Func<int, float> x = i => GameHarness.Find(Shop + "Panels/Panel" + i).GetComponent<RectTransform>().anchoredPosition.x;
        Assert.Equal(0, x(3));
        Assert.True(x(1) < -1000 && x(2) < -1000 && x(4) > 1000);
        Assert.Equal("TabSelected3", GameHarness.Find(Shop + "Tab3").GetComponent<Image>().sprite.name);
        // The chosen tab is stored as CurrentChapterIndex; the default 1 applies only when the key
        // is absent.
        Assert.Equal(3, CustomPlayerPrefs.GetInt("CurrentChapterIndex", 1));
        Assert.Equal("skin3_2", Skins.GetChapterSkinID(3));
        Assert.Equal("skin2_8", Skins.GetChapterSkinID(2));
        Assert.True(GameHarness.Find(Shop + "Panels/Panel3/Content/2/Using").activeSelf);
        Assert.True(GameHarness.Find(Shop + "Panels/Panel2/Content/8/Using").activeSelf);
        CustomPlayerPrefs.DeleteAll();
    }

    [Fact]
    public void TheWheelStopsOnItsPrizeAndSpinsAgainThroughAVideo()
    {
        Fresh();
        TurnTablePanelController wheel = WinFirstLevel();
        Assert.Equal(6, wheel.RandomSelectedPrizes.Count);

        // The first wheel ever starts the credit at 10: the tap's spin gives a grade-4 prize.
        Tap();
        Assert.True(wheel.transform.GetChild(0).GetComponent<DialImitation>().isMoving);
        // Three and a half seconds let the spin stop; the credit is expected to fall from 10 to 0
        // after the grade-4 prize.
        EngineHost.Run(3.5f);
        Prize first = PrizeUnderPointer(wheel);
        Assert.Same(wheel.CurrenAward, first);
        Assert.Equal(4, first.grade);
        Assert.Equal(0, CustomPlayerPrefs.GetInt("TURNTABLECREDIT"));
        Assert.True(Skins.IsSkinUnlock(first.content));
        Assert.True(GameHarness.Find(Wheel + "AwardPanel/SkinAwardPanel").activeSelf);
        Assert.Equal(first.content, GameHarness.Find(Wheel + "AwardPanel/SkinAwardPanel/Face/Hat").GetComponent<Image>().sprite.name);
        // OK equips it for its own chapter: the wheel may hold other chapters' grade-4 skins too.
        GameHarness.Click(Wheel + "AwardPanel/SkinAwardPanel/OK");
        // SkinChapter maps a skin id to its chapter, which is where OK equips it.
        Assert.Equal(first.content, Skins.GetChapterSkinID(wheel.SkinChapter[first.content]));

        // The free spin is used; spin again needs a video, and adds 4 - grade to the credit.
        Tap();
        // The tap finds no free spin left, so the award stays the same; for example a grade-1
        // prize from the video spin then leaves the credit at 3.
        Assert.Same(first, wheel.CurrenAward);
        EngineHost.Run(1.1f);
        GameHarness.Click(Wheel + "VideoSpinBtn");
        EngineHost.Run(3.5f);
        Prize second = PrizeUnderPointer(wheel);
        Assert.NotSame(first, second);
        Assert.Same(wheel.CurrenAward, second);
        Assert.Equal(4 - second.grade, CustomPlayerPrefs.GetInt("TURNTABLECREDIT"));

        // The handler is registered just before the close click and removed right after, so
        // EventManager keeps no reference to it.
        bool closed = false;
        Action<EventMessage> onClose = m => closed = true;
        EventManager.instance.register("common_dialog_turntable_close", onClose);
        GameHarness.Click(Wheel + "CloseBtn");
        EventManager.instance.unregister("common_dialog_turntable_close", onClose);
        Assert.True(closed);
        // Closing destroys the spawned wheel, so the path no longer resolves.
        Assert.Null(EngineHost.Find(Wheel));
        CustomPlayerPrefs.DeleteAll();
    }

    [Fact]
    public void TheWheelTakesThisChaptersSkinsFirstAndTheStartButtonSpendsTheFreeSpin()
    {
        Fresh();
        CustomPlayerPrefs.SetInt("ISFIRSTLOTTERY", 1);
        CustomPlayerPrefs.SetInt("CurrentChapterIndex", 2);
        Skins.UnlockSkin("skin2_7");
        TurnTablePanelController wheel = WinFirstLevel();
        // skin2_7 is owned already, so it may not appear among the skin prizes.
        var skins = wheel.RandomSelectedPrizes.Where(p => p.type == AwardType.Skin).ToList();
        Assert.DoesNotContain(skins, p => p.content == "skin2_7");
        for (int grade = 1; grade <= 4; grade++)
        {
            var ofGrade = skins.Where(p => p.grade == grade).ToList();
            var chapter2 = ofGrade.Count(p => wheel.SkinChapter[p.content] == 2);
            Assert.True(chapter2 > 0);
            // Another chapter's skin of a grade only once this chapter's are all on the wheel.
            int left = (grade == 4 ? 1 : 2) - chapter2;
            Assert.True(ofGrade.Count == chapter2 || left == 0);
        }

        // StartBtn spins at once and zeroes the time left.
        GameHarness.Click(Wheel + "StartBtn");
        Assert.True(wheel.transform.GetChild(0).GetComponent<DialImitation>().isMoving);
        Assert.Equal(0, wheel.TimeLeft);
        CustomPlayerPrefs.DeleteAll();
    }

    [Fact]
    public void WithAGradesSkinsOwnedItsCoinsAreWonAndShown()
    {
        Fresh();
        // With every skin in the chapter table unlocked, all six prizes are expected to be coins.
        foreach (string id in SkinShopDataManager.skinChapter.Keys)
        {
            Skins.UnlockSkin(id);
        }
        CustomPlayerPrefs.SetString("FIRSTCHAPTERSKIN", "skin1_1");
        TurnTablePanelController wheel = WinFirstLevel();
        Assert.All(wheel.RandomSelectedPrizes, p => Assert.Equal(AwardType.Coin, p.type));
        float coins = Skins.GetTotalCoin();
        Tap();
        EngineHost.Run(3.5f);
        Prize prize = PrizeUnderPointer(wheel);
        // A coin prize's content is its amount as text: "50" adds 50 and shows "+50"; the equipped
        // chapter 1 skin is left alone.
        Assert.Equal(coins + int.Parse(prize.content), Skins.GetTotalCoin());
        Assert.Equal("+" + prize.content, GameHarness.Text(Wheel + "AwardPanel/CoinAwardPanel/Text"));
        Assert.True(GameHarness.Find(Wheel + "AwardPanel/CoinAwardPanel").activeSelf);
        Assert.Equal("skin1_1", Skins.GetChapterSkinID(1));
        CustomPlayerPrefs.DeleteAll();
    }

    [Fact]
    public void AnEmojiTapShowsItsAnimationAndTextUntilASecondTapOrFiveSeconds()
    {
        Fresh();
        // Rewards 1 and 2 fill holders 1 and 2; holder 3 stays empty.
        DailyChallengeDataManager.Instance.unlockReward(1);
        DailyChallengeDataManager.Instance.unlockReward(2);
        OpenStart(3);
        const string content = "Canvas/TrophyPage/RewardPanel/Content/";
        const string description = "Canvas/TrophyPage/RewardPanel/Description";
        string classic = content + "Holder1/Classic_Cry(Clone)", monkey = content + "Holder2/Monkey_Cry(Clone)";
        GameHarness.Find(monkey);
        Assert.Equal(0, GameHarness.Find(content + "Holder3").transform.childCount);

        // Output captures the console, where the click is expected to print the shout sound.
        Assert.Contains("Audio: play shout1", GameHarness.Output(() => GameHarness.Click(classic)));
        Assert.True(GameHarness.Find(classic + "/Selected").activeSelf);
        Assert.Equal("Yellow", GameHarness.Find(classic + "/Emoji").GetComponent<Animator>().currentState);
        Assert.True(GameHarness.Find(description).activeSelf);
        Assert.Equal("Scared emoji will be triggered when falling from high places.", GameHarness.Text(description + "/Text"));
        // A second tap on the same emoji hides its description and selection.
        GameHarness.Click(classic);
        Assert.False(GameHarness.Find(description).activeSelf);
        Assert.False(GameHarness.Find(classic + "/Selected").activeSelf);

        GameHarness.Click(monkey);
        // Still shown at 4.8 seconds and gone by 5.1, so the limit lies between.
        EngineHost.Run(4.8f);
        Assert.True(GameHarness.Find(description).activeSelf);
        EngineHost.Run(0.3f);
        Assert.False(GameHarness.Find(description).activeSelf);
        Assert.False(GameHarness.Find(monkey + "/Selected").activeSelf);
        CustomPlayerPrefs.DeleteAll();
    }

    [Fact]
    public void TheTrophyPageCountsTowardTheNextChestAndAsksForARelogin()
    {
        Fresh();
        // Midnight passes before the page was ever opened: nobody listens for it yet.
        DailyChallengeDataManager.Instance.EnterAnotherDay = null;
        // Day % 28 + 1 always differs from today's day: day 5 gives 6, day 28 gives 1, day 31
        // gives 4; 1.1 seconds let the per-second check see the change.
        CustomPlayerPrefs.SetInt("TodayDay", DateTime.Now.Day % 28 + 1);
        Assert.DoesNotContain("Exception", GameHarness.Output(() => EngineHost.Run(1.1f)));
        CustomPlayerPrefs.SetInt("TodayDay", DateTime.Now.Day);
        // Three trophies of a chest needing four: "3/4" and a fill of 0.75.
        DailyChallengeDataManager.Instance.AddTrophyCount(3);
        OpenStart(3);
        Assert.Equal("3/4", GameHarness.Text("Canvas/TrophyPage/Bar/Count"));
        Assert.Equal(0.75f, GameHarness.Find("Canvas/TrophyPage/Bar/Fill").GetComponent<Image>().fillAmount);
        Assert.Equal("Collect 4 trophies to open.", GameHarness.Text("Canvas/TrophyPage/Notice"));

        // Midnight passes.
        CustomPlayerPrefs.SetInt("TodayDay", DateTime.Now.Day % 28 + 1);
        // After the day changes while the page is open, the countdown text gives way to the
        // re-login text.
        EngineHost.Run(1.1f);
        Assert.Equal("  Re-login Please", GameHarness.Text("Canvas/TrophyPage/Countdown/NCAImg/Text"));
        Assert.False(GameHarness.Find("Canvas/TrophyPage/Countdown/Text").activeSelf);
        CustomPlayerPrefs.DeleteAll();
    }

    [Fact]
    public void AToastHidesAfterItsTimeOrOnATap()
    {
        Fresh();
        GameHarness.PlayLevel("1_1");
        GameObject toast = GameHarness.Find("Canvas/Toast");
        GameUIController.instance.showToast("There is no rewarded video.");
        // Visible at 2.4 seconds, hidden by 2.6, so the toast's time lies between.
        EngineHost.Run(2.4f);
        Assert.True(toast.activeSelf);
        Assert.Equal("There is no rewarded video.", GameHarness.Text("Canvas/Toast/Text"));
        EngineHost.Run(0.2f);
        Assert.False(toast.activeSelf);

        GameUIController.instance.showToast("again");
        // One frame shows the toast; the tap alone then hides it.
        EngineHost.Step();
        Tap();
        Assert.False(toast.activeSelf);
    }

    [Fact]
    public void SoundFollowsTheSettingsAndIsMutedDuringARewardedVideo()
    {
        Fresh();
        // With sound and music off, nothing printed may contain "Audio:" and the background music
        // stays silent.
        GameDataManager.instance.setGameSound(false);
        GameDataManager.instance.setGameMusic(false);
        string log = GameHarness.Output(() =>
        {
            OpenStart(0);
            GameHarness.Click("Canvas/StartPage/PlayBtn");
            GameHarness.Click("Canvas/ChapterPage/Chapter1");
        });
        Assert.DoesNotContain("Audio:", log);
        Assert.False(AudioManager.Instance.audioBG.isPlaying);

        // Sound on, and past the free hints: the hint comes through a rewarded video.
        CustomPlayerPrefs.DeleteAll();
        // The loop includes show_ad_min_level itself.
        for (int i = 1; i <= GameConfig.show_ad_min_level; i++)
        {
            GameDataManager.instance.finishLevel(2, i, 0.1f);
        }
        Assert.Contains("Audio: play music", GameHarness.Output(() => GameHarness.PlayLevel("1_1")));
        EngineHost.Run(0.2f);
        AudioManager audio = AudioManager.Instance;
        Assert.True(audio.audioBG.isPlaying);
        // VideoReady makes sure a rewarded video is loaded; clicking Hint mutes both sources at
        // once and they are expected unmuted 0.2 seconds later.
        GameHarness.VideoReady();
        EngineHost.Click(GameHarness.Find("Canvas/TopMenu/Hint"));
        Assert.True(audio.audioEffect.mute && audio.audioBG.mute);
        EngineHost.Run(0.2f);
        Assert.False(audio.audioEffect.mute || audio.audioBG.mute);
        CustomPlayerPrefs.DeleteAll();
    }
}
