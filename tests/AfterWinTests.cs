/*
 * Checks, through the game harness, what follows a won or restarted level: the rating prompt, the
 * wheel and chapter prompts and the order they queue in, interstitial ad policies set by remote
 * config, native ads, the ad on coming back to the app, the no-ads purchase, remote level order
 * and push logging. Most tests begin with Fresh, which boots the game, wipes saved prefs, finishes
 * a given count of levels around 1_15, and resets the private ad counters and the remote config.
 * They then play 1_15, drive it with Win and Restart, which also advance game time, and read the
 * captured log through GameHarness.Output. Shown counts interstitials by ad unit in that log. The
 * remote config is shared game state, so tests that change remote values put the defaults back in
 * a finally block.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Firebase.Messaging;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class AfterWinTests
{
    /// <summary>
    /// Path prefix of the wheel panel; it is an instance, so Unity names it with (Clone).
    /// </summary>
    const string Wheel = "Canvas/TurnTablePanel(Clone)/";

    /// <summary>
    /// A player with chapter 1 levels finished with 3 stars (1_15 left to play), the wheel of 1_15
    /// spun unless said, remote defaults and fresh ad counters.
    /// </summary>
    static void Fresh(int finished, bool wheel = false)
    {
        GameHarness.Boot();
        CustomPlayerPrefs.DeleteAll();
        // n counts finished levels and i skips 15, so Fresh(17) finishes 1_1 to 1_14 and 1_16 to
        // 1_18 and leaves 1_15 as the level to win.
        for (int i = 1, n = 0; n < finished; i++)
        {
            if (i != 15)
            {
                GameDataManager.instance.finishLevel(i <= 30 ? 1 : 2, i <= 30 ? i : i - 29, 0.1f);
                n++;
            }
        }
        if (!wheel)
        {
            GameDataManager.instance.setLevelTurntableStatus(1, 15, false);
        }
        // Resetting the host's ad mode here means a test that left it at nofill does not affect
        // the next one.
        AdsHost.Mode = "fill";
        AdsManager.instance.userTurnOffAds = false;
        // The ad counters are private static state that outlives a test, so they are reset here
        // through reflection.
        SetAdsState("adsCounter", 0);
        SetAdsState("lastAdsShowTime", -1L);
        SetAdsState("levelBeginTimeAfterLastAds", -1L);
        Remote(null);
    }

    static void SetAdsState(string field, object value)
    {
        // GetField returns null for a name that is not a private static field, and SetValue then
        // throws a NullReferenceException, which fails the test.
        typeof(AdsControllerInGame).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }

    /// <summary>Fetches the given key=value lines as the remote config; null puts back the defaults.</summary>
    static void Remote(string values)
    {
        string path = Path.Combine(Path.GetTempPath(), "after-win-tests.remote");
        string defaults = "";
        foreach (var kv in FirebaseRemoteConfig.defaults)
        {
            defaults += kv.Key + "=" + kv.Value + "\n";
        }
        // Defaults come first and the extra lines after them. FIREBASE_REMOTE_CONFIG points at the
        // file only while EngineHost.Boot runs the fetch; clearing it afterwards keeps later
        // fetches from reading this file.
        File.WriteAllText(path, defaults + values);
        Environment.SetEnvironmentVariable("FIREBASE_REMOTE_CONFIG", path);
        EngineHost.Boot(() => FirebaseRemoteConfig.instance.FetchDataAsync());
        Environment.SetEnvironmentVariable("FIREBASE_REMOTE_CONFIG", null);
    }

    static void Win()
    {
        // Reports a contact between the level's character and its target, then runs 4 s of game
        // time so the win's delayed dialogs and ads can appear.
        EngineHost.Contact(GameController.instance.currentLevel.character.gameObject, GameController.instance.currentLevel.target.gameObject);
        EngineHost.Run(4f);
    }

    static void Restart()
    {
        // The 1 s of game time it runs adds to the play times that the ad policy tests measure.
        GameHarness.Click("Canvas/TopMenu/Restart");
        EngineHost.Run(1f);
    }

    static bool Active(string path)
    {
        return GameHarness.Find(path).activeInHierarchy;
    }

    static int Shown(string output, string adId)
    {
        // Counts log lines of the form "interstitial <id> opened", so a test can tell the main,
        // backup and static ad units apart.
        return Regex.Matches(output, "interstitial " + adId + " opened").Count;
    }

    static bool BannerVisible()
    {
        // Reads the ad manager's private bannerView field and casts it to BannerView to get
        // Visible.
        object banner = typeof(AdsManager).GetField("bannerView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AdsManager.instance);
        return ((BannerView)banner).Visible;
    }

    [Fact]
    public void RatingAtThe15thLevelEndsWithFiveStars()
    {
        // With 14 other levels finished, a win on 1_15 makes it the 15th finished level, and the
        // rating panel must open.
        Fresh(14);
        GameHarness.PlayLevel("1_15");
        Win();
        Assert.True(Active("Canvas/RatingPanel"));
        string output = GameHarness.Output(() => GameHarness.Click("Canvas/RatingPanel/Star5"));
        // Five stars open the store page, close the panel and clear the need to rate.
        Assert.Contains("OpenURL: " + GameConfig.GAME_APPSTORE_URL, output);
        Assert.False(Active("Canvas/RatingPanel"));
        Assert.False(GameDataManager.instance.needRate());
    }

    [Fact]
    public void ThreeStarsAskAgainOnALaterDayAfterFiveThreeStarWinsWithNoAdUnderThePrompt()
    {
        // 19 levels plus 1_15 make 20 finished; an earlier rating, an old last rating date and
        // four three-star wins make this win the fifth since that rating.
        Fresh(19);
        GameDataManager.instance.finishLevel(1, 15, 0.1f);
        GameDataManager.instance.setHasShowRate(true);
        GameDataManager.instance.setLastRateDate("20000101");
        GameDataManager.instance.set3StarCountSinceLastRate(4);
        // A counter of 3 makes the win the fourth ad-counting event, which in the default-policy
        // test brings an interstitial; here no ad may show under the prompt.
        SetAdsState("adsCounter", 3);
        GameHarness.PlayLevel("1_15");
        string output = GameHarness.Output(Win);
        Assert.True(Active("Canvas/RatingPanel"));
        Assert.Equal(0, Shown(output, AdsHelper.ADMOB_INTERSTITIAL_ID));

        // Three stars keep the player due for rating and reset the three-star count, and the next
        // restart shows one interstitial.
        GameHarness.Click("Canvas/RatingPanel/Star3");
        Assert.True(GameDataManager.instance.needRate());
        Assert.Equal(0, GameDataManager.instance.get3StarCountSinceLastRate());
        Assert.Equal(1, Shown(GameHarness.Output(Restart), AdsHelper.ADMOB_INTERSTITIAL_ID));
    }

    [Fact]
    public void AThreeStarBonusReplayCountsTowardTheRating()
    {
        Fresh(16);
        // Finishing chapter 1 level 31 first makes this a replay of 99_1, which the bonus level
        // test in DailyTests shows is recorded under that number.
        GameDataManager.instance.finishLevel(1, 31, 0f);
        GameHarness.PlayLevel("99_1");
        EngineHost.PressKey(KeyCode.W);
        EngineHost.Step();
        // One step after the W press, the three-star count since the last rating has gone from 0
        // to 1.
        Assert.Equal(1, GameDataManager.instance.get3StarCountSinceLastRate());
    }

    [Fact]
    public void PromptsQueueAfterTheWheelAndTheChapterFourOfferComesOnce()
    {
        // Passing true leaves the 1_15 wheel unspun, and the rating and other-chapter settings put
        // both prompts in line, so the wheel must come first and the others wait.
        Fresh(49, true);
        GameDataManager.instance.setHasShowRate(true);
        GameDataManager.instance.setLastRateDate("20000101");
        GameDataManager.instance.set3StarCountSinceLastRate(5);
        GameDataManager.instance.setHasShowGoOtherChapterDialog(true);
        GameDataManager.instance.setGoOtherChapterDialogCounter(9);
        GameHarness.PlayLevel("1_15");
        Win();
        Assert.True(Active(Wheel + "CloseBtn"));
        Assert.False(Active("Canvas/RatingPanel"));

        // Each close is followed by 0.5 s of game time for the next prompt to open: the rating
        // panel, then the other-chapter dialog, then the last panel.
        GameHarness.Click(Wheel + "CloseBtn");
        EngineHost.Run(0.5f);
        Assert.True(Active("Canvas/RatingPanel"));
        Assert.False(Active("Canvas/GoToOtherChapterDialog"));
        GameHarness.Click("Canvas/RatingPanel/Close");
        EngineHost.Run(0.5f);
        Assert.True(Active("Canvas/GoToOtherChapterDialog"));
        Assert.False(Active("Canvas/GoPandadomPanel"));
        GameHarness.Click("Canvas/GoToOtherChapterDialog/Close");
        EngineHost.Run(0.5f);
        Assert.True(Active("Canvas/GoPandadomPanel"));
        GameHarness.Click("Canvas/GoPandadomPanel/Close");
        EngineHost.Run(0.5f);
        Assert.False(Active("Canvas/InputBlocker"));

        // A second win after a restart must not bring the last panel back or leave the input
        // blocker on.
        Restart();
        Win();
        Assert.False(Active("Canvas/GoPandadomPanel"));
        Assert.False(Active("Canvas/InputBlocker"));
    }

    [Fact]
    public void OtherChapterFromThe18thLevelOpensTheChapterPageWithChapterTwoHighlighted()
    {
        // 17 levels plus the win on 1_15 make 18, and setNeedRate(false) keeps the rating panel
        // out of the way of the other-chapter dialog.
        Fresh(17);
        GameDataManager.instance.setNeedRate(false);
        GameHarness.PlayLevel("1_15");
        Win();
        Assert.True(Active("Canvas/GoToOtherChapterDialog"));

        GameHarness.Click("Canvas/GoToOtherChapterDialog/Go");
        EngineHost.Run(0.5f);
        // Go leaves the level for the Start scene, on its chapter page with chapter 2 highlighted.
        Assert.Equal("Start", EngineHost.CurrentScene);
        Assert.True(Active("Canvas/ChapterPage"));
        Assert.True(Active("Canvas/ChapterPage/Chapter2/Highlight"));
    }

    [Fact]
    public void DefaultPolicyAfterAFailedFetchShowsTheFourthAndTheBannerOnlyOutsideLevels()
    {
        Fresh(15);
        GameDataManager.instance.setNeedRate(false);
        // A second fetch, this time with FIREBASE_REMOTE_CONFIG unset because Remote cleared it;
        // the asserts below check the default policy after it.
        EngineHost.Boot(() => FirebaseRemoteConfig.instance.FetchDataAsync());
        GameHarness.PlayLevel("1_15");
        Assert.False(BannerVisible());
        string output = GameHarness.Output(() =>
        {
            Restart();
            Restart();
            Restart();
        });
        // Three restarts bring no interstitial and the win after them brings one, so the fourth
        // ad-counting event is the one that shows.
        Assert.Equal(0, Shown(output, AdsHelper.ADMOB_INTERSTITIAL_ID));
        Assert.Equal(1, Shown(GameHarness.Output(Win), AdsHelper.ADMOB_INTERSTITIAL_ID));

        // The banner stays hidden inside a level and shows once Home leaves it.
        GameHarness.Click("Canvas/TopMenu/Home");
        Assert.True(BannerVisible());
    }

    [Fact]
    public void TheBackupInterstitialShowsWhenTheMainOneIsNotLoaded()
    {
        Fresh(15);
        EngineHost.Run(7f);
        // After the main ad is shown, nofill keeps it from loading again; 0.1 s later the manager
        // still reports an interstitial ready, and the next call shows the backup unit.
        AdsHost.Mode = "nofill";
        Assert.Equal(1, Shown(GameHarness.Output(() => AdsManager.instance.interstitialAds(AdsHelper.ADMOB_INTERSTITIAL_ID, null)), AdsHelper.ADMOB_INTERSTITIAL_ID));
        EngineHost.Run(0.1f);
        Assert.True(AdsManager.instance.isInterstitialValid(AdsHelper.ADMOB_INTERSTITIAL_ID));
        string output = GameHarness.Output(() => AdsManager.instance.interstitialAds(AdsHelper.ADMOB_INTERSTITIAL_ID, null));
        Assert.Equal(1, Shown(output, AdsHelper.ADMOB_BACK_UP_INTERSTITIAL_ID));
        AdsHost.Mode = "fill";
    }

    [Fact]
    public void PolicyTwoCountsWinsAndTimesFailsAndRestarts()
    {
        Fresh(15);
        GameDataManager.instance.setNeedRate(false);
        // ads_policy 1 with the ads_policy_2 keys is what the test name calls policy two. The
        // first restart comes at once and the second after about 21 s of game time, both under 30
        // s, and neither shows an ad; the third, after about 37 s, shows one.
        Remote("ads_policy=1\nads_policy_2_win_counter=2\nads_policy_2_last_time=30\n");
        try
        {
            GameHarness.PlayLevel("1_15");
            Assert.Equal(0, Shown(GameHarness.Output(Restart), AdsHelper.ADMOB_INTERSTITIAL_ID));
            EngineHost.Run(20f);
            Assert.Equal(0, Shown(GameHarness.Output(Restart), AdsHelper.ADMOB_INTERSTITIAL_ID));
            EngineHost.Run(15f);
            Assert.Equal(1, Shown(GameHarness.Output(Restart), AdsHelper.ADMOB_INTERSTITIAL_ID));

            // Wins are counted instead: with a win counter of 2, the first win shows nothing and
            // the second, after a restart, shows one.
            Assert.Equal(0, Shown(GameHarness.Output(Win), AdsHelper.ADMOB_INTERSTITIAL_ID));
            Restart();
            Assert.Equal(1, Shown(GameHarness.Output(Win), AdsHelper.ADMOB_INTERSTITIAL_ID));
        }
        finally
        {
            // Puts the defaults back even when an assert fails, since later tests share the remote
            // config.
            Remote(null);
        }
    }

    [Fact]
    public void PolicyThreeTimesPlaySinceTheLastAdElseTheStaticOne()
    {
        Fresh(15);
        GameDataManager.instance.setNeedRate(false);
        // Policy 2 with a 60 s time and the static unit on: the first win shows the main
        // interstitial, a second win soon after gets the static unit, and after 60 s more the main
        // one is back.
        Remote("ads_policy=2\nads_policy_3_last_time=60\nstatic_iad_in_game=1\n");
        try
        {
            GameHarness.PlayLevel("1_15");
            Assert.Equal(1, Shown(GameHarness.Output(Win), AdsHelper.ADMOB_INTERSTITIAL_ID));
            Restart();
            string output = GameHarness.Output(Win);
            Assert.Equal(0, Shown(output, AdsHelper.ADMOB_INTERSTITIAL_ID));
            Assert.Equal(1, Shown(output, AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID));
            Restart();
            EngineHost.Run(60f);
            Assert.Equal(1, Shown(GameHarness.Output(Win), AdsHelper.ADMOB_INTERSTITIAL_ID));
        }
        finally
        {
            Remote(null);
        }
    }

    [Fact]
    public void NativeAdInTheWinDialogIsFacebooksElseAdmobs()
    {
        Fresh(15);
        GameDataManager.instance.setNeedRate(false);
        Remote("native_ads_status=1\n");
        try
        {
            GameHarness.PlayLevel("1_15");
            Win();
            // The Facebook native panel takes the place of the win dialog's stars, and the AdMob
            // panel stays hidden.
            Assert.True(Active("FBNativePanel/Panel"));
            Assert.False(Active("Canvas/WinDialog/Stars"));
            Assert.False(Active("Canvas/AdmobNativePanel"));

            // Only the restart runs with nofill, so loads started then fail; with fill back on,
            // the win falls back to the AdMob native panel, which shows the host's headline.
            AdsHost.Mode = "nofill";
            Restart();
            AdsHost.Mode = "fill";
            Win();
            Assert.False(Active("FBNativePanel/Panel"));
            Assert.True(Active("Canvas/AdmobNativePanel"));
            Assert.Equal("Ad headline", GameHarness.Text("Canvas/AdmobNativePanel/Headline"));
        }
        finally
        {
            Remote(null);
        }
    }

    [Fact]
    public void BackInTheAppShowsAStaticAdUnlessOneClosedWithinThreeSeconds()
    {
        Fresh(15);
        GameHarness.Load("Start");
        // A last ad finish time of 0 means no ad closed recently, so the first return to the app
        // shows the static interstitial.
        AdsManager.instance.adsFinishTime = 0;
        // One trip away from the app: pause, resume, then 0.5 s of game time for the ad on return.
        Func<string> away = () => GameHarness.Output(() =>
        {
            EngineHost.Pause(true);
            EngineHost.Pause(false);
            EngineHost.Run(0.5f);
        });
        Assert.Equal(1, Shown(away(), AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID));
        // A trip right after the first ad shows none, since that ad closed less than 3 s earlier;
        // after 3 s more, the next trip shows one again.
        Assert.Equal(0, Shown(away(), AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID));
        EngineHost.Run(3f);
        Assert.Equal(1, Shown(away(), AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID));
    }

    [Fact]
    public void NoAdsBoughtFromTheWinDialogTurnsAdsOffForGood()
    {
        Fresh(15);
        GameDataManager.instance.setNeedRate(false);
        GameHarness.PlayLevel("1_15");
        Win();
        GameHarness.Click("Canvas/WinDialog/RemoveAds");
        // With TestStorePays off, the purchase does not go through, so the panel stays open and
        // ads stay on.
        GameHarness.Click("Canvas/PurchasePanel(Clone)/PurchaseBtn");
        EngineHost.Run(0.1f);
        Assert.True(Active("Canvas/PurchasePanel(Clone)"));
        Assert.True(GameDataManager.instance.adsValid());

        StoreTestSwitch.TestStorePays = true;
        try
        {
            // With the store paying, the panel is destroyed rather than hidden, so EngineHost.Find
            // returns null.
            GameHarness.Click("Canvas/PurchasePanel(Clone)/PurchaseBtn");
            EngineHost.Run(0.1f);
        }
        finally
        {
            StoreTestSwitch.TestStorePays = false;
        }
        Assert.Null(EngineHost.Find("Canvas/PurchasePanel(Clone)"));
        // The toast text ends in a full-width exclamation mark, and it must match exactly.
        Assert.Equal("Successfully Purchased！", GameHarness.Text("Canvas/Toast(Clone)/Text"));
        Assert.False(GameDataManager.instance.adsValid());
        Assert.True(AdsManager.instance.userTurnOffAds);
        GameHarness.Click("Canvas/TopMenu/Home");
        Assert.False(BannerVisible());
        // userTurnOffAds is shared state, so it is put back for later tests.
        AdsManager.instance.userTurnOffAds = false;
    }

    [Fact]
    public void RemoteLevelOrderTwoOrdersTheLevelsByTheSecondColumn()
    {
        Fresh(0);
        Remote("level_order=2\n");
        try
        {
            // chapterAndLevels is static, so it is cleared and rebuilt from the fetched level
            // order; the finally block rebuilds it again from the defaults.
            GameDataManager.chapterAndLevels.Clear();
            GameDataManager.InitOrderTable(FirebaseRemoteConfig.instance.getLevelOrder());
            // These prefs open Start on its level page, where the Level1 button is clicked.
            CustomPlayerPrefs.SetInt("LoadStartSceneMode", 2);
            CustomPlayerPrefs.SetInt("CurrentChapterIndex", 1);
            GameHarness.Load("Start");
            GameHarness.Click("Canvas/LevelPage/Level1");
            // Under order 2 the first level button leads to 1_2.
            Assert.Equal("1_2", GameDataManager.instance.getLevelForGameScene());
        }
        finally
        {
            Remote(null);
            GameDataManager.chapterAndLevels.Clear();
            GameDataManager.InitOrderTable(FirebaseRemoteConfig.instance.getLevelOrder());
        }
    }

    [Fact]
    public void PushTokenAndMessageAreLogged()
    {
        GameHarness.Boot();
        string output = GameHarness.Output(() =>
        {
            // The host delivers a registration token and a message with a title and body; each
            // must be logged.
            FirebaseMessaging.DeliverToken("token-6");
            FirebaseMessaging.DeliverMessage("Hello", "Come back");
        });
        Assert.Contains("Registration Token: token-6", output);
        Assert.Contains("Message Title: Hello", output);
        Assert.Contains("Message Body: Come back", output);

        // A message with no title or body still logs its ID, which the host starts with host-, and
        // logs no title line.
        string dataOnly = GameHarness.Output(() => FirebaseMessaging.DeliverMessage(null, null));
        Assert.Contains("Message ID: host-", dataOnly);
        Assert.DoesNotContain("Message Title", dataOnly);
    }
}
