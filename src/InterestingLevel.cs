/*
 * Runs the UI and target flow of a bonus level. Awake subscribes to three events, and OnDestroy
 * removes them. Start publishes the static instance, prepares the pop-up animators and holds the
 * ball static until the first-line event makes it dynamic. When the ball first meets the target,
 * the target's WakeUp animation and a sound play. The final reminder appears 1.5 s later, hides
 * itself after 3 s more and raises a finish event once.
 */
using UnityEngine;
using UnityEngine.UI;
using EasyMessageSystem;

public class InterestingLevel : MonoBehaviour
{
    /// <summary>
    /// This is assigned in Start, so it is null until this object's Start has run.
    /// </summary>
    public static InterestingLevel instance;

    [Header("目标动画")]
    public GameObject interestingLevelTarget;

    [Header("提示线")]
    public GameObject[] tutorials;

    [Space(20)]
    [Header("非操作区域")]
    public InterestingLevelCharacter interestingLevelCharacter;

    public GameObject dynamicText;
    public Animator dynamicTextAnimator;
    public GameObject finalRemind;
    public Animator finalRemindAnimator;

    private Animator targetAnimator;
    /// <summary>
    /// These guard flags make the target wake-up and the reminder hide run at most once each.
    /// </summary>
    private bool hasHideFinalRemind;
    private bool hasMeetTarget;

    private void Awake()
    {
        EventManager.instance.register("character_meet_targer", onCharacterMeetTarget);
        EventManager.instance.register("gamecontroller_player_first_line_finish", onFirstLineFinish);
        EventManager.instance.register("gamecontroller_win", onWin);
    }

    private void onFirstLineFinish(EventMessage msg)
    {
        // The ball is made Static in Start, so it stays still until the player's first line is
        // finished.
        interestingLevelCharacter.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
    }

	void Start()
    {
        instance = this;

        initUI();

        targetAnimator = interestingLevelTarget.GetComponent<Animator>();

        interestingLevelCharacter.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;

        Canvas canvas = transform.Find("InterestingLevelCanvas").GetComponent<Canvas>();
        canvas.sortingLayerID = SortingLayer.NameToID("GameSceneUI");
    }

    private void initUI()
    {
        // The Animators are added at runtime and given controllers from FixSprite, so both pop-ups
        // can later play their hide state.
        dynamicTextAnimator = dynamicText.AddComponent<Animator>();
        dynamicTextAnimator.runtimeAnimatorController = FixSprite.instance.commonPop;

        // The final reminder starts hidden; showFinalRemind activates it.
        finalRemind.SetActive(false);

        // 给最后提醒设置
        finalRemindAnimator = finalRemind.AddComponent<Animator>();
        finalRemindAnimator.runtimeAnimatorController = FixSprite.instance.commonPop1P25;
    
        // The OK label takes no raycasts, so it does not block pointer clicks meant for elements
        // beneath it.
        finalRemind.transform.Find("OK").Find("Text").GetComponent<Text>().raycastTarget = false;
    }

    /// <summary>
    /// 调整目标动画
    /// </summary>
    private void adjustTarget()
    {
        // 获取到目标的原始状态
        Transform targetTransform = transform.Find("InterestingLevelEnvironment").Find("InterestingLevelTarget");
        // The placed target is hidden, and an animated copy chosen for the current level takes its
        // place under the same parent; targetAnimator is then switched to that copy.
        targetTransform.gameObject.SetActive(false);

        // 生成一个动画
        GameObject targetAni = GameObject.Instantiate(getTargetAni(targetTransform.gameObject), 
                                                      targetTransform.parent);

        // Some level ids use fixed local positions, while others keep the original world position.
        // For example, "99_4" puts the copy at local (-1.51, -1.74) with scale 0.75, and an
        // unlisted id such as "99_5" keeps the original position at scale 0.75.
        switch (GameDataManager.instance.getLevelForGameScene())
        {
            case "99_7":
                targetAni.transform.localPosition = new Vector3(.57f, -3.57f, 0);
                targetAni.transform.localScale = Vector3.one * .4f;
                break;
            case "99_2":
                targetAni.transform.position = targetTransform.position;
                targetAni.transform.localScale = Vector3.one * .5f;
                break;
            case "99_9":
                targetAni.transform.localPosition = new Vector3(2f, -3.97f, 0);
                targetAni.transform.localScale = Vector3.one * .65f;
                break;
            case "99_10":
                targetAni.transform.localPosition = new Vector3(2.38f, -1.05f, 0);
                targetAni.transform.localScale = Vector3.one * .5f;
                break;
            case "99_1":
                targetAni.transform.position = targetTransform.position;
                targetAni.transform.localScale = Vector3.one * .55f;
                break;
            case "99_3":
                targetAni.transform.localPosition = new Vector3(-.06f, -2.22f , 0);
                targetAni.transform.localScale = Vector3.one * .55f;
                break;
            case "99_4":
                targetAni.transform.localPosition = new Vector3(-1.51f, -1.74f, 0);
                targetAni.transform.localScale = Vector3.one * .75f;
                break;
            default:
                targetAni.transform.position = targetTransform.position;
                targetAni.transform.localScale = Vector3.one * .75f;
                break;
        }

        // 备份一个引用
        targetAnimator = targetAni.GetComponent<Animator>();
    }

