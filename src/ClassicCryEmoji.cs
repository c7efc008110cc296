/*
 * On selection, plays the Yellow animation and shout1 effect, then shows its highlight.
 */
using UnityEngine;

public class ClassicCryEmoji : CryEmojiBase {

    public override void EmojiSelected()
    {
        animator.Play("Yellow");
        AudioManager.Instance.PlayAudioEffect("shout1");
        selectedImg.SetActive(true);
    }
}
