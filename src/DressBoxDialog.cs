/*
 * Runs a chest opening. Start hides the close button and plays the default animation. openBox
 * plays the open animation, with the chest sound 0.8 seconds in, and afterOpenBox reveals the
 * close button two seconds later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DressBoxDialog : MonoBehaviour {

    public TreasureEffect treasureEffect;

    public Text lable;

    public GameObject closeBtn;

    // Use this for initialization
    void Start() {
        closeBtn.SetActive(false);
        treasureEffect.playDefaultAni();
    }

    public void openBox() {
        StartCoroutine(CoroutineHelper.StartCoroutineDelay(0.8f, delegate {
            AudioManager.Instance.PlayAudioEffect("chest", 1);
        }));

        lable.text = string.Empty;
        treasureEffect.playOpenAni();

        StartCoroutine(afterOpenBox());
    }

    /// <summary>
    /// Besides the delay, this overload writes the given text to the label.
    /// </summary>
    public IEnumerator afterOpenBox(string str) {
        yield return new WaitForSeconds(2);
        lable.text = str;
        closeBtn.SetActive(true);
    }

    public IEnumerator afterOpenBox() {
        yield return new WaitForSeconds(2);
        closeBtn.SetActive(true);
    }
}
