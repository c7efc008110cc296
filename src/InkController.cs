/*
 * Tracks the ink used by the player's drawing. Each frame it polls mouse and touch input; while a
 * stroke moves, it adds the stroke's current length, converted to ink, to the ink committed by
 * earlier strokes and reports the total through onInkUsing. On release, that running total becomes
 * the committed usedInk. InkHelper converts line length to ink and a used-ink fraction to a star
 * rating.
 */
using UnityEngine;
using System.Collections.Generic;

public class InkController : MonoBehaviour
{
    public DrawingManager drawingManager;

    [HideInInspector]
    public float usedInk;

    /// <summary>
    /// Reporting happens only while this is set; GameUIController sets it for common levels.
    /// </summary>
    public Delegates.CallBackWith1Params<float> onInkUsing;//<输入参数：已使用墨水量，返回值：无>

    /// <summary>
    /// Running total for the current stroke; onTouchUp commits it to usedInk.
    /// </summary>
    private float lastonTouchMoveInkUsed = 0;

    private InputHelper inputHelper = new InputHelper();

    /// <summary>
    /// A value of 0 or less stops move updates from being reported.
    /// </summary>
    [HideInInspector]
    public float limitInk = 100;

    // Use this for initialization
    void Awake()
    {
        initInput();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        inputHelper.mouseInput();
        inputHelper.touchInput();
    }

    public void initInput()
    {
        inputHelper.onTouchDown = onTouchDown;
        inputHelper.onTouchMove = onTouchMove;
        inputHelper.onTouchUp = onTouchUp;
    }

    private void onTouchDown(Vector3 position)
    {
        
    }

    private void onTouchUp(Vector3 position)
    {
        if (!drawingManager.isActiveAndEnabled)
        {
            return;
        }

        usedInk = lastonTouchMoveInkUsed;
    }

    private void onTouchMove(Vector3 position)
    {
        if (!drawingManager.isActiveAndEnabled)
        {
            return;
        }

        if (limitInk > 0)
        {
            if (onInkUsing != null)
            {
                // With two or more vertices, cost grows with the drawn length: a 4-unit line adds
                // 30. Before that, if drawing is allowed, a flat 1% of limitInk is charged.
                if (drawingManager.newVerticies.Count >= 2)
                {
                    lastonTouchMoveInkUsed = usedInk + InkHelper.drawingManagerLineToInk(InkHelper.getPointsLength(drawingManager.newVerticies));
                    onInkUsing(lastonTouchMoveInkUsed);
                }
                else if (drawingManager.canDraw)
                {
                    lastonTouchMoveInkUsed = usedInk + limitInk * 0.01f;
                    onInkUsing(lastonTouchMoveInkUsed);
                }
            }
        }
    }
}

public class InkHelper
{
    public static float TutorialPathPointToInk(int tutorialPathPoints)
    {
        return tutorialPathPoints;
    }

    /// <summary>
    /// Takes the used fraction: below 0 returns -1. Otherwise 0.2 used leaves 0.8 and gives 3
    /// stars, 0.5 leaves 0.5 and gives 2, and 0.7 leaves 0.3 and gives 1.
    /// </summary>
    public static int usedInkToStars(float usedInk)
    {
        if (usedInk < 0f)
        {
            return -1;
        }

        float restInk = 1f - usedInk;

        if (restInk > 0.66)
        {
            return 3;
        }

        if (restInk > 0.33)
        {
            return 2;
        }

        return 1;
    }

    /// <summary>
    /// DrawingManager中1个单位的长度所对应的墨水量
    /// </summary>
    /// <param name="lineLength"></param>
    /// <returns></returns>
    public static float drawingManagerLineToInk(float lineLength)
    {
        return lineLength * 7.5f;
    }

    /// <summary>
    /// Sums the distances between consecutive points; fewer than two points give 0.
    /// </summary>
    public static float getPointsLength(List<Vector2> points)
    {
        float length = 0;

        for (int i = 1; i < points.Count; i++)
        {
            length += Vector2.Distance(points[i - 1], points[i]);
        }

        return length;
    }
}
