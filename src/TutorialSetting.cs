using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class TutorialSetting : MonoBehaviour {
    public enum TutorialType { Common, OnRequest }   // OnRequest: hint hidden until the player asks for it

    [Header("提示标记")]
    public TutorialType tutorialType;


    [Header("这里放置所有的虚线图片")]
    public SpriteRenderer[] allDashed;

    [Header("播放动画的方向是否要反向")]
    public bool[] isRevert;

    [Header("动画与动画间的间隔时间")]
    public float intervalTime;

    [Header("每个动画播放的时间")]
    public float clipTime;

    [HideInInspector]
    public GameObject penPicture; //画笔图片

    [HideInInspector]
    public int totalPathPoints; //整个点击提示的能量值


    /// <summary>
    /// Static, so it is shared by every tutorial; set to the path being played, and reset in Start
    /// and when a run ends or is stopped.
    /// </summary>
    [HideInInspector]
    public static int currentAniIndex = 0; //播放动画的下标索引

    List<Vector3[]> allPath;

    Hashtable args;

	// Use this for initialization
	void Start () {
        if (Application.isEditor && !Application.isPlaying)
        {
            return;
        }

        //虚线帮助类找出虚例子的位置并且封装到列表中去
        allPath = new List<Vector3[]>();
        currentAniIndex = 0;

        for (int i = 0; i < allDashed.Length; i++)
        {           
            Vector2[] arr = GameSlider.getDashedPositionFromSprite(allDashed[i]);
            totalPathPoints +=  arr.Length;
            Vector3[] temp = new Vector3[arr.Length];
            for (int j = 0; j < arr.Length; j++)
            {
                // The flag keeps the order from the sprite; otherwise the points are walked from
                // the end, so the default direction is the reverse.
                if (isRevert[i])
                {
                    temp[j] = new Vector3(arr[j].x, arr[j].y, 0);                    
                }
                else
                {
                    temp[j] = new Vector3(arr[arr.Length - 1 - j].x, arr[arr.Length - 1 - j].y, 0);
                }
            }
            allPath.Add(temp);
        }

        //初始化动画的参参数
        args = new Hashtable();

        //画笔定位在起始点
        penPicture.transform.position = allPath[0][0];
        // The pen forwards iTween's completion to this handler, which plays the following path.
        penPicture.AddComponent<PenController>().moveToEnd += OnMoveToEnd;
        penPicture.SetActive(false);
	}

    void UpdateOnEditor()
    {
        //数组元素，可以动态修改大小
        if (isRevert.Length != allDashed.Length)
        {
            bool[] temp = isRevert;
            isRevert = new bool[allDashed.Length];

            // Copies what fits, so resizing the dashed list keeps existing flags and new entries
            // start false.
            for (int i = 0; i < allDashed.Length && i < temp.Length; i++)
            {
                isRevert[i] = temp[i];
            }


        }
    }
   
    
	// Update is called once per frame
	void Update () {
        if (Application.isEditor && !Application.isPlaying)
        {
            UpdateOnEditor();
            return;
        }

        // The right mouse button stops a running hint.
        if (Input.GetMouseButtonDown(1))
        {
            StopCurrentTutorial();
        }
	}

    /// <summary>
    /// 开始播放点击提示动画
    ///     1、直接调用此方法默认全部虚线连续播放
    /// </summary>
    public void StartTutorial()
    {
        PlayTutorialByIndex(0,true); 
    }

    /// <summary>
    /// 播放指定下标的点击提示动画
    /// </summary>
    /// <param name="index">播放的动画为index</param>
    /// <param name="isContinuous">如果为真则连续播放所有的虚线</param>
    public void PlayTutorialByIndex(int index,bool isContinuous)
    {
        if(index < 0 || index >= allDashed.Length)
        {
            Debug.LogError("animation index out of range,please check again!");
            return;
        }

        currentAniIndex = index;
        penPicture.SetActive(true);
        // The arguments are cleared after every call, so each play builds a fresh set; the name
        // lets StopCurrentTutorial stop the clip.
        args.Add("name", "tutorialclip"+index);
        args.Add("path", allPath[index]);
        args.Add("time", clipTime);
        args.Add("easetype", iTween.EaseType.linear);
        if(isContinuous == true)
        {
            // Only continuous play chains to the next path through the pen's completion message.
            args.Add("oncomplete", "OnMoveToEnd");
            args.Add("oncompletetarget", penPicture);
        }
        iTween.MoveTo(penPicture, args);
        args.Clear();
    }

    /// <summary>
    /// 停止当前播放的动画
    /// </summary>
    public void StopCurrentTutorial()
    {
        iTween.StopByName("tutorialclip" + currentAniIndex);
        // Hiding the pen also ends a wait for the next path, which runs on the pen.
        penPicture.SetActive(false);
        currentAniIndex = 0;
    }

    IEnumerator OnMoveToEnd(int currenAni)
    {
        // The index arrives already raised; once it passes the last path the pen hides and the
        // index resets.
        if(currenAni < allDashed.Length)
        {
            yield return new WaitForSeconds(intervalTime);
            PlayTutorialByIndex(currenAni,true);
        }
        else
        {
            penPicture.SetActive(false);
            currentAniIndex = 0;
        }
    }
}
