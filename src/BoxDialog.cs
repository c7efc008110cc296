/*
 * Treasure box popup. Opening plays the open animation and a delayed chest sound, then after two
 * seconds shows the reward text and the close button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StartScene;
using UnityEngine.UI;

public class BoxDialog : MonoBehaviour {
	public TreasureEffect treasureEffect;

	public Text lable;

	[HideInInspector]
	public int rewardIndex;

	public DailyChallengeWinDialog dailyChallengeWinDialog;
	public Action onBoxClickAction;

	public GameObject closeBtn;

	void Start()
	{
		closeBtn.SetActive(false);
		treasureEffect.playDefaultAni();
	}

	public void openBox() {
		StartCoroutine(CoroutineHelper.StartCoroutineDelay(0.8f,
			(() => {
				AudioManager.Instance.PlayAudioEffect("chest", 1);
		})));
		lable.text = string.Empty;
		// Reward 1 maps to animation 0, 2 to 2, 3 to 1, and anything else to 0.
		treasureEffect.playOpenAni(getExpIndex());
		// rewardIndex must be a valid index into rewardDes.
		StartCoroutine(afterOpenBox(DailyChallengeDataManager.rewardDes[rewardIndex]));

		if(onBoxClickAction != null) {
			onBoxClickAction();
		}
	}

	public IEnumerator afterOpenBox(string str) {
		yield return new WaitForSeconds(2f);
		lable.text = str;
		closeBtn.SetActive(true);
	}

	int getExpIndex() {
		switch(rewardIndex) {
			case 1:
			return 0;
			case 2:
			return 2;
			case 3:
			return 1;
		}

		return 0;
	}

	public void close() {
		gameObject.SetActive(false);
	}
}
