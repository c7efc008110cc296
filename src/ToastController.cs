/*
 * Toast that plays its hide animation two seconds after it is enabled and deactivates half a
 * second later. It also closes at once on any left mouse press or on OnCloseClick.
 */
using UnityEngine;

public class ToastController : MonoBehaviour {

    public Animator animator;
    private float timer;
    private float clicktimer;
    private bool startClose;

    private void OnEnable() {
        animator = GetComponent<Animator>();
        timer = 0;
        clicktimer = 0;
        startClose = false;
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;
        if (timer >= 2)
        {
            if (!startClose)
            {
                startClose = true;
                // Rebind resets the animator so hide starts from a clean state, and startClose
                // keeps this from repeating every frame.
                animator.Rebind();
                animator.Play("hide");
            }
            if (timer >= 2.5)
            {
                gameObject.SetActive(false);
            }
        }
        //如果用户在上述期间点击，即可关闭该Toast
        if (Input.GetMouseButtonDown(0))
        {
            gameObject.SetActive(false);
        }
	}

    public void OnCloseClick()
    {
        animator.Play("hide");
        gameObject.SetActive(false);
    }
}
