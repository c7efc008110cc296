using UnityEngine;

/// <summary>
/// Boots the game once per test run, as the example does, and drives it like a player.
/// </summary>
public static class GameHarness
{
    static bool booted;

    public static void Boot()
    {
        if (!booted)
        {
            booted = true;
            // Table tests may have filled the order table before the launch does.
            GameDataManager.chapterAndLevels.Clear();
            EngineHost.Boot(GameStart.Launch);
            EngineHost.Run(0.1f);
        }
        EngineHost.Step();
    }

    /// <summary>Loads a scene and runs a few frames so that Start has run.</summary>
    public static void Load(string scene)
    {
        Boot();
        EngineHost.Boot(() => UnityEngine.SceneManagement.SceneManager.LoadScene(scene));
        EngineHost.Run(0.1f);
    }

    /// <summary>A level as its button starts it: no hint or retries carried over from an earlier test.</summary>
    public static void PlayLevel(string level)
    {
        Boot();
        LevelDes.instance.needShowHint = false;
        GameController.preMainLevel = -1;
        GameDataManager.instance.setLevelType(0);
        GameDataManager.instance.setLevelForGameScene(level);
        Load("game");
    }

    /// <summary>Presses at the first world point, moves through the others a frame each, releases.</summary>
    public static void Drag(params float[] xy)
    {
        for (int i = 0; i < xy.Length; i += 2)
        {
            EngineHost.SetMouse(EngineHost.WorldToScreen(new Vector3(xy[i], xy[i + 1])), true);
            EngineHost.Step();
        }
        EngineHost.SetMouse(EngineHost.WorldToScreen(new Vector3(xy[xy.Length - 2], xy[xy.Length - 1])), false);
        EngineHost.Step();
    }

    /// <summary>Ads fill again and a rewarded video is loaded, whatever an earlier test left.</summary>
    public static void VideoReady()
    {
        GoogleMobileAds.Api.AdsHost.Mode = "fill";
        if (!AdsManager.instance.isRewardedVideoValid(AdsHelper.ADMOB_REWARDVIDEO_ID))
        {
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance.LoadAd(new GoogleMobileAds.Api.AdRequest.Builder().Build(), AdsHelper.ADMOB_REWARDVIDEO_ID);
            EngineHost.Run(0.05f);
        }
    }

    /// <summary>What the game and the stand-ins print while the action runs.</summary>
    public static string Output(System.Action action)
    {
        System.IO.TextWriter old = System.Console.Out;
        System.IO.StringWriter w = new System.IO.StringWriter();
        System.Console.SetOut(w);
        try
        {
            action();
        }
        finally
        {
            System.Console.SetOut(old);
        }
        return w.ToString();
    }

    public static GameObject Find(string path)
    {
        GameObject go = EngineHost.Find(path);
        Xunit.Assert.True(go != null, "no object " + path);
        return go;
    }

    public static void Click(string path)
    {
        EngineHost.Click(Find(path));
        EngineHost.Step();
    }

    public static string Text(string path)
    {
        return Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }
}
