/*
 * Chooses one skin index per scene and applies that index's colors and sprites to the scene's UI,
 * background and camera. Awake takes the index from the daily-challenge group mapping or, for
 * other levels, from the level's main order. It then copies that index's entries from the two
 * static config tables into the static obstacleSkin and UISkin dictionaries. getObstacleColor
 * reads obstacleSkin at play time, so Awake must run first; in edit mode it reads group 1 of the
 * config instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameSkinManager : MonoBehaviour
{
    #region for getting all obstacle colors from all levels (by configuring in this script)

    //Dictionary<levelGroupNo, Dictionary<obstacleType, correspondingColor>>
    public static Dictionary<int, Dictionary<ObstacleType, Color>> ObstacleSkinConfig = new Dictionary<int, Dictionary<ObstacleType, Color>>
    {
        //---Level: Level_1_1 ~ Level_1_10
        {1, new Dictionary<ObstacleType, Color>
            {
                {ObstacleType.Green, new Color(0f, 182/255f, 116/255f, 1)},
                {ObstacleType.Yellow, new Color(113/255f, 1, 223/255f, 1)},
                {ObstacleType.ConveyorBelt, new Color(0f, 182/255f, 116/255f, 1)}
            }
        },

        //---Level: Level_2_1 ~ Level_2_10
        {2, new Dictionary<ObstacleType, Color>
            {
                {ObstacleType.Green, new Color(21/255f, 153/255f, 230/255f, 1)},
                {ObstacleType.Yellow, new Color(90/255f, 241/255f, 1, 1)},
                {ObstacleType.ConveyorBelt, new Color(21/255f, 153/255f, 230/255f, 1)}
            }
        },

        //---Level: Level_3_1 ~ Level_3_10
        {3, new Dictionary<ObstacleType, Color>
            {
                {ObstacleType.Green, new Color(1, 148/255f, 68/255f, 1)},
                {ObstacleType.Yellow, new Color(1, 213/255f, 68/255f, 1)},
                {ObstacleType.ConveyorBelt, new Color(1, 148/255f, 68/255f, 1)},
            }
        },

        //---Level: Level_4_1 ~ Level_4_10   
        {4, new Dictionary<ObstacleType, Color>
            {
                {ObstacleType.Green, new Color(238/ 255f, 86 / 255f, 86 / 255f, 1)},
                {ObstacleType.Yellow, new Color(1, 163 / 255f, 158 / 255f, 1)},                
                {ObstacleType.ConveyorBelt, new Color(238/ 255f, 86 / 255f, 86 / 255f, 1)}
            }
        },
    };


    #endregion

    #region for getting all ui colors from all skins (by configuring in this script)

    //Dictionary<skinID, Dictionary<UIBlockName, correspondingColor>>
    public static Dictionary<int, Dictionary<string, Color>> UISkinConfig = new Dictionary<int, Dictionary<string, Color>>
    {
        //---Skin: level index from 1 ~ 4
        {1, new Dictionary<string, Color>
            {
                {"topBarBg", new Color(2/255f, 183/255f, 117/255f, 1)},
                {"gameBg", new Color(216/255f, 241/255f, 216/255f, 1)},
                {"bgColor", new Color( 223/255f, 243/255f, 223/255f, 1)}
            }
        },
        {2, new Dictionary<string, Color>
            {
                {"topBarBg", new Color(41/255f, 164/255f, 235/255f, 1)},
                {"gameBg", new Color(193/255f, 229/255f, 240/255f, 1)},
                {"bgColor", new Color( 205/255f, 231/255f, 239/255f, 1)}
            }
        },
        {3, new Dictionary<string, Color>
            {
                {"topBarBg", new Color(240/255f, 135/255f, 58/255f, 1)},
                {"gameBg", new Color(244/255f, 234/255f, 211/255f, 1)},
                {"bgColor", new Color( 245/255f, 237/255f, 220/255f, 1)}
            }
        },
        {4, new Dictionary<string, Color>
            {
                {"topBarBg", new Color(223/255f, 65/255f, 65/255f, 1)},
                {"gameBg", new Color(250/255f, 225/255f, 229/255f, 1)},
                {"bgColor", new Color( 249/255f, 230/255f, 233/255f, 1)}
            }
        },


    };

    #endregion


    #region for in game use cases

    //Dictionary<ObstacleType, correspondingGameSkinColor>
    public static Dictionary<ObstacleType, Color> obstacleSkin;

    //Dictionary<uiBlockName, correspondingGameSkinColor>
    public static Dictionary<string, Color> UISkin;
    #endregion

    /// <summary>
    /// Assigned in Awake, so it holds whichever instance woke last and is null before any Awake
    /// runs.
    /// </summary>
    public static GameSkinManager instance;

    [HideInInspector]
    public Sprite character;

    [HideInInspector]
    public Sprite target;

    public Image topBarBg;

    public Image topBarBgForIphoneX;

    public SpriteRenderer gameBg;

    public Image winDialogBg;

    public Image winDialogTexture;

    public Image dailyChallengeWinDialogBg;

    public Image dailyChallengeWinDialogTexture;

    public Image failDialogBg;

    public Image failDialogTexture;

    public Image dailyChallengeFailDialogBg;

    public Image dailyChallengeFailDialogTexture;


    public Sprite resCharacterSprite1;

    public Sprite resCharacterSprite2;

    public Sprite resCharacterSprite3;

    public Sprite resTargetSprite1;

    public Sprite resTargetSprite2;

    public Sprite resTargetSprite3;

    public Sprite[] allBGTexture;

    void Awake()
    {
        instance = this;

        // Both branches below overwrite this -1, and -1 is not a key in either config table.
        int skinIndex = -1;

        if (LevelDes.instance.levelType == LevelDes.LevelType.DailyChallenge)
        {
            // For daily challenges, today's group is mapped to a skin index rather than used
            // directly.
            skinIndex = DailyChallengeLevelGroupToSkin
                .getSkinIndexViaLevelGroup(DailyChallengeDataManager.Instance.TodayGroup);
        }
        else
        {
            // Main order is used directly as the key, so it must be 1 to 4 for the lookups below
            // to succeed.
            skinIndex = LevelDes.instance.mainOrder;
        }

        // Dictionary indexing throws KeyNotFoundException for any skinIndex other than 1 to 4. For
        // example, skinIndex 2 gives Green (21, 153, 230)/255.
        obstacleSkin = ObstacleSkinConfig[skinIndex];

        UISkin = UISkinConfig[skinIndex];

        // allBGTexture is zero-based while skin indices start at 1. For example, skinIndex 2 uses
        // element 1, so the array needs at least skinIndex entries.
        gameBg.sprite = allBGTexture[skinIndex - 1];

        // Only skins 1 to 3 have sprite pairs. With skinIndex 4, character and target are not
        // assigned here and keep whatever they already held.
        switch (skinIndex)
        {
            case 1:
                character = resCharacterSprite1;
                target = resTargetSprite1;
                break;
            case 2:
                character = resCharacterSprite2;
                target = resTargetSprite2;
                break;
            case 3:
                character = resCharacterSprite3;
                target = resTargetSprite3;
                break;
        }

        //Set Current UI Block Color
        topBarBg.color = UISkin["topBarBg"];
        // Both top bars get the same color, so whichever bar the layout shows matches the skin.
        topBarBgForIphoneX.color = UISkin["topBarBg"];

        gameBg.color = UISkin["gameBg"];
        // Camera.main needs a camera tagged MainCamera, or this line throws
        // NullReferenceException.
        Camera.main.backgroundColor = UISkin["bgColor"];

        // Dialogs follow one pattern: each texture takes the skin's gameBg color and each
        // background takes its bgColor.
        dailyChallengeWinDialogTexture.color = UISkin["gameBg"];
        dailyChallengeWinDialogBg.color = UISkin["bgColor"];

        failDialogTexture.color = UISkin["gameBg"];
        failDialogBg.color = UISkin["bgColor"];

        dailyChallengeFailDialogTexture.color = UISkin["gameBg"];
        dailyChallengeFailDialogBg.color = UISkin["bgColor"];
    }


    /// <summary>
    /// Returns the color for an obstacle type under the current skin. It works both in play mode
    /// and in the editor outside play mode.
    /// </summary>
    public static Color getObstacleColor(ObstacleType type)
    {
        // Outside play mode Awake has not run, so obstacleSkin may still be null. Reading group 1
        // directly gives editor previews a color.
        if (Application.isEditor && !Application.isPlaying)
        {
            return ObstacleSkinConfig[1][type];
        }

        // Throws KeyNotFoundException for any type other than Green, Yellow or ConveyorBelt, since
        // each group defines only those three.
        return obstacleSkin[type];
    }
}
