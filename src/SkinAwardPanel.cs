/*
 * Award popup whose OK and No buttons play its hide animation and deactivate it one second later;
 * OK also asks ancestors to run ChangeSkin, and both ask for ShowMask.
 */
using StartScene;
using UnityEngine;

public class SkinAwardPanel : MonoBehaviour
{
    Animator animator
    {
        get
        {
            return this.GetComponent<Animator>();
        }
    }
    private bool btnClick = false;
    private float existTime = 0;

    private void OnEnable()
    {
        btnClick = false;
        existTime = 0;
    }
    // Update is called once per frame
    void Update()
    {
        if (btnClick)
        {
            // Counts only after a button press, and OnEnable resets it so the panel can be shown
            // again.
            existTime += Time.deltaTime;
            if (existTime >= 1)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void OnOKClick()
    {
        this.SendMessageUpwards("ChangeSkin");
        this.SendMessageUpwards("ShowMask");
        animator.Play("hide");
        AudioManager.Instance.PlayAudioEffect("button");
        btnClick = true;
    }

    public void OnNoBtnClick()
    {
        this.SendMessageUpwards("ShowMask");
        animator.Play("hide");
        AudioManager.Instance.PlayAudioEffect("button");
        btnClick = true;
    }
}
