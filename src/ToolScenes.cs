using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The tool scenes, opened at launch by START_SCENE:
//   "ScreenShot": ScreenShotHelper, which starts the walk; each game scene of the walk holds one too.
//   "demo_menu": Canvas with Label, Group1..4 and Level1..55: a level button plays d_<group>_<level>
//     in the daily level test mode.
public static class ToolScenes
{
	public static void Register()
	{
		EngineHost.RegisterScene("ScreenShot", () =>
		{
			// The tool reads its own order table (OrderA) in place of the launch's.
			GameDataManager.chapterAndLevels.Clear();
			SceneKit.add<ScreenShotHelper>("ScreenShotHelper").UIs = new GameObject[0];
		});
		EngineHost.RegisterScene("demo_menu", DemoMenu);
	}

	/// <summary>
	/// The game scene; during the screenshot walk it also holds the helper, which hides the bars.
	/// </summary>
	public static void Game()
	{
		GameSceneBuilder.Build();
		if (ScreenShotHelper.isBegin)
		{
			ScreenShotHelper helper = SceneKit.add<ScreenShotHelper>("ScreenShotHelper");
			helper.UIs = new[] { GameObject.Find("Canvas/TopMenu"), GameObject.Find("Canvas/InkContent") };
		}
	}

	static void DemoMenu()
	{
		GameObject canvasGo = SceneKit.root("Canvas");
		Transform canvas = canvasGo.AddComponent<Canvas>().transform;
		Text label = SceneKit.text("Label", canvas, "Group 1");
		int group = 1;
		int most = 0;
		foreach (int g in DailyChallengeDataManager.LevelGroups.Keys)
		{
			SceneKit.button("Group" + g, canvas, () =>
			{
				group = g;
				label.text = "Group " + g;
			});
			most = Mathf.Max(most, DailyChallengeDataManager.LevelGroups[g]);
		}
		for (int i = 1; i <= most; i++)
		{
			int level = i;
			SceneKit.button("Level" + i, canvas, () =>
			{
				GameController.isDailyChallengeLevelTest = true;
				GameDataManager.instance.setLevelType(GameDataManager.VALUE_LEVEL_TYPE_DAILY_CHALLENGE);
				GameDataManager.instance.setLevelForGameScene(DailyChallengeDataManager.Instance.GetLevelFullName(group, level));
				SceneManager.LoadScene("game");
			});
		}
		canvasGo.SetActive(true);
	}
}
