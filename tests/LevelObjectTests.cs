/*
 * Plays bundled levels through GameHarness and checks the level objects in them: the conveyor
 * belt's layout and pull on the ball, the portal's teleport, the dotted-path slider's motion,
 * obstacle skins and mass, and the edit-time layout of the same objects when Application reports
 * editor and not playing. Physics contacts and key presses are faked through EngineHost, and game
 * time moves only when a test steps or runs it. Tests that change global state (the editor flags,
 * stored prefs, the screenshot tool's statics, the easy-win switch) put it back in a finally block
 * so later tests do not inherit it.
 */
using System.IO;
using System.Linq;
using EasyMessageSystem;
using UnityEngine;
using Xunit;

public class LevelObjectTests
{
    /// <summary>
    /// Levels are spawned as prefab clones, so their root object carries Unity's "(Clone)" suffix.
    /// </summary>
    static Transform Level(string name)
    {
        return GameHarness.Find(name + "(Clone)").transform;
    }

    /// <summary>
    /// One frame after the press lets the game's Update see the key.
    /// </summary>
    static void Press(KeyCode key)
    {
        EngineHost.PressKey(key);
        EngineHost.Step();
    }

    [Fact]
    public void ConveyorBeltIsLaidOutAndSlowsABallAgainstIt()
    {
        GameHarness.PlayLevel("1_2");
        Transform belt = Level("1_2").Find("ConveyorBelt");
        // The same belt lengthened to 6 in the editor test puts the left circle at -2.5 instead.
        Assert.Equal(-1.5f, belt.Find("LeftCircle").localPosition.x, 3);
        Assert.Equal(3.2f, belt.Find("OutlineTop").GetComponent<BoxCollider2D>().size.x, 3);
        Assert.Equal(0.5f, belt.localScale.x);

        Rigidbody2D ball = GameController.instance.currentLevel.character.GetComponent<Rigidbody2D>();
        // The first line releases the ball, so it collides.
        EventManager.instance.notify("gamecontroller_player_first_line_finish", null);
        // Moving right, the ball keeps 2 over 0.1 seconds of contact; moving left it loses a tenth
        // in a single frame, -2 to -1.8, so which way it moves decides whether the belt slows it.
        ball.velocity = new Vector2(2, 0);
        EngineHost.Contact(ball.gameObject, belt.Find("OutlineTop").gameObject);
        EngineHost.Run(0.1f);
        Assert.Equal(2, ball.velocity.x);
        ball.velocity = new Vector2(-2, 0);
        EngineHost.Step();
        Assert.Equal(-1.8f, ball.velocity.x, 3);
        // Closes the contact opened above.
        EngineHost.EndContact(ball.gameObject, belt.Find("OutlineTop").gameObject);
    }

    [Fact]
    public void PortalThrowsTheBallOutOfTheOtherGateAtItsSpeed()
    {
        GameHarness.PlayLevel("1_3");
        Transform gates = Level("1_3").Find("GateWay");
        GameObject ball = GameController.instance.currentLevel.character.gameObject;
        GameObject front = gates.Find("Gate1/FrontEdge").gameObject;
        // Straight down at 3 units a second; after the gate the ball is expected at zero scale on
        // Gate2's spawn point, then back at full scale with the same speed 0.6 seconds later.
        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -3);
        EngineHost.Contact(ball, front);
        EngineHost.Step();
        EngineHost.EndContact(ball, front);
        Assert.Equal(Vector3.zero, ball.transform.localScale);
        Assert.Equal(gates.Find("Gate2/SpawnPoint").position, ball.transform.position);

        EngineHost.Run(0.6f);
        Assert.Equal(Vector3.one, ball.transform.localScale);
        Vector2 v = ball.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(3, v.magnitude, 3);
        // Gate 2 is turned 135 degrees: out up and to the left.
        Assert.Equal(-0.7071f, v.normalized.x, 3);
        Assert.Equal(0.7071f, v.normalized.y, 3);

