/*
 * Keeps the player's coin total, unlocked skins and the equipped skin for each chapter in
 * CustomPlayerPrefs, and sends analytics events when skins are unlocked. The static constructor
 * builds Instance on a GameObject kept across scene loads the first time the class is used, so
 * callers reach it without placing it in a scene.
 */
using System.Collections.Generic;
using StartScene;
using UnityEngine;

public class SkinShopDataManager : MonoBehaviour
{
    public static SkinShopDataManager Instance;
    private const string TOTAL_COIN = "TOTALCOIN";
    private const string SKIN_ID = "SKINID";
    private const string FIRST_CHAPTER_SKIN = "FIRSTCHAPTERSKIN";
    private const string SECOND_CHAPTER_SKIN = "SECONDCHAPTERSKIN";
    private const string THIRD_CHAPTER_SKIN = "THIRDCHAPTERSKIN";
    private const string FOURTH_CHAPTER_SKIN = "FOURTHCHAPTERSKIN";
    public static Dictionary<string, int> skinChapter;
    static SkinShopDataManager()
    {
        var obj = new GameObject();
        obj.name = "SkinShopDataManager";
        Instance = obj.AddComponent<SkinShopDataManager>();
        DontDestroyOnLoad(obj);
        var shopRead = new ReadShopTable("line_physics/CSV/shop");
        // Maps each skin ID to its chapter and picks the per-chapter analytics event.
        skinChapter = shopRead.SkinChapter;
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    public float GetTotalCoin()
    {
        return CustomPlayerPrefs.GetFloat(TOTAL_COIN);
    }

    public void AddCoin(int count)
    {
        var total = GetTotalCoin();
        total += count;
        CustomPlayerPrefs.SetFloat(TOTAL_COIN, total);
    }

    /// <summary>
    /// With 100 coins, a cost of 120 returns false and leaves 100, while a cost of 100 leaves 0 and
    /// returns true.
    /// </summary>
    public bool ConsumeCoin(float count)
    {
        var total = GetTotalCoin();
        if (count > total) return false;
        total -= count;
        CustomPlayerPrefs.SetFloat(TOTAL_COIN, total);
        return true;
    }

    public bool IsSkinUnlock(string ID)
    {
        // Each skin has its own key, SKINID followed by the ID, and a stored 1 means unlocked.
        return CustomPlayerPrefs.GetInt(SKIN_ID + ID) == 1 ? true : false;
    }

    public void UnlockSkin(string ID)
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("own_skin");
        CustomPlayerPrefs.SetInt(SKIN_ID + ID, 1);
        // Chapters 1-4 send a per-chapter event, and other values send only own_skin.
        switch (skinChapter[ID])
        {
            case 1:
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("own_skin_1");
                break;
            case 2:
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("own_skin_2");
                break;
            case 3:
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("own_skin_3");
                break;
            case 4:
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("own_skin_4");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Chapter numbers outside 1-4 are ignored.
    /// </summary>
    public void SetChapterSkinID(int chapter, string ID)
    {
        switch (chapter)
        {
            case 1:
                CustomPlayerPrefs.SetString(FIRST_CHAPTER_SKIN, ID);
                break;
            case 2:
                CustomPlayerPrefs.SetString(SECOND_CHAPTER_SKIN, ID);
                break;
            case 3:
                CustomPlayerPrefs.SetString(THIRD_CHAPTER_SKIN, ID);
                break;
            case 4:
                CustomPlayerPrefs.SetString(FOURTH_CHAPTER_SKIN, ID);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns string.Empty for chapters outside 1-4.
    /// </summary>
    public string GetChapterSkinID(int chapter)
    {
        var ID = string.Empty;
        switch (chapter)
        {
            case 1:
                ID = CustomPlayerPrefs.GetString(FIRST_CHAPTER_SKIN);
                break;
            case 2:
                ID = CustomPlayerPrefs.GetString(SECOND_CHAPTER_SKIN);
                break;
            case 3:
                ID = CustomPlayerPrefs.GetString(THIRD_CHAPTER_SKIN);
                break;
            case 4:
                ID = CustomPlayerPrefs.GetString(FOURTH_CHAPTER_SKIN);
                break;
            default:
                break;
        }

        return ID;
    }
}
