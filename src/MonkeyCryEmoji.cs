/*
 * On selection, plays the Brown animation and shout2 effect, then shows its highlight.
 */
using UnityEngine;

public class MonkeyCryEmoji : CryEmojiBase {

    public override void EmojiSelected()
    {
        animator.Play("Brown");
        AudioManager.Instance.PlayAudioEffect("shout2");
        selectedImg.SetActive(true);
    }
}
