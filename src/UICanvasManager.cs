using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The Start scene's page router. On Start it opens the page that LoadStartSceneMode names:
/// 0 start page, 1 chapters, 2 the level list of CurrentChapterIndex, 3 trophy chest, 4 shop.
/// </summary>
public class UICanvasManager : StartScene.Singleton<UICanvasManager>
{
    public GameObject startPage;
    public GameObject chapterPage;
    public GameObject levelPage;
    public GameObject trophyPage;
    public GameObject shopPage;

    [Header("Chapter page, one entry per chapter")]
    public Text[] chapterStarTexts;
    public GameObject[] chapterLocks;
    public GameObject[] chapterHighlights;

    [Header("Level page: each button has Text children \"Text\" (number) and \"Stars\"")]
    public Button[] levelButtons;

    public Text coinText;
    public ShopPanelController shopPanel;

    private int levelPageChapter;

    void Start()
    {
        shopPanel.UpdateCoin = UpdateCoinText;
        // The shop tab picks the chapter the scene shows (StartSceneSkinManager follows it).
        shopPanel.ChangePanelClick = chapter => CustomPlayerPrefs.SetInt("CurrentChapterIndex", chapter);

        switch (CustomPlayerPrefs.GetInt("LoadStartSceneMode", 0))
        {
            case 1:
                ShowChapterPage();
                break;
            case 2:
                ShowLevelPage(CustomPlayerPrefs.GetInt("CurrentChapterIndex", 1));
                break;
            case 3:
                ShowTrophyPage();
                break;
            case 4:
                ShowShopPage();
                break;
            default:
                ShowStartPage();
                break;
        }
        // The mode says where the player comes back from; a later launch opens the start page.
        CustomPlayerPrefs.SetInt("LoadStartSceneMode", 0);
    }

    private void ShowPage(GameObject page)
    {
        startPage.SetActive(page == startPage);
        chapterPage.SetActive(page == chapterPage);
        levelPage.SetActive(page == levelPage);
        trophyPage.SetActive(page == trophyPage);
        shopPage.SetActive(page == shopPage);
        UpdateCoinText(SkinShopDataManager.Instance.GetTotalCoin());
    }

    private void UpdateCoinText(float coins)
    {
        coinText.text = coins.ToString();
    }

    public void ShowStartPage()
    {
        ShowPage(startPage);
    }

    public void ShowTrophyPage()
    {
        ShowPage(trophyPage);
    }

    public void ShowShopPage()
    {
        ShowPage(shopPage);
    }

    /// <summary>
    /// Each chapter's stars and lock; CurrentChapterIndex's chapter is highlighted once when
    /// IsChapterScaling is 1.
    /// </summary>
    public void ShowChapterPage()
    {
        ShowPage(chapterPage);
        bool scaling = CustomPlayerPrefs.GetInt("IsChapterScaling", 0) == 1;
        int current = CustomPlayerPrefs.GetInt("CurrentChapterIndex", 1);
        for (int i = 0; i < chapterStarTexts.Length; i++)
        {
            int chapter = i + 1;
            chapterStarTexts[i].text = GameDataManager.instance.getChapterStarCount(chapter) + "/" + GameDataManager.chapterAndLevels[chapter] * 3;
            chapterLocks[i].SetActive(!GameDataManager.instance.isChapterUnlock(chapter));
            chapterHighlights[i].SetActive(scaling && chapter == current);
        }
        CustomPlayerPrefs.SetInt("IsChapterScaling", 0);
    }

    /// <summary>
    /// The chapter's levels in the order table, each with its stars; spare buttons are hidden.
    /// </summary>
    public void ShowLevelPage(int chapter)
    {
        ShowPage(levelPage);
        levelPageChapter = chapter;
        CustomPlayerPrefs.SetInt("CurrentChapterIndex", chapter);
        int count = GameDataManager.instance.getChapterLevelsCount(chapter);
        for (int i = 0; i < levelButtons.Length; i++)
        {
            int order = i + 1;
            levelButtons[i].gameObject.SetActive(order <= count);
            if (order > count)
            {
                continue;
            }
            int stars = InkHelper.usedInkToStars(GameDataManager.instance.getLevelUsedInk(chapter, order));
            levelButtons[i].transform.Find("Text").GetComponent<Text>().text = order.ToString();
            levelButtons[i].transform.Find("Stars").GetComponent<Text>().text = stars < 0 ? "" : new string('★', stars) + new string('☆', 3 - stars);
        }
    }

    public void OnChapterClick(int chapter)
    {
        AudioManager.Instance.PlayAudioEffect("button");
        if (!GameDataManager.instance.isChapterUnlock(chapter))
        {
            return;
        }
        ShowLevelPage(chapter);
    }

    /// <summary>
    /// index is the level button's 0-based index, so the level's order is index + 1.
    /// </summary>
    public void OnLevelClick(int index)
    {
        AudioManager.Instance.PlayAudioEffect("button");
        GameDataManager.instance.setLevelType(GameDataManager.VALUE_LEVEL_TYPE_DEFAULT);
        GameDataManager.instance.setLevelForGameScene(GameDataManager.orderedLevelID[levelPageChapter - 1][index + 1]);
        SceneManager.LoadScene("game");
    }

    public void OnDailyChallengeClick()
    {
        AudioManager.Instance.PlayAudioEffect("button");
        DailyChallengeDataManager.Instance.AddTodayChallengeTime();
        GameDataManager.instance.setLevelType(GameDataManager.VALUE_LEVEL_TYPE_DAILY_CHALLENGE);
        SceneManager.LoadScene("game");
    }
}
