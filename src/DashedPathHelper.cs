using UnityEngine;

/// <summary>
/// Neighbour rules on a dotted path given as roughly evenly spaced dash centres.
/// </summary>
public static class DashedPathHelper
{
    public enum MoveDir
    {
        Default,
        LeftTop,
        RightBottom
    }

    /// <summary>
    /// The two points nearest to current (current itself left out), nearest first.
    /// </summary>
    public static Vector2[] getOptionalPositions(Vector2[] allPoints, Vector2 current)
    {
        Vector2[] nearest = new Vector2[2];
        float dis0 = float.MaxValue;
        float dis1 = float.MaxValue;
        foreach (Vector2 point in allPoints)
        {
            float dis = Vector2.Distance(point, current);
            if (dis < 0.001f)
            {
                continue;
            }
            if (dis < dis0)
            {
                nearest[1] = nearest[0];
                dis1 = dis0;
                nearest[0] = point;
                dis0 = dis;
            }
            else if (dis < dis1)
            {
                nearest[1] = point;
                dis1 = dis;
            }
        }
        return nearest;
    }

    /// <summary>
    /// At an end of the path both nearest points lie on the same side of current, nearly in a line
    /// (under 60 degrees apart), so a right-angled corner is not taken for an end.
    /// </summary>
    public static bool isOnEdge(Vector2 current, Vector2 a, Vector2 b)
    {
        return Vector2.Dot((a - current).normalized, (b - current).normalized) > 0.5f;
    }

    /// <summary>
    /// LeftTop (and Default) gives the left one of a and b, or the top one when they lie more
    /// vertically; RightBottom gives the other.
    /// </summary>
    public static Vector2 decidePosition(Vector2 current, MoveDir dir, Vector2 a, Vector2 b)
    {
        Vector2 d = b - a;
        bool aIsLeftTop = d.x * d.x >= d.y * d.y ? a.x < b.x : a.y > b.y;
        return (dir == MoveDir.RightBottom) == aIsLeftTop ? b : a;
    }
}
