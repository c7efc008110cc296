/*
 * Fades a full-screen image between scenes: StartFadeIn raises alpha and then loads the game
 * scene, and the controller in the new scene fades the image back out in Start. A PlayerPrefs flag
 * under NEED_FADEIN carries that request across the scene load. The image blocks raycasts while
 * either fade runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadeImgController : StartScene.Singleton<FadeImgController>
{
    private Image fadeImg;
    public const string NEED_FADEIN = "NeedFadeIn";
    private float fadeTime = 0.1f;

    void Awake()
    {
        base.Awake();
        fadeImg = GetComponent<Image>();
    }

    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt(NEED_FADEIN,0) == 1)
        {
            StartFadeAway();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartFadeIn()
    {
        // The coroutines are started by method name, so renaming StartIncrease or StartDecrease
        // breaks these calls.
        StartCoroutine("StartIncrease",fadeTime);
    }
    public void StartFadeAway()
    {
        StartCoroutine("StartDecrease",fadeTime);
    }

    IEnumerator StartIncrease(float fadetime)
    {
        Color colorTemp = fadeImg.color;
        colorTemp.a = 0;
        fadeImg.color = colorTemp;
        fadeImg.raycastTarget = true;
        for (int i = 0; i < 10; ++i)
        {
            Color color = fadeImg.color;
            color.a += 0.1f;
            fadeImg.color = color;
            // Ten steps of fadetime/10 make the whole fade take fadetime, 0.1 seconds by default.
            float eachTime = fadetime / 10;
            yield return new WaitForSeconds(eachTime);
        }
        PlayerPrefs.SetInt(NEED_FADEIN,1);
        SceneManager.LoadScene("game");

    }
    IEnumerator StartDecrease(float fadetime)
    {
        Color colorTemp = fadeImg.color;
        colorTemp.a = 1;
        fadeImg.color = colorTemp;
        fadeImg.raycastTarget = true;
        for (int i = 0; i < 10; ++i)
        {
            Color color = fadeImg.color;
            color.a -= 0.1f;
            fadeImg.color = color;
            yield return new WaitForSeconds(fadetime / 10);
        }
        // Raycasts are turned off only at the end, so clicks stay blocked for the whole fade.
        fadeImg.raycastTarget = false;
        PlayerPrefs.SetInt(NEED_FADEIN,0);

    }
}
