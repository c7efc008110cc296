/*
 * Sets up a level scene. LevelDes is one static record of the current level's type, indices,
 * resource name and flags. In play mode, Level spawns the ball and target at marker transforms,
 * removes the markers, creates the tutorial pen and then applies mass and scales from Adjustment;
 * it disables itself for bonus levels. LevelInEditor does the spawning and scaling only in edit
 * mode, rebuilding the objects under the markers and picking the target figure from the object's
 * name.
 */
using System;
using UnityEngine;

public class LevelDes
{
    /// <summary>
    /// This single instance is created when the class loads and is read and written through this
    /// field.
    /// </summary>
    public static LevelDes instance = new LevelDes();

    public enum LevelType
    {
        Default,                  //普通模式选择关卡里面的关卡
        DailyChallenge,           //DailyChallenge选择关卡里面的关卡
        InterestringLevel         //问号进来的趣味关卡
    }
    //关卡类型
    public LevelType levelType = LevelType.Default;
    
    public int mainLevelIndex;
    public int levelIndex;

    public int mainOrder;
    public int order;

    public string levelResName;

    public bool needOutline = true;

    public bool thisTimePassLevel;

    //切换到当前关卡是否显示 怀师描述
    public bool needShowHint;

    public int retryCount;
}

public class Level : MonoBehaviour
{
    [Header("关卡的调整类型")]
    public AdjustmentType adjustmentType;

    [Space(20)]
    [Header("非操作区域")]
    public Transform characterPosition;
    public Transform targetPosition;
    public GameObject characterPrefab;
    public GameObject targetPrefab;
    public TutorialSetting tutorialSetting;
    public GameObject tutorialPen;

    [HideInInspector]
    public Character character;
    [HideInInspector]
    public Target target;

    private void Awake()
    {
        if (LevelDes.instance.levelType == LevelDes.LevelType.InterestringLevel)
        {
            // Disabling the component in Awake also makes Unity skip Start, so neither the
            // spawning below nor the mass and scale setup runs for bonus levels.
            enabled = false;
            return;
        }

        //在标记位置生成小球和目标
        GameObject spawned = Instantiate(characterPrefab, transform);
        // The spawned objects are children of the level and take the markers' world positions.
        spawned.transform.position = characterPosition.position;
        character = spawned.GetComponent<Character>();
        character.name = "Character";

        spawned = Instantiate(targetPrefab, transform);
        spawned.transform.position = targetPosition.position;
        target = spawned.GetComponent<Target>();
        target.name = "Target";

        // The markers are removed once used, so characterPosition and targetPosition refer to
        // destroyed objects after Awake.
        DestroyImmediate(characterPosition.gameObject);
        DestroyImmediate(targetPosition.gameObject);

        // The pen is created with no parent and drawn on the top scene layer at order 1.
        tutorialSetting.penPicture = Instantiate(tutorialPen);
        SpriteRenderer penRenderer = tutorialSetting.penPicture.GetComponent<SpriteRenderer>();
        penRenderer.sortingLayerID = SortingLayer.NameToID("TopGameSceneObj");
        penRenderer.sortingOrder = 1;
    }

    private void Start()
    {
        // Scales are applied uniformly on all three axes, so a scale of 0.8 gives (0.8, 0.8, 0.8);
        // updateCATSize applies the same values in the editor.
        character.rigidbody2D.mass = Adjustment.instance.characterMass;
        float characterScale = Adjustment.instance.characterScale;
        float targetScale = Adjustment.instance.targetScale;
        character.transform.localScale = new Vector3(characterScale, characterScale, characterScale);
        target.transform.localScale = new Vector3(targetScale, targetScale, targetScale);
    }

    private void Update()
    {
    }
}

/// <summary>
/// 设置出每个部分的坐标
/// </summary>
[ExecuteInEditMode]
public class LevelInEditor : MonoBehaviour
{
    public Level level;

    private void Awake()
    {
        // In play mode this component disables itself and leaves all setup to Level, which also
        // means its Start does not run.
        level = GetComponent<Level>();

        if (cancelEnableIfNeed())
        {
            return;
        }

        //如果又有实例化出位置,那么就删掉数据,重新生成
        Transform children = this.transform.Find("CharacterPosition");

        // Children are destroyed from the last index down, so each removal does not shift the
        // indices still to visit.
        for (int i = children.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(children.GetChild(i).gameObject);
        }

        children = this.transform.Find("TargetPosition");
        for (int i = children.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(children.GetChild(i).gameObject);
        }

        //实例化小球和目标生成器
        level.character = Instantiate(level.characterPrefab, level.characterPosition.position, Quaternion.identity).GetComponent<Character>();
        level.character.name = "Character";
        // Each spawned object is parented to its marker and reset to local zero, so moving a
        // marker in the editor moves its object.
        level.character.transform.parent = level.characterPosition.transform;
        level.character.transform.localPosition = Vector3.zero;

        level.target = Instantiate(level.targetPrefab, level.targetPosition.position, Quaternion.identity).GetComponent<Target>();
        level.target.name = "Target";
        level.target.transform.parent = level.targetPosition.transform;
        level.target.transform.localPosition = Vector3.zero;

    }

    void Start()
    {
        updateCATSize();
    }

    void Update()
    {
        if (Application.isEditor && !Application.isPlaying)
        {
            UpdateOnEditor();
        }
    }

    private bool cancelEnableIfNeed()
    {
        if (Application.isPlaying)
        {
            enabled = false;
            return true;
        }

        return false;
    }

    private void UpdateOnEditor()
    {
        if (cancelEnableIfNeed())
        {
            return;
        }

        // The level root is pinned to the world origin every editor frame.
        transform.position = Vector3.zero;
        updateCATSize();

        updateTargetStyle();
    }

    private void updateTargetStyle()
    {
        GameObject dogObj = level.target.transform.Find("Dog").gameObject;
        GameObject bearObj = level.target.transform.Find("Polarbear").gameObject;
        GameObject fatObj = level.target.transform.Find("Fatsister").gameObject;
        GameObject newObj = level.target.transform.Find("Newton").gameObject;

        dogObj.SetActive(false);
        bearObj.SetActive(false);
        fatObj.SetActive(false);
        newObj.SetActive(false);

        // The four checks are independent. A name such as "Level3_1" turns on only Fatsister, a
        // name with none of the substrings leaves every figure hidden, and one containing several,
        // like "1_2_", turns on each match.
        if (name.Contains("1_"))
        {
            dogObj.SetActive(true);
        }

        if (name.Contains("2_"))
        {
            bearObj.SetActive(true);
        }

        if (name.Contains("3_"))
        {
            fatObj.SetActive(true);
        }

        if (name.Contains("4_"))
        {
            newObj.SetActive(true);
        }
    }

    //增加一个面向编辑器内的方法,用来控制对象的大小
    public void updateCATSize()
    {
        if (Adjustment.instance==null)
        {
            Log.i("Adjustment.instance == null");
        }
        //假如调整值还没有经过检测
        float characterScale = Adjustment.instance.characterScale;
        float targetScale = Adjustment.instance.targetScale;
        //设置大小
        level.character.transform.localScale = new Vector3(characterScale, characterScale, characterScale);
        level.target.transform.localScale = new Vector3(targetScale, targetScale, targetScale);
    }
}