        // A drawn line, known by its tag, touching the far gate is expected to be destroyed;
        // Unity's overloaded == makes a destroyed object equal null.
        GameObject line = new GameObject("Line") { tag = "Line" };
        line.AddComponent<EdgeCollider2D>();
        EngineHost.Contact(line, gates.Find("Gate2/FrontEdge").gameObject);
        EngineHost.Step();
        Assert.True(line == null);
    }

    [Fact]
    public void SliderRunsAlongItsDotsAndTurnsAtTheEnd()
    {
        GameHarness.PlayLevel("1_4");
        // The dots sit under a container found by name; each must share the slider's y, so this
        // level's path is a horizontal row of at least 14 dots.
        Transform dots = GameHarness.Find("PathPointContainer").transform;
        float y = Level("1_4").Find("GameSlider").position.y;
        Assert.True(dots.childCount >= 14);
        Assert.All(Enumerable.Range(0, dots.childCount), i => Assert.Equal(y, dots.GetChild(i).position.y, 3));

        // It starts left from x 0.47 at one unit a second, none of it lost where a step passes a
        // dot; the end dot is at x -1.13.
        Transform block = Level("1_4").Find("SliderObstacle");
        float start = block.position.x;
        EngineHost.Run(1f);
        Assert.InRange(block.position.x, start - 1.02f, start - 0.98f);
        EngineHost.Run(0.5f);
        float before = block.position.x;
        Assert.True(before < -0.9f);
        // 0.1 on to the end, then back.
        EngineHost.Run(0.5f);
        // From 0.47, two units of travel reach the end at -1.13 after 1.6 and come 0.4 back, to
        // about -0.73.
        Assert.InRange(block.position.x, -0.8f, -0.6f);
        Assert.Equal(y, block.position.y, 3);
    }

    [Fact]
    public void ObstaclesStartWithTheirChapterColoursSortingAndMass()
    {
        GameHarness.PlayLevel("1_7");
        GameObject yellow = Level("1_7").Find("YellowObstacle").gameObject;
        Assert.Equal("YellowObstacle", yellow.tag);
        // The colour is looked up in chapter 1's obstacle skin table by obstacle type.
        Assert.Equal(GameSkinManager.ObstacleSkinConfig[1][ObstacleType.Yellow], yellow.GetComponent<SpriteRenderer>().color);
        Assert.Equal("CommonObstacle", yellow.GetComponent<SpriteRenderer>().sortingLayerName);

        GameHarness.PlayLevel("1_6");
        Transform spring = Level("1_6").Find("SpringObstacle");
        Assert.Equal(10, spring.GetComponent<Rigidbody2D>().mass);
        Assert.Equal(17, spring.Find("Texture").GetComponent<SpriteRenderer>().sortingOrder);
    }

    /// <summary>
    /// Instantiates a level prefab while Application reports editor and not playing, so its
    /// components take their edit-time path, and runs one frame; each Edit needs a matching EndEdit
    /// to put the flags back.
    /// </summary>
    static GameObject Edit(string name)
    {
        Application.isEditor = true;
        Application.isPlaying = false;
        GameObject level = Object.Instantiate(Resources.Load<GameObject>("line_physics/levels/" + name));
        level.name = name;
        EngineHost.Step();
        return level;
    }

    /// <summary>
    /// DestroyImmediate is used because Unity's deferred Destroy is not meant for use outside play
    /// mode.
    /// </summary>
    static void EndEdit(GameObject level)
    {
        Object.DestroyImmediate(level);
        Application.isEditor = false;
        Application.isPlaying = true;
    }

    [Fact]
    public void EditorPlacesBallAndTargetAndFollowsTheSettings()
    {
        // Start is loaded first; the ball scale check below reads Adjustment.instance.
        GameHarness.Load("Start");
        GameObject level = Edit("1_2");
        try
        {
            Transform ball = level.transform.Find("CharacterPosition/Character");
            Assert.Equal(level.transform.Find("CharacterPosition").position, ball.position);
            Assert.Equal(Vector3.one * Adjustment.instance.characterScale, ball.localScale);
            Transform target = level.transform.Find("TargetPosition/Target");
            Assert.True(target.Find("Dog").gameObject.activeSelf);
            Assert.False(target.Find("Polarbear").gameObject.activeSelf);
            // Level 1_2's tutorial settings are expected to hold one entry, set to true.
            Assert.Equal(new[] { true }, level.GetComponent<Level>().tutorialSetting.isRevert);

            ConveyorBelt belt = level.GetComponentInChildren<ConveyorBelt>();
            // Changing a field and stepping one frame is enough for the edit-time layout to follow
            // it.
            belt.conveyorBeltLength = 6;
            EngineHost.Step();
            Assert.Equal(-2.5f, belt.leftCircle.transform.localPosition.x, 3);

            EndEdit(level);
            // Each level is ended before the next Edit, so one level lives at a time; the finally
            // block ends the last.
            level = Edit("1_3");
            GateWay gateWay = level.GetComponentInChildren<GateWay>();
            gateWay.gateColor = GateColor.Blue;
            gateWay.GateWay2Rotation = 90;
            EngineHost.Step();
            Assert.True(gateWay.transform.Find("Gate2/Blue").gameObject.activeSelf);
            Assert.False(gateWay.transform.Find("Gate2/Purple").gameObject.activeSelf);
            Assert.Equal(90, gateWay.transform.Find("Gate2").eulerAngles.z, 3);

            EndEdit(level);
            level = Edit("1_5");
            LineSlider line = level.GetComponentInChildren<LineSlider>();
            EdgeCollider2D edges = line.GetComponent<EdgeCollider2D>();
            // The last point (-1, 0.4) lies 0.1 from the first; the slider is expected to call the
            // line closed and move that point onto the first.
            edges.points = new[] { new Vector2(-1, -0.5f), new Vector2(1, -0.5f), new Vector2(1, 0.5f), new Vector2(-1, 0.4f) };
            EngineHost.Step();
            Assert.True(line.isClosed);
            Assert.Equal(edges.points[0], edges.points[3]);
            // Joints on the two inner points and one where the loop closes.
            Assert.Equal(3, line.transform.childCount);
        }
        finally
        {
            EndEdit(level);
        }
    }

    [Fact]
    public void ScreenShotToolWritesOnePngALevelAndStops()
    {
        GameHarness.Boot();
        // Screenshots go under the project's Resources; the start time is set a second back so
        // files written in the same second as it still count as new.
        string dir = Application.dataPath + "/Resources/line_physics/LevelScreenShots";
        System.DateTime start = System.DateTime.UtcNow.AddSeconds(-1);
        // Remembered so the finally deletes the folder only when this test created it.
        bool existed = Directory.Exists(dir);
        try
        {
            GameHarness.Load("ScreenShot");
            string[][] rows = ScreenShotHelper.rt.DataArray;
            // Three seconds of game time per table row; the first three rows are not expected to
            // produce a file, and the finally resets rowCount to 3 as well.
            EngineHost.Run(3f * rows.Length);
            Assert.All(rows.Skip(3), row => Assert.True(File.GetLastWriteTimeUtc(dir + "/" + row[0] + ".png") > start, row[0]));
            // After the run, rowCount stops on the last row's index and the game scene holds that
            // row's level, with the top menu and tutorial pen hidden.
            Assert.Equal(rows.Length - 1, ScreenShotHelper.rowCount);
            Assert.Equal(rows[rows.Length - 1][0], GameDataManager.instance.getLevelForGameScene());
            Assert.False(GameHarness.Find("Canvas/TopMenu").activeSelf);
            Assert.False(GameController.instance.currentLevel.tutorialSetting.penPicture.activeSelf);
        }
        finally
        {
            // Undoes what the run changed: the tool's statics, the time scale and the order table,
            // which is cleared before refilling as Boot also does, then reloads Start to leave the
            // screenshot scene.
            ScreenShotHelper.isBegin = false;
            ScreenShotHelper.rowCount = 3;
            Time.timeScale = 1;
            GameDataManager.chapterAndLevels.Clear();
            GameDataManager.InitOrderTable(FirebaseRemoteConfig.instance.getLevelOrder());
            GameHarness.Load("Start");
            if (!existed)
            {
                Directory.Delete(dir, true);
            }
        }
    }

    [Fact]
    public void DemoMenuStartsADailyLevelInTestModeAndHomeComesBack()
    {
        GameHarness.Boot();
        // Prefs are wiped so the coin total starts at 0 for the check after the win.
        CustomPlayerPrefs.DeleteAll();
        DailyTests.DayCheck();
        try
        {
            GameHarness.Load("demo_menu");
            // Group2 then Level7 is expected to start daily level d_2_7.
            GameHarness.Click("Canvas/Group2");
            GameHarness.Click("Canvas/Level7");
            EngineHost.Run(0.2f);
            Assert.Equal("d_2_7(Clone)", GameController.instance.currentLevel.name);

            // W is expected to win: here it opens the plain win dialog, not the daily one.
            Press(KeyCode.W);
            EngineHost.Run(0.2f);
            Assert.True(GameHarness.Find("Canvas/WinDialog").activeSelf);
            Assert.False(GameHarness.Find("Canvas/DailyChallengeWinDialog").activeSelf);
            // No chapter level: no coins, no wheel.
            Assert.Equal(0, SkinShopDataManager.Instance.GetTotalCoin());
            Assert.Null(EngineHost.Find("Canvas/TurnTablePanel(Clone)"));

            GameHarness.Click("Canvas/TopMenu/Home");
            EngineHost.Run(0.1f);
            Assert.Equal("demo_menu", EngineHost.CurrentScene);

            // The Start scene ends the test mode: a chapter level's win is saved again.
            GameHarness.Load("Start");
            // After Start, W on 1_1 should store a used-ink value for chapter 1 level 1, which the
            // check finds non-negative.
            GameHarness.PlayLevel("1_1");
            Press(KeyCode.W);
            Assert.True(GameDataManager.instance.getLevelUsedInk(1, 1) >= 0);
        }
        finally
        {
            // The test-mode flag is static, so it is reset here even if the test fails before the
            // Start load.
            GameController.isDailyChallengeLevelTest = false;
            CustomPlayerPrefs.DeleteAll();
        }
    }

    [Fact]
    public void DebugKeysFakeAWinOrAFall()
    {
        GameHarness.Boot();
        CustomPlayerPrefs.DeleteAll();
        try
        {
            GameHarness.PlayLevel("1_1");
            // Without EASY_WIN, Escape finishes nothing; E finishes with half the ink limit used,
            // truncated by the cast, so a limit of 301 gives 150; F fails the level.
            Press(KeyCode.Escape);
            Assert.False(GameController.instance.isFinish);
            Press(KeyCode.E);
            Assert.True(GameController.instance.isFinish);
            InkController ink = GameController.instance.inkController;
            Assert.Equal((int)(ink.limitInk * 0.5), ink.usedInk);

            GameHarness.PlayLevel("1_1");
            Press(KeyCode.F);
            Assert.True(GameController.instance.isFail);

            // With the static EASY_WIN switch on, both Escape and easyWin finish the level; the
            // finally turns it off again.
            GlobalConfig.EASY_WIN = true;
            GameHarness.PlayLevel("1_1");
            Press(KeyCode.Escape);
            Assert.True(GameController.instance.isFinish);
            GameHarness.PlayLevel("1_1");
            GameUIController.instance.easyWin();
            Assert.True(GameController.instance.isFinish);
        }
        finally
        {
            GlobalConfig.EASY_WIN = false;
            CustomPlayerPrefs.DeleteAll();
        }
    }
}
