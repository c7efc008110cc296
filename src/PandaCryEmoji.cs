/*
 * On selection, plays the Green animation and shout3 effect, then shows its highlight.
 */
using UnityEngine;

public class PandaCryEmoji : CryEmojiBase {

    public override void EmojiSelected()
    {
        animator.Play("Green");
        AudioManager.Instance.PlayAudioEffect("shout3");
        selectedImg.SetActive(true);
    }
}
