/*
 * Keeps currentChapterIndex in step with the CurrentChapterIndex preference, which defaults to 1.
 * Start reads it and caches the Camera on this object; Update then polls the preference every
 * frame and copies any change.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using EasyMessageSystem;
public class StartSceneSkinManager : StartScene.Singleton<StartSceneSkinManager> {


    Camera cameraComponent;
    
    int currentChapterIndex;
    public Image backgroundImg;
    public Image topBar;
    public Image chapterBar;
    public Image levelBar;
    public Image starBar;


    // Use this for initialization
    void Start () {
        currentChapterIndex = CustomPlayerPrefs.GetInt("CurrentChapterIndex", 1);
        //返回相机
        cameraComponent = GetComponent<Camera>();

    }

    private void Update()
    {
        if (currentChapterIndex != CustomPlayerPrefs.GetInt("CurrentChapterIndex", 1))
        {
            currentChapterIndex = CustomPlayerPrefs.GetInt("CurrentChapterIndex", 1);
        }
    }
}
