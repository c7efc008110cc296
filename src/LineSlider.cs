/*
 * Draws a slider track from the points of its EdgeCollider2D. Each editor frame it closes the line
 * when the ends are near, copies the points into the LineRenderer and rebuilds joint sprites at
 * the corners. In play mode it sets the line's sorting and hides the collider; one frame after
 * Start it starts each registered LineSliderObstacle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class LineSlider : MonoBehaviour
{
    [Header("轨道滑块速度")]
    public float speed = 0;
    [Header("闭环（请勿修改，仅供显示参考）")]
    public bool isClosed = false;

    [Space(20), Header("非操作区域")]
    public GameObject jointSprite;
    LineRenderer lineRenderer;
    [HideInInspector]
    public EdgeCollider2D edges;

    [HideInInspector]
    HashSet<LineSliderObstacle> sliderObstacles = new HashSet<LineSliderObstacle>();

    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        edges = GetComponent<EdgeCollider2D>();

        if (Application.isEditor && !Application.isPlaying)
        {
            StartOnEditor();
        }

        if (Application.isPlaying)
        {
            initSortingLayers();
            StartCoroutine(go());

            // 游戏时关闭碰撞提示
            edges.enabled = false;
        }
    }

    void initSortingLayers()
    {
        int obstacleLayerID = SortingLayer.NameToID("Default");


        LineRenderer lr = GetComponent<LineRenderer>();
        if (lr != null)
        {
            lr.sortingLayerID = obstacleLayerID;
            lr.sortingOrder = 16;
        }
    }

    public IEnumerator go()
    {
        yield return 0;
        foreach (LineSliderObstacle so in sliderObstacles)
        {
            so.correctPosition();
            so.beginMove();
        }
    }


    void StartOnEditor()
    {
        if (speed <= 0)
        {
            speed = Adjustment.instance.sliderSpeed;
        }
    }

    void Update()
    {
        if (Application.isEditor && !Application.isPlaying)
        {
            UpdateOnEditor();
        }
    }

    void UpdateOnEditor()
    {
        fixHeadTail();
        updatePath();
    }

    void updatePath()
    {
        // Joints are found by name, so the jointSprite prefab's name must contain LineSliderJoint,
        // or its clones would pile up every frame.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Transform t = transform.GetChild(i);
            if (t.name.Contains("LineSliderJoint"))
            {
                DestroyImmediate(t.gameObject);
            }
        }

        lineRenderer.SetVertexCount(edges.points.Length);
        List<Vector3> points = new List<Vector3>();
        for (int i = 0; i < edges.points.Length; i++)
        {
            points.Add(edges.points[i]);
        }
        lineRenderer.SetPositions(points.ToArray());

        // Joints go on interior points only; a closed line's ends coincide, so one joint is added
        // at point 0.
        for (int i = 1; i < edges.points.Length - 1; i++)
        {
            // Instantiate sprite
            GameObject go = Instantiate(jointSprite, transform);
            go.transform.localPosition = edges.points[i];
            go.transform.localScale = Vector3.one * 1.75f;
        }

        if (isClosed)
        {
            GameObject go = Instantiate(jointSprite, transform);
            go.transform.localPosition = edges.points[0];
            go.transform.localScale = Vector3.one * 1.75f;
        }
    }

    void fixHeadTail()
    {
        // With more than three points and ends under 5 units apart in collider space, the last
        // point is snapped onto the first. Example: ends at (0,0) and (3,0) are 3 apart, so the
        // end moves to (0,0).
        if (edges.pointCount > 3)
        {
            if (Vector2.Distance(edges.points[0], edges.points[edges.pointCount - 1]) < 5)
            {
                // points returns a copy, so the edited array must be assigned back.
                Vector2[] modifiedPoints = edges.points;
                modifiedPoints[edges.pointCount - 1] = modifiedPoints[0];
                edges.points = modifiedPoints;

                isClosed = true;
            }
            else
            {
                isClosed = false;
            }
        }
        else
        {
            isClosed = false;
        }
    }


    /// <summary>
    /// An obstacle must register before go() runs, one frame after Start, for go() to start it.
    /// </summary>
    public void addSliderObstacle(LineSliderObstacle lso)
    {
        if (!sliderObstacles.Contains(lso))
        {
            sliderObstacles.Add(lso);
        }
    }
}
