using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's pen. A press starts a stroke while ink remains, holding adds points at least
/// minDistance apart until the ink runs out, and the release turns a stroke of two or more points
/// into a falling line in the level. newVerticies keeps the world points of the last stroke until
/// the next press, since GameController and InkController read it on release.
/// </summary>
public class DrawingManager : MonoBehaviour
{
    public float minDistance = 0.1f;
    public float lineWidth = 0.1f;
    public Material lineMaterial;

    [HideInInspector]
    public List<Vector2> newVerticies = new List<Vector2>();

    /// <summary>
    /// Whether the current press may draw: ink for a segment was left when it began.
    /// </summary>
    [HideInInspector]
    public bool canDraw;

    private InputHelper inputHelper = new InputHelper();
    private LineRenderer line;
    private List<Vector2> localPoints = new List<Vector2>();
    private bool isDrawing;

    void Awake()
    {
        inputHelper.onTouchDown = onTouchDown;
        inputHelper.onTouchMove = onTouchMove;
        inputHelper.onTouchUp = onTouchUp;
    }

    void Update()
    {
        inputHelper.mouseInput();
        inputHelper.touchInput();
    }

    void OnDisable()
    {
        finishLine();
    }

    private void onTouchDown(Vector3 position)
    {
        newVerticies.Clear();
        InkController ink = GameController.instance.inkController;
        // Ink for at least one segment; a stroke cut at the limit leaves a rounding rest.
        canDraw = ink.limitInk - ink.usedInk >= InkHelper.drawingManagerLineToInk(minDistance);
        if (!canDraw)
        {
            return;
        }

        GameObject go = new GameObject("Line");
        go.tag = "Line";
        go.transform.SetParent(GameController.instance.currentLevel.transform, false);
        line = go.AddComponent<LineRenderer>();
        line.useWorldSpace = false;
        line.startWidth = lineWidth;
        line.endWidth = lineWidth;
        line.sharedMaterial = lineMaterial;
        localPoints.Clear();
        isDrawing = true;
        addPoint(position);
    }

    private void onTouchMove(Vector3 position)
    {
        if (!isDrawing)
        {
            return;
        }

        Vector2 last = newVerticies[newVerticies.Count - 1];
        Vector2 point = position;
        float step = Vector2.Distance(last, point);
        if (step < minDistance)
        {
            return;
        }

        InkController ink = GameController.instance.inkController;
        float restInk = ink.limitInk - ink.usedInk - InkHelper.drawingManagerLineToInk(InkHelper.getPointsLength(newVerticies));
        float stepInk = InkHelper.drawingManagerLineToInk(step);
        if (stepInk >= restInk)
        {
            // The stroke ends where the ink runs out.
            point = last + (point - last) * (restInk / stepInk);
            isDrawing = false;
        }
        addPoint(point);
    }

    private void onTouchUp(Vector3 position)
    {
        finishLine();
    }

    private void addPoint(Vector2 point)
    {
        newVerticies.Add(point);
        Vector2 local = line.transform.InverseTransformPoint(point);
        localPoints.Add(local);
        line.positionCount = localPoints.Count;
        line.SetPosition(localPoints.Count - 1, local);
    }

    private void finishLine()
    {
        if (line == null)
        {
            return;
        }

        if (localPoints.Count >= 2)
        {
            line.gameObject.AddComponent<EdgeCollider2D>().points = localPoints.ToArray();
            line.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }
        else
        {
            Destroy(line.gameObject);
        }
        line = null;
        isDrawing = false;
    }
}