    public void begin()
    {
        // 显示文字动画
        showDynamicText();
    }

    public void onWin(EventMessage msg)
    {
    }

    private void onCharacterMeetTarget(EventMessage msg)
    {
        // The ball raises this event on every collision with the target, but only the first one
        // wakes it.
        if(hasMeetTarget)
        {
            return;
        }

        hasMeetTarget = true;

        // 目标唤醒
        targetAnimator.Play("WakeUp");

        // 播放音效
        AudioManager.Instance.PlayAudioEffect("Cartoon Hit 1", 1f);

        // 显示最后提醒
        StartCoroutine(CoroutineHelper.StartCoroutineDelay(1.5f, () =>
        {
            showFinalRemind();
        }));
    }

    /// <summary>
    /// 显示动态提醒组
    /// </summary>
    public void showDynamicText()
    {
        dynamicText.SetActive(true);

        // The text plays its hide animation 3 s after being shown; the object itself stays active.
        StartCoroutine(CoroutineHelper.StartCoroutineDelay(3f, () =>
        {
            dynamicTextAnimator.Play("hide");
        }));
    }

    /// <summary>
    /// 显示最后提醒
    /// </summary>
    private void showFinalRemind()
    {
        finalRemind.SetActive(true);

        StartCoroutine(CoroutineHelper.StartCoroutineDelay(3f, () =>
        {
            hideFinalRemind();
        }));
    }

    /// <summary>
    /// 隐藏最后提醒
    /// </summary>
    public void hideFinalRemind()
    {
        // This can be reached by the 3 s timer and also by outside calls, since it is public, so
        // the guard limits the hide animation and the finish event to one run.
        if(hasHideFinalRemind)
        {
            return;
        }

        hasHideFinalRemind = true;

        this.finalRemindAnimator.Play("hide");

        // The event is sent with a null payload as soon as the reminder starts hiding.
        EventManager.instance.notify("interestinglevel_final_remind_finish", null);
    }

    /// <summary>
    /// 获取动画
    /// </summary>
    public GameObject getTargetAni(GameObject target)
    {
        // Maps each level id from "99_1" to "99_10" to one index of
        // FixSprite.interestingLevelTargetAnis, for example "99_3" to index 0; any other id
        // returns null.
        switch (GameDataManager.instance.getLevelForGameScene())
        {
            case "99_1":
                return FixSprite.instance.interestingLevelTargetAnis[2];
            case "99_2":
                return FixSprite.instance.interestingLevelTargetAnis[6];
            case "99_3":
                return FixSprite.instance.interestingLevelTargetAnis[0];
            case "99_4":
                return FixSprite.instance.interestingLevelTargetAnis[7];
            case "99_5":
                return FixSprite.instance.interestingLevelTargetAnis[5];
            case "99_6":
                return FixSprite.instance.interestingLevelTargetAnis[9];
            case "99_7":
                return FixSprite.instance.interestingLevelTargetAnis[8];
            case "99_8":
                return FixSprite.instance.interestingLevelTargetAnis[1];
            case "99_9":
                return FixSprite.instance.interestingLevelTargetAnis[3];
            case "99_10":
                return FixSprite.instance.interestingLevelTargetAnis[4];
            default:
                break;
        }

        return null;
    }

    public void setTutorial(bool visiable)
    {
        // Every tutorial object gets the same visibility; an empty array changes nothing.
        if(tutorials.Length > 0)
        {
            for(int i = 0; i < tutorials.Length; i ++)
            {
                tutorials[i].SetActive(visiable);
            }
        }
    }

    private void OnDestroy()
    {
        // Removes the three handlers added in Awake, so the event manager keeps no callbacks into
        // a destroyed object.
        EventManager.instance.unregister("gamecontroller_player_first_line_finish", onFirstLineFinish);
        EventManager.instance.unregister("gamecontroller_win", onWin);
        EventManager.instance.unregister("character_meet_targer", onCharacterMeetTarget);
    }
}
