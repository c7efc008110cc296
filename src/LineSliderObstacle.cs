using UnityEngine;

/// <summary>
/// Twin of SliderObstacle on a LineSlider: runs along the line's points at the line's speed,
/// turning at an end, or going round when the line is closed. Play mode only.
/// </summary>
public class LineSliderObstacle : Obstacle
{
    [Space(20)]
    [Header("滑块所属轨道")]
    public LineSlider lineSlider;

    Quaternion rotation;
    bool canMove = false;
    // World positions of the line's points, taken when the obstacle is snapped on.
    Vector2[] path;
    int nextIndex;
    int step = 1;

    public void Start()
    {
        base.Start();

        lineSlider.addSliderObstacle(this);
        rotation = transform.rotation;

        // As SliderObstacle.fix: heavy, dynamic and without gravity, so it pushes the ball aside.
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        GetComponent<Collider2D>().sharedMaterial = Adjustment.instance.sliderObstaclePhysicsMaterial2D;
        body.sharedMaterial = Adjustment.instance.sliderObstaclePhysicsMaterial2D;
        body.bodyType = RigidbodyType2D.Dynamic;
        body.mass = 9999f;
        body.gravityScale = 0;
    }

    void Update()
    {
        base.Update();
        transform.rotation = rotation;
    }

    void FixedUpdate()
    {
        if (canMove == false)
        {
            return;
        }

        float distance = lineSlider.speed * Time.fixedDeltaTime;
        Vector2 from = transform.position;
        // Passes every point nearer than the distance left, turning or wrapping on the way.
        while (distance > Vector2.Distance(from, path[nextIndex]))
        {
            distance -= Vector2.Distance(from, path[nextIndex]);
            from = path[nextIndex];
            calNextIndex();
        }

        GetComponent<Rigidbody2D>().MovePosition(from + (path[nextIndex] - from).normalized * distance);
    }

    void calNextIndex()
    {
        if (lineSlider.isClosed)
        {
            // The last point repeats the first, so the index just wraps.
            nextIndex = (nextIndex + step + path.Length) % path.Length;
            return;
        }
        if (nextIndex + step < 0 || nextIndex + step >= path.Length)
        {
            step = -step;
        }
        nextIndex += step;
    }

    /// <summary>
    /// Snaps onto the nearest point of the line and heads for the later end of that segment.
    /// </summary>
    public void correctPosition()
    {
        Vector2[] points = lineSlider.edges.points;
        path = new Vector2[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            path[i] = lineSlider.transform.TransformPoint(points[i]);
        }

        Vector2 position = transform.position;
        Vector2 snapped = position;
        float minDis = float.MaxValue;
        for (int i = 0; i < path.Length - 1; i++)
        {
            Vector2 segment = path[i + 1] - path[i];
            float t = Vector2.Dot(position - path[i], segment) / Vector2.Dot(segment, segment);
            Vector2 p = path[i] + segment * (t < 0 ? 0 : t > 1 ? 1 : t);
            if (Vector2.Distance(position, p) < minDis)
            {
                minDis = Vector2.Distance(position, p);
                snapped = p;
                nextIndex = i + 1;
            }
        }
        transform.position = snapped;
        step = 1;
    }

    public void beginMove()
    {
        canMove = true;
    }
}
