/*
 * Shows daily challenge cup progress. It colours three cup icons from
 * DailyChallengeHelper.hasGetWinCupsThisTime and shows extra cup objects for
 * GameController.continueDailyChallengeCount. It then writes a "current / needed" text and
 * animates the progress bar in a coroutine. When the reached count meets the needed count, the
 * coroutine opens boxDialog with the reward index and onBoxClick as its callback. onBoxClick
 * redraws the bar from DailyChallengeDataManager and writes the next threshold back into the
 * DailyChallengeHelper statics, so the next show starts from the new tier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengeFailDialog : MonoBehaviour {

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
        Log.i("DailyChallengeFailDialog " + DailyChallengeHelper.hasGetWinCupsThisTime + " " + GameController.continueDailyChallengeCount);

        int cupsCount = 3;

        // Cup i takes cupValid when i is below the earned count; with hasGetWinCupsThisTime 1, cup
        // 0 gets cupValid and cups 1 and 2 get cupInvalid.
        for (int i = 0; i < cupsCount; i++) {
            if (i < DailyChallengeHelper.hasGetWinCupsThisTime) {
                winCupImgs[i].sprite = cupValid;
            } else {
                winCupImgs[i].sprite = cupInvalid;
            }
        }

        // The loop starts at the earned count, so earlier cup objects keep their state; with
        // earned 1 and continue 1, cup 1 is shown and cup 2 hidden.
        for (int i = DailyChallengeHelper.hasGetWinCupsThisTime; i < cupsCount; i++) {
            if (i < DailyChallengeHelper.hasGetWinCupsThisTime + GameController.continueDailyChallengeCount) {
                winCups[i].SetActive(true);
            } else {
                winCups[i].SetActive(false);
            }
        }

        int nextRewardNeedCupsCount = DailyChallengeHelper.cupsCountThisTime;
        int currentCupsCount = DailyChallengeHelper.winCupsCountThisTime + GameController.continueDailyChallengeCount;

        progressText.text = currentCupsCount + " / " + nextRewardNeedCupsCount;
        progressBar.fillAmount = 0;
        // Only a reached threshold passes the real reward index; otherwise -1 keeps the box
        // closed.
        if (nextRewardNeedCupsCount <= currentCupsCount) {
            int index = DailyChallengeHelper.rewardIndexThisTime;
            StartCoroutine(updateProgressBar(currentCupsCount * 1f / nextRewardNeedCupsCount, index));
        } else {
            StartCoroutine(updateProgressBar(currentCupsCount * 1f / nextRewardNeedCupsCount, -1));
        }

        // This is cleared after the counts above are read, so a later show does not add the same
        // continue cups again.
        GameController.continueDailyChallengeCount = 0;
    }

    IEnumerator updateProgressBar(float target, int rewardIndex) {
        if (target > 1) {
            target = 1;
        }
        // The bar grows by 0.01 per frame from the 0 set in show, so a 0.5 target takes about 50
        // frames.
        while (progressBar.fillAmount < target) {
            progressBar.fillAmount = progressBar.fillAmount + 0.01f;
            yield return 0;
        }
        // An index of 0, as well as -1, skips the box.
        if (rewardIndex > 0) {
            StartCoroutine(CoroutineHelper.StartCoroutineDelay(1.0f, delegate {
                boxDialog.onBoxClickAction = onBoxClick;
                boxDialog.gameObject.SetActive(true);
                boxDialog.rewardIndex = rewardIndex;
            }));
        }
    }
    
    public void onBoxClick() {
        int nextRewardNeedCupsCount = DailyChallengeDataManager.cupsNeedForReward[DailyChallengeDataManager.Instance.getUnlockRewardCount() + 1];
        int currentCupsCount = DailyChallengeDataManager.Instance.GetTrophyCount();
        progressText.text = currentCupsCount + " / " + nextRewardNeedCupsCount;
        progressBar.fillAmount = (currentCupsCount * 1.0f) / nextRewardNeedCupsCount;

        // Moves the helper statics to the next tier; two unlocked rewards give index 3 and that
        // tier's cup threshold.
        DailyChallengeHelper.rewardIndexThisTime = DailyChallengeDataManager.Instance.getUnlockRewardCount() + 1;
        DailyChallengeHelper.cupsCountThisTime = DailyChallengeDataManager.cupsNeedForReward[DailyChallengeDataManager.Instance.getUnlockRewardCount() + 1];
        DailyChallengeHelper.winCupsCountThisTime = DailyChallengeDataManager.Instance.GetTrophyCount();
    }
}
