/*
 * Builds a dotted track for sliding obstacles out of a path sprite. In the editor, every frame
 * turns each separate island of the sprite's physics shape into one centre point and stores it in
 * allPoints. In play mode, one frame after Start, go() shifts those points by the current level's
 * position and starts every registered obstacle. initSlider then walks from neighbour to neighbour
 * through DashedPathHelper, and generateNextPathPoint lays big and small marker objects in turn
 * every divDis units. Obstacles must register through addSliderObstacle before that frame for go()
 * to start them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class GameSlider : MonoBehaviour
{
    [Header("轨道虚线图片")]
    public Sprite pathSprite;
    [Header("轨道滑块速度")]
    public float speed = 0;
    SpriteRenderer pathSpriteRenderer;

    /// <summary>
    /// Spacing between markers in world units; generateNextPathPoint spends the accumulated length
    /// in steps of this size.
    /// </summary>
    public const float divDis = 0.15f;
    /// <summary>
    /// Position of the last marker placed. Markers advance from here, so it trails the current path
    /// point by the leftover length.
    /// </summary>
    Vector2 prePathPointPosition;
    /// <summary>
    /// Marker count in the current branch; odd counts give big markers, even counts small ones.
    /// </summary>
    int pathPointCounter;

    [Space(20), Header("非操作区域")]
    public List<Vector2> allPoints = new List<Vector2>();

    /// <summary>
    /// Path point the walk currently stands on. generateNextPathPoint measures the new segment from
    /// it, so it must be moved only after each call.
    /// </summary>
    Vector2 initSliderPoint;
    DashedPathHelper.MoveDir moveDir;

    HashSet<SliderObstacle> sliderObstacles = new HashSet<SliderObstacle>();



    void Start()
    {
        if (Application.isEditor && !Application.isPlaying)
        {
            StartOnEditor();
        }

        if (Application.isPlaying)
        {
            StartCoroutine(go());
        }
    }

    public IEnumerator go()
    {
        // Waiting one frame lets other components run their Start, so the level and the obstacles
        // can register first.
        yield return 0;

        if (GameController.instance.currentLevel != null)
        {
            for (int i = 0; i < allPoints.Count; i++)
            {
                // Offsets every point by the level's position, once, before any walking starts.
                allPoints[i] += (Vector2)GameController.instance.currentLevel.transform.position;
            }
        }

        foreach (SliderObstacle so in sliderObstacles)
        {
            so.correctPosition();
            so.beginMove();
        }

        initSlider();
    }


    /// <summary>
    /// Places one marker prefab under a container that is found or created by name; small markers
    /// get two thirds of the prefab scale.
    /// </summary>
    public void generatePathPoint(Vector2 position, bool isBig)
    {
        GameObject pathPointContainer = GameObject.Find("PathPointContainer");
        if (pathPointContainer == null)
        {
            pathPointContainer = new GameObject("PathPointContainer");
        }
        GameObject pathPoint = Instantiate(FixSprite.instance.SliderPathPoint, pathPointContainer.transform);
        pathPoint.transform.position = position;

        if (!isBig)
        {
            pathPoint.transform.localScale = pathPoint.transform.localScale / 3 * 2;
        }
    }

    /// <summary>
    /// Adds the segment from initSliderPoint to nextPoint to the leftover length. It then drops a
    /// marker every divDis along the direction from the last marker and returns the remainder for
    /// the next segment. Example: a leftover of 0.1 plus a 0.3 segment gives 0.4, so two markers
    /// are placed 0.15 apart and 0.1 is returned.
    /// </summary>
    float generateNextPathPoint(Vector2 nextPoint, float length)
    {
        Vector2 dir = (nextPoint - prePathPointPosition).normalized;
        length += Vector2.Distance(initSliderPoint, nextPoint);

        while (length >= divDis)
        {
            prePathPointPosition += dir * divDis;
            // The start marker sets the counter to 1, so the markers after it go small, big, small
            // and so on.
            bool isBig = ++pathPointCounter % 2 == 1;
            generatePathPoint(prePathPointPosition, isBig);
            length -= divDis;
        }

        return length;
    }


    /// <summary>
    /// Spawns a blue marker at one third scale with sorting order 999, without the container
    /// parent.
    /// </summary>
    public void generateDashedPoint(Vector2 position)
    {
        GameObject dashedPoint = Instantiate(FixSprite.instance.SliderPathPoint);
        dashedPoint.transform.position = position;
        dashedPoint.transform.localScale = dashedPoint.transform.localScale / 3;

        dashedPoint.GetComponent<SpriteRenderer>().color = Color.blue;
        dashedPoint.GetComponent<SpriteRenderer>().sortingOrder = 999;
    }



    /// <summary>
    /// Starts at allPoints[0], or at its first neighbour when isOnEdge holds for it, then walks the
    /// branch that decidePosition picks for LeftTop. At each point the next one is whichever
    /// neighbour is not the previous point, until isOnEdge holds. If a point repeats, the path is a
    /// loop and the second branch is skipped. Otherwise the walk restarts at the start point and
    /// heads toward the neighbour the first branch did not take.
    /// </summary>
    void initSlider()
    {
        // The sprite is hidden at play because the markers now draw the path.
        GetComponent<SpriteRenderer>().enabled = false;

        bool isLoop = false;
        float length = 0;

        // Points visited by the first branch, used to detect a closed loop.
        HashSet<Vector3> sliderPath = new HashSet<Vector3>();

        Vector2[] optionalPositions;

        // 寻找开始点
        moveDir = DashedPathHelper.MoveDir.LeftTop;
        initSliderPoint = allPoints[0];
        optionalPositions = DashedPathHelper.getOptionalPositions(allPoints.ToArray(), initSliderPoint);
        Vector2 startPoint = Vector2.zero;
        if (DashedPathHelper.isOnEdge(initSliderPoint, optionalPositions[0], optionalPositions[1]))
        {

            startPoint = optionalPositions[0];
        }
        else
        {
            startPoint = allPoints[0];
        }
        initSliderPoint = startPoint;

        prePathPointPosition = initSliderPoint;
        generatePathPoint(initSliderPoint, true);
        sliderPath.Add(initSliderPoint);
        pathPointCounter = 1;
        length = 0;

        // 存储一条已生成路径
        Vector2 sliderPath1StartDir = Vector2.zero;

        // 生成第一条路线
        Vector2 initSliderPointOrigin = Vector2.zero;
        optionalPositions = DashedPathHelper.getOptionalPositions(allPoints.ToArray(), initSliderPoint);
        Vector2 nextPoint = DashedPathHelper.decidePosition(initSliderPoint, moveDir, optionalPositions[0], optionalPositions[1]);
        // 记录生成路线的初始化信息
        if (Vector2.Distance(optionalPositions[0], nextPoint) < 0.001f)
        {
            sliderPath1StartDir = optionalPositions[1];
        }
        else
        {
            sliderPath1StartDir = optionalPositions[0];
        }


        length = generateNextPathPoint(nextPoint, length);
        initSliderPointOrigin = initSliderPoint;
        initSliderPoint = nextPoint;
        sliderPath.Add(initSliderPoint);
        optionalPositions = DashedPathHelper.getOptionalPositions(allPoints.ToArray(), initSliderPoint);
        while (!DashedPathHelper.isOnEdge(initSliderPoint, optionalPositions[0], optionalPositions[1]))
        {
            // Distances under 0.001 count as the same point, to absorb float error.
            if (Vector2.Distance(optionalPositions[0], initSliderPointOrigin) < 0.001f)
            {
                nextPoint = optionalPositions[1];
            }
            else
            {
                nextPoint = optionalPositions[0];
            }
            initSliderPointOrigin = initSliderPoint;

            // 记录上一次的初始化数据
            // 当发现线段重写了， 则说明这是环线，直接返回
            if (sliderPath.Contains(nextPoint))
            {
                isLoop = true;
                break;
            }

            length = generateNextPathPoint(nextPoint, length);
            initSliderPoint = nextPoint;
            sliderPath.Add(initSliderPoint);

            optionalPositions = DashedPathHelper.getOptionalPositions(allPoints.ToArray(), initSliderPoint);
        }
        if (isLoop)
        {
            return;
        }

        // 初始化另外一条轨迹
        initSliderPoint = startPoint;
        prePathPointPosition = initSliderPoint;
        // Counter and length restart, so the second branch spaces its markers from the start
        // marker already placed.
        pathPointCounter = 1;
        length = 0;
        nextPoint = sliderPath1StartDir;
        length = generateNextPathPoint(nextPoint, length);
        initSliderPointOrigin = initSliderPoint;
        initSliderPoint = nextPoint;
        sliderPath.Add(initSliderPoint);
        optionalPositions = DashedPathHelper.getOptionalPositions(allPoints.ToArray(), initSliderPoint);
        // This branch keeps no visited set and ends only when isOnEdge holds.
        while (!DashedPathHelper.isOnEdge(initSliderPoint, optionalPositions[0], optionalPositions[1]))
        {
            if (Vector2.Distance(optionalPositions[0], initSliderPointOrigin) < 0.001f)
            {
                nextPoint = optionalPositions[1];
            }
            else
            {
                nextPoint = optionalPositions[0];
            }
            initSliderPointOrigin = initSliderPoint;

            length = generateNextPathPoint(nextPoint, length);
            initSliderPoint = nextPoint;

            optionalPositions = DashedPathHelper.getOptionalPositions(allPoints.ToArray(), initSliderPoint);
        }
    }


    void StartOnEditor()
    {
        // A zero or negative speed is replaced by the shared default from Adjustment.
        if (speed <= 0)
        {
            speed = Adjustment.instance.sliderSpeed;
        }

        pathSpriteRenderer = GetComponent<SpriteRenderer>();
        if (pathSpriteRenderer == null)
        {
            pathSpriteRenderer = gameObject.AddComponent<SpriteRenderer>();
        }
    }

    void Update()
    {
        if (Application.isEditor && !Application.isPlaying)
        {
            UpdateOnEditor();
        }
    }

    /// <summary>
    /// Runs every editor frame. It keeps the renderer's sprite in step with pathSprite and rebuilds
    /// allPoints from it, or empties allPoints when no sprite is set.
    /// </summary>
    void UpdateOnEditor()
    {
        // 如果Sprite变化了
        if (pathSpriteRenderer.sprite != pathSprite)
        {
            pathSpriteRenderer.sprite = pathSprite;
        }

        if (pathSprite != null)
        {
            deleteData();
            initPoints();
        }
        else
        {
            deleteData();
        }
    }

    void initPoints()
    {
        Vector2[] pathSpritePoints = getDashedPositionFromSprite(pathSpriteRenderer);
        allPoints.AddRange(pathSpritePoints);
    }

    void deleteData()
    {
        allPoints.Clear();
    }

    /// <summary>
    /// Adds a temporary PolygonCollider2D, which Unity shapes from the sprite, and turns each of
    /// its paths into one point. That point is the path's vertex average, moved to world space by
    /// the renderer's transform. The collider is destroyed before returning.
    /// </summary>
    public static Vector2[] getDashedPositionFromSprite(SpriteRenderer sr)
    {
        PolygonCollider2D polygonCollider = sr.gameObject.AddComponent<PolygonCollider2D>();

        Vector2[] pathPoints = new Vector2[polygonCollider.pathCount];

        for (int i = 0; i < polygonCollider.pathCount; i++)
        {
            Vector2 center = pathCenterPoint(polygonCollider.GetPath(i));
            center = polygonCollider.transform.TransformPoint(center);
            pathPoints[i] = center;
        }


        DestroyImmediate(polygonCollider);

        return pathPoints;
    }

    /// <summary>
    /// Plain average of the vertices; an empty array gives NaN from 0/0.
    /// </summary>
    public static Vector2 pathCenterPoint(Vector2[] pathPoints)
    {
        float sumX = 0;
        float sumY = 0;

        foreach (Vector2 point in pathPoints)
        {
            sumX += point.x;
            sumY += point.y;
        }

        Vector2 centerPoint = Vector2.zero;
        centerPoint.x = sumX / pathPoints.Length;
        centerPoint.y = sumY / pathPoints.Length;

        return centerPoint;
    }

    /// <summary>
    /// The set ignores duplicates. Obstacles added after go() has run are not started by it.
    /// </summary>
    public void addSliderObstacle(SliderObstacle so)
    {
        if (! sliderObstacles.Contains(so))
        {
            sliderObstacles.Add(so);
        }
    }

    public void delSliderObstacle(SliderObstacle so)
    {
        if (sliderObstacles.Contains(so))
        {
            sliderObstacles.Remove(so);
        }
    }
}
