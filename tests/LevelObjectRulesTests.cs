/*
 * Checks the dotted-path helper's rules for neighbours, path ends and choosing between two
 * candidate points, then builds a line slider and an obstacle by hand and steps the engine to see
 * how far the obstacle has travelled along an open line and a closed one. Each slider test creates
 * its two objects through slideOn and removes both through clear, so nothing it builds outlives
 * the test.
 */
using UnityEngine;
using Xunit;

public class LevelObjectRulesTests
{
    /// <summary>
    /// Four dots 0.15 apart on the x axis: dots[0] and dots[3] are the ends, dots[1] and dots[2]
    /// the inner points.
    /// </summary>
    static readonly Vector2[] dots = { new Vector2(0, 0), new Vector2(0.15f, 0), new Vector2(0.3f, 0), new Vector2(0.45f, 0) };

    [Fact]
    public void PathNeighboursAndEnds()
    {
        Vector2[] end = DashedPathHelper.getOptionalPositions(dots, dots[0]);
        Assert.Equal(dots[1], end[0]);
        Assert.Equal(dots[2], end[1]);
        Assert.True(DashedPathHelper.isOnEdge(dots[0], end[0], end[1]));

        // An inner dot's options are its two neighbours, in an order the test leaves open, hence
        // Contains rather than index checks.
        Vector2[] inner = DashedPathHelper.getOptionalPositions(dots, dots[1]);
        Assert.Contains(dots[0], inner);
        Assert.Contains(dots[2], inner);
        Assert.False(DashedPathHelper.isOnEdge(dots[1], inner[0], inner[1]));
        // A right-angled corner is no end.
        Assert.False(DashedPathHelper.isOnEdge(dots[3], dots[2], dots[3] + new Vector2(0, 0.15f)));

        // All three cases expect the last argument back; the pairs differ in whether that
        // candidate lies left, right or above the first point.
        Assert.Equal(dots[0], DashedPathHelper.decidePosition(dots[1], DashedPathHelper.MoveDir.Default, dots[2], dots[0]));
        Assert.Equal(dots[2], DashedPathHelper.decidePosition(dots[1], DashedPathHelper.MoveDir.RightBottom, dots[0], dots[2]));
        Vector2 top = new Vector2(0, 1), bottom = new Vector2(0.1f, 0);
        Assert.Equal(top, DashedPathHelper.decidePosition(Vector2.zero, DashedPathHelper.MoveDir.LeftTop, bottom, top));
    }

    /// <summary>
    /// Builds a speed-2 slider from the given edge points and an obstacle at start; two frames let
    /// both components start, after which the tests expect the obstacle pulled onto the line.
    /// </summary>
    static GameObject slideOn(Vector2[] line, bool closed, Vector3 start)
    {
        GameSkinManager.obstacleSkin = GameSkinManager.ObstacleSkinConfig[1];
        GameObject lineObject = new GameObject("LineSlider");
        lineObject.AddComponent<EdgeCollider2D>().points = line;
        LineSlider lineSlider = lineObject.AddComponent<LineSlider>();
        lineSlider.speed = 2;
        lineSlider.isClosed = closed;

        GameObject block = new GameObject("LineSliderObstacle");
        block.transform.position = start;
        block.AddComponent<SpriteRenderer>();
        block.AddComponent<BoxCollider2D>();
        block.AddComponent<Rigidbody2D>();
        block.AddComponent<LineSliderObstacle>().lineSlider = lineSlider;
        EngineHost.Step();
        EngineHost.Step();
        return block;
    }

    [Fact]
    public void LineSliderTurnsAtAnEnd()
    {
        // The start (1, 0.3) lies 0.3 above the segment, so the obstacle should land at (1, 0).
        GameObject block = slideOn(new[] { new Vector2(0, 0), new Vector2(2, 0) }, false, new Vector3(1, 0.3f, 0));
        Assert.Equal(new Vector3(1, 0, 0), block.transform.position);
        // 1.5 units: 1 to the end at x = 2, then 0.5 back.
        EngineHost.Run(0.75f);
        Assert.InRange(block.transform.position.x, 1.4f, 1.6f);
        Assert.Equal(0, block.transform.position.y);
        clear(block);
    }

    [Fact]
    public void LineSliderGoesRoundAClosedLine()
    {
        // The last point repeats the first, so the square's perimeter is 4 units; the start (0.5,
        // -0.2) sits just under the bottom edge.
        Vector2[] square = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1), new Vector2(0, 0) };
        GameObject block = slideOn(square, true, new Vector3(0.5f, -0.2f, 0));
        // 5 units from (0.5, 0): once round and up to (1, 0.5).
        EngineHost.Run(2.5f);
        Assert.InRange(block.transform.position.x, 0.99f, 1.01f);
        Assert.InRange(block.transform.position.y, 0.4f, 0.6f);
        clear(block);
    }

    /// <summary>
    /// Destroys the line the obstacle rides as well as the obstacle, since slideOn created both.
    /// </summary>
    static void clear(GameObject block)
    {
        Object.DestroyImmediate(block.GetComponent<LineSliderObstacle>().lineSlider.gameObject);
        Object.DestroyImmediate(block);
    }
}
