/*
 * Walks a level-order CSV table and saves one screenshot per level. The first go() call clears
 * saved prefs, reads the table, selects the level in row rowCount and loads the game scene. The
 * static fields keep that progress across the reload, so a later go() takes the capture branch.
 * That branch waits, hides UI and tutorial hints, writes a PNG, then advances rowCount and reloads
 * until the table's last row has been shot.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class ScreenShotHelper : MonoBehaviour {

    /// <summary>
    /// Row of the next level to shoot; it starts at 3, so rows 0 to 2 are never captured. Column 0
    /// of each row serves as both the level name and the PNG file name.
    /// </summary>
    public static int rowCount = 3;
    public static bool isBegin = false;
    public static ReadTable rt;

    public GameObject[] UIs;


	// Use this for initialization
	void Start ()
    {
        go();
    }

    public void go() {
        // Time.timeScale is global, so game time runs ten times faster here and stays that way
        // through every scene reload.
        Time.timeScale = 10;
        if (isBegin == false)
        {
            CustomPlayerPrefs.DeleteAll();
            rt = new ReadTable("line_physics/CSV/datalevelorder");

            
            GameDataManager.instance.setLevelForGameScene(rt.DataArray[rowCount][0]);
            SceneManager.LoadScene("game");
            isBegin = true;

            GameDataManager.InitOrderTable(ReadLevelorderTable.Attribute.OrderA);
        }
        else
        {
            StartCoroutine(CoroutineHelper.StartCoroutineDelay(2, () => {
                string fileName = rt.DataArray[rowCount][0];
                string path = getPath();

                hideUIs();

                // Names containing "99_" or "100_" use the interestingLevel layout, whose text and
                // tutorial objects replace the dashed lines and pen hidden for ordinary levels.
                if(fileName.Contains("99_") || fileName.Contains("100_"))
                {
                    GameController.instance.interestingLevel.dynamicText.SetActive(false);
                    GameController.instance.interestingLevel.finalRemind.SetActive(false);
                    foreach(GameObject g in GameController.instance.interestingLevel.tutorials)
                    {
                        g.SetActive(false);
                    }
                }
                else
                {
                    foreach (SpriteRenderer sr in GameController.instance.currentLevel.tutorialSetting.allDashed)
                    {
                        sr.gameObject.SetActive(false);
                    }
                    GameController.instance.currentLevel.tutorialSetting.penPicture.SetActive(false);
                }

                ScreenCapture.CaptureScreenshot(path + "/" +fileName + ".png");
                // With a 10-row table, row 9 is shot and no further scene is loaded, so the run
                // ends there.
                if (rowCount + 1 < rt.DataArray.Length)
                {
                    GameDataManager.instance.setLevelForGameScene(rt.DataArray[++rowCount][0]);

                    SceneManager.LoadScene("game");
                }

            }));
        }
    }

    public string getPath() {
        
        // In the editor dataPath is the project's Assets folder, so shots land under
        // Resources/line_physics/LevelScreenShots.
        string path = Application.dataPath + "/Resources/line_physics/LevelScreenShots";
        return path;
    }

    public void hideUIs() {
        foreach (GameObject go in UIs) {
            go.SetActive(false);
        }
    }


}
