using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short message. Like ToastController it plays "hide" after 2 s and deactivates at 2.5 s, or
/// at once on a tap.
/// </summary>
public class Toast : MonoBehaviour
{
    public Text infoText;

    private Animator animator;
    private float timer;
    private bool startClose;

    private void OnEnable()
    {
        animator = GetComponent<Animator>();
        timer = 0;
        startClose = false;
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= 2)
        {
            if (!startClose)
            {
                startClose = true;
                animator.Rebind();
                animator.Play("hide");
            }
            if (timer >= 2.5)
            {
                gameObject.SetActive(false);
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            gameObject.SetActive(false);
        }
    }
}
