/*
 * Shows unlocked cry-emoji rewards in a scroll view and tracks which one is selected. Start caches
 * one RectTransform holder per content child, then puts each unlocked emoji prefab into the holder
 * for its reward number (1 to holder 0, 2 to 1, 3 to 2). A click calls SetCurrentClickReward,
 * which toggles the selection and the description box and restarts a five-second timer. When the
 * timer runs out, Update fires FiveSecondCountdownFinish and each emoji hides its highlight. Other
 * scripts reach the panel through Singleton's Instance, which is set in Awake.
 */
using StartScene;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardPanelController : Singleton<RewardPanelController> {

    public RectTransform[] holdersRecttransform;
    int holderCount;
    public GameObject rewardDescriptionGO;
    ScrollRect scrollRect;

    Text rewardNotice;
    float timer;
    /// <summary>
    /// 当点击交互后若5.0秒无交互则执行此方法
    /// </summary>
    public System.Action FiveSecondCountdownFinish;

    /// <summary>
    /// 所有Emoji，停止交互用到
    /// </summary>
    List<CryEmojiBase> AllEmoji;

    /// <summary>
    /// -1 means nothing is selected; otherwise holds the selected emojiNum (1 to 3), which also
    /// gates the timer in Update.
    /// </summary>
    int currentClickReward = -1;

    // Use this for initialization
    void Start ()
    {
        AllEmoji = new List<CryEmojiBase>();

        scrollRect = GetComponent<ScrollRect>();
        // Holder count follows the scroll content's children; Start indexes holders 0 to 2, so the
        // content needs three children when all rewards are unlocked.
        holderCount = scrollRect.content.transform.childCount;

        holdersRecttransform = new RectTransform[holderCount];
        for (int i = 0; i < holderCount; i++)
        {
            Transform tempTran = scrollRect.content.GetChild(i).transform;
            holdersRecttransform[i] = tempTran.GetComponent<RectTransform>();
        }
        rewardNotice = rewardDescriptionGO.GetComponentInChildren<Text>();
        rewardDescriptionGO.SetActive(false);

        // With this handler added, the delegate is non-null when Update invokes it, even before
        // any emoji subscribes.
        FiveSecondCountdownFinish += () => {
            Debug.Log("Five second has pass");
        };

        if (DailyChallengeDataManager.Instance.isRewardUnlock(1))
        {
            GameObject emojiGO = GameObject.Instantiate(Resources.Load<GameObject>("line_physics/Pre/Classic_Cry"));
            // Set right after Instantiate; the emoji's Start runs later, so emojiNum is in place
            // before any click.
            emojiGO.GetComponent<CryEmojiBase>().emojiNum = 1;
            SetGameObjectInCorrectPos(emojiGO, holdersRecttransform[0]);
        }
        if (DailyChallengeDataManager.Instance.isRewardUnlock(2))
        {
            GameObject emojiGO = GameObject.Instantiate(Resources.Load<GameObject>("line_physics/Pre/Monkey_Cry"));
            emojiGO.GetComponent<CryEmojiBase>().emojiNum = 2;
            SetGameObjectInCorrectPos(emojiGO, holdersRecttransform[1]);
        }
        if (DailyChallengeDataManager.Instance.isRewardUnlock(3))
        {
            GameObject emojiGO = GameObject.Instantiate(Resources.Load<GameObject>("line_physics/Pre/Panda_Cry"));
            emojiGO.GetComponent<CryEmojiBase>().emojiNum = 3;
            SetGameObjectInCorrectPos(emojiGO, holdersRecttransform[2]);
        }
    }

    private void Update()
    {
        // Counts only while an emoji is selected; e.g. after a click at t=0, the first frame at or
        // past 5 seconds clears the selection and notifies subscribers.
        if (currentClickReward >= 0)
        {
            timer += Time.deltaTime;
            if (timer >= 5.0f)
            {
                timer = 0;
                currentClickReward = -1;
                rewardDescriptionGO.SetActive(false);
                FiveSecondCountdownFinish();
            }
        }
    }

    /// <summary>
    /// Closing the panel resets the selection and hides every registered highlight, so reopening
    /// starts with nothing selected.
    /// </summary>
    private void OnDisable()
    {
        timer = 0;
        currentClickReward = -1;
        rewardDescriptionGO.SetActive(false);

        foreach (var go in AllEmoji)
        {
            go.StopSeleted();
        }
    }

    public void SetCurrentClickReward( int index ,CryEmojiBase cryEmoji)
    {
        // Emojis register on their first click; OnDisable and the loops below reach only emojis
        // clicked at least once.
        if (!AllEmoji.Contains(cryEmoji))
        {
            AllEmoji.Add(cryEmoji);
        }
        // A different emoji selects it and hides the others; clicking the selected one again
        // (index equals currentClickReward) deselects everything.
        if(index!=currentClickReward)
        {
            //设置开始交互的动画动作
            cryEmoji.EmojiSelected();

            rewardDescriptionGO.SetActive(true);
            rewardNotice.text = GetRewardNotice(cryEmoji.emojiName);
            currentClickReward = index;

            foreach (var go in AllEmoji)
            {
                if (go != cryEmoji)
                {
                    go.StopSeleted();
                }
            }
        }
        else 
        {
            rewardDescriptionGO.SetActive(false);
            currentClickReward = -1;

            foreach (var go in AllEmoji)
            {
                go.StopSeleted();
            }
        }
        // Both branches restart the five-second countdown from zero.
        timer = 0;
    }
    /// <summary>
    /// Parents the emoji under the holder and centres it: middle anchors, zero offset, unit scale.
    /// </summary>
    void SetGameObjectInCorrectPos(GameObject go,Transform target)
    {
        go.transform.SetParent(target);
        RectTransform goRecttransform = go.GetComponent<RectTransform>();
        goRecttransform.anchorMin = new Vector2(0.5f, 0.5f);
        goRecttransform.anchorMax = new Vector2(0.5f, 0.5f);
        goRecttransform.anchoredPosition = Vector2.zero;
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Maps the name prefix from CryEmojiBase to its description; any other name gives "Unknow".
    /// </summary>
    string GetRewardNotice(string name)
    {
        string temp = " ";
        switch (name)
        {
            case "Classic":
                temp = "Scared emoji will be triggered when falling from high places.";
                break;
            case "Panda":
                temp = "Scared emoji will be triggered when falling from high places.";
                break;
            case "Monkey":
                temp = "Scared emoji will be triggered when falling from high places.";
                break;
            default:
                temp = "Unknow";
                break;
        }

        return temp;
    }
}
