/*
 * Starts a turntable spin on click, but only while the dial (the parent's first child) is still
 * and the parent TurnTablePanelController has spins left. Each spin plays the button animation,
 * calls StartSpin, uses up one spin and logs an analytics event.
 */
using StartScene;
using UnityEngine;

public class StartClickHandler : MonoBehaviour
{
    private const int CENTER_CHILD_INDEX = 0;

    private Animator animator
    {
        get { return transform.GetChild(0).GetComponent<Animator>(); }
    }

    public void OnPointerClick()
    {
        //如果可以开始
        if (!(transform.parent.GetChild(CENTER_CHILD_INDEX).GetComponent<DialImitation>().isMoving) &&
            transform.parent.GetComponent<TurnTablePanelController>().TimeLeft > 0)
        {
            AudioManager.Instance.PlayAudioEffect("button");
            animator.Play("Ai_TurnTableButtonStart");
            transform.parent.GetComponent<TurnTablePanelController>().StartSpin();
            transform.parent.GetComponent<TurnTablePanelController>().TimeLeft--;
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("spin_click");
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
