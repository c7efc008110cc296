/*
 * Base for clickable cry-emoji rewards. Start takes emojiName from the object name, caches the
 * highlight (child 1) and the animator (child 2), and hooks the panel's five-second timeout to
 * hide the highlight. A click reports emojiNum and this emoji to RewardPanelController.
 */
using UnityEngine;

public class CryEmojiBase : MonoBehaviour {

    protected GameObject selectedImg;
    protected Animator animator;

    public string emojiName;
    [HideInInspector]
    public int emojiNum;
    // Use this for initialization
    protected void Start () {
        string temp = gameObject.name;
        // Keeps the text before the first underscore, e.g. "Classic_Cry(Clone)" gives "Classic",
        // which GetRewardNotice matches.
        emojiName = temp.Split('_')[0];

        selectedImg = transform.GetChild(1).gameObject;
        selectedImg.SetActive(false);

        animator = transform.GetChild(2).GetComponent<Animator>();
        RewardPanelController.Instance.FiveSecondCountdownFinish += StopSeleted;
    }

    public virtual void EmojiSelected()
    {

    }

    public void StopSeleted()
    {
        selectedImg.SetActive(false);
    }

    public void NoticePanelController()
    {
        RewardPanelController.Instance.SetCurrentClickReward(emojiNum, this);
    }
}
