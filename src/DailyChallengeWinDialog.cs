/*
 * Shows daily challenge cup progress with the same cup icons, cup objects, "current / needed" text
 * and animated bar as DailyChallengeFailDialog. It reads the DailyChallengeHelper statics and
 * GameController.continueDailyChallengeCount. When the threshold is met, the bar coroutine opens
 * boxDialog with onBoxClick as its callback. Unlike the fail dialog, show leaves
 * continueDailyChallengeCount unchanged, and onBoxClick only redraws the bar without updating the
 * helper statics.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengeWinDialog : MonoBehaviour {

    public List<GameObject> winCups;
    public List<Image> winCupImgs;
    public Sprite cupValid;
    public Sprite cupInvalid;
    public Text progressText;
    public Image progressBar;

    public BoxDialog boxDialog;
    public TreasureEffect treasureEffect;

    // Use this for initialization
    void Start() {
        show();
    }

    // Update is called once per frame
    void Update() {

    }

    public void show() {
        int cupsCount = 3;

        for (int i = 0; i < cupsCount; i++) {
            if (i < DailyChallengeHelper.hasGetWinCupsThisTime) {
                winCupImgs[i].sprite = cupValid;
            } else {
                winCupImgs[i].sprite = cupInvalid;
            }
        }

        // Only cups from the earned count up are toggled; cups below it keep the state they
        // already had.
        for (int i = DailyChallengeHelper.hasGetWinCupsThisTime; i < cupsCount; i++) {
            if (i < DailyChallengeHelper.hasGetWinCupsThisTime + GameController.continueDailyChallengeCount) {
                winCups[i].SetActive(true);
            } else {
                winCups[i].SetActive(false);
            }
        }

        int nextRewardNeedCupsCount = DailyChallengeHelper.cupsCountThisTime;
        // For example, 4 stored cups plus 2 continue cups against a need of 6 give "6 / 6", a full
        // bar and the reward box.
        int currentCupsCount = DailyChallengeHelper.winCupsCountThisTime + GameController.continueDailyChallengeCount;

        progressText.text = currentCupsCount + " / " + nextRewardNeedCupsCount;
        progressBar.fillAmount = 0;
        if (nextRewardNeedCupsCount <= currentCupsCount) {
            int index = DailyChallengeHelper.rewardIndexThisTime;
            StartCoroutine(updateProgressBar(currentCupsCount * 1f / nextRewardNeedCupsCount, index));
        } else {
            StartCoroutine(updateProgressBar(currentCupsCount * 1f / nextRewardNeedCupsCount, -1));
        }
    }

    IEnumerator updateProgressBar(float target, int rewardIndex) {
        if (target > 1) {
            target = 1;
        }
        // Each frame adds 0.01, so the animation's length in seconds depends on frame rate.
        while (progressBar.fillAmount < target) {
            progressBar.fillAmount = progressBar.fillAmount + 0.01f;
            yield return 0;
        }
        if (rewardIndex > 0) {
            // The box is set up through CoroutineHelper.StartCoroutineDelay with a one-second
            // delay after the bar stops.
            StartCoroutine(CoroutineHelper.StartCoroutineDelay(1.0f, delegate {
                boxDialog.onBoxClickAction = onBoxClick;
                boxDialog.gameObject.SetActive(true);
                boxDialog.rewardIndex = rewardIndex;
            }));
        }
    }

    public void onBoxClick() {
        // Reads the threshold of the reward after those already unlocked, so the bar shows
        // progress toward the next tier.
        int nextRewardNeedCupsCount = DailyChallengeDataManager.cupsNeedForReward[DailyChallengeDataManager.Instance.getUnlockRewardCount() + 1];
        int currentCupsCount = DailyChallengeDataManager.Instance.GetTrophyCount();
        progressText.text = currentCupsCount + " / " + nextRewardNeedCupsCount;
        progressBar.fillAmount = (currentCupsCount * 1.0f) / nextRewardNeedCupsCount;
    }
}
