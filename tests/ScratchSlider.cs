using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchSlider
{
    ITestOutputHelper o; public ScratchSlider(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Walk()
    {
        GameSkinManager.obstacleSkin = GameSkinManager.ObstacleSkinConfig[1];
        GameObject fs = new GameObject("FixSprite");
        fs.AddComponent<FixSprite>().SliderPathPoint = EngineHost.Template(() => { var g = new GameObject("dot"); g.AddComponent<SpriteRenderer>(); return g; });
        GameObject s = new GameObject("slider");
        s.AddComponent<SpriteRenderer>();
        GameSlider gs = s.AddComponent<GameSlider>();
        gs.speed = 1;
        // an L-shaped path, shuffled
        var pts = new List<Vector2>();
        for (int i = 0; i <= 6; i++) pts.Add(new Vector2(i * 0.15f, 0));
        for (int i = 1; i <= 4; i++) pts.Add(new Vector2(0.9f, i * 0.15f));
        var sh = new List<Vector2> { pts[5], pts[0], pts[9], pts[2], pts[10], pts[1], pts[7], pts[3], pts[8], pts[4], pts[6] };
        gs.allPoints.AddRange(sh);
        typeof(GameSlider).GetMethod("initSlider", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(gs, null);
        var c = GameObject.Find("PathPointContainer");
        o.WriteLine("dots " + c.transform.childCount);
        for (int i = 0; i < c.transform.childCount; i++) o.WriteLine(c.transform.GetChild(i).position.ToString());
        GameObject b = new GameObject("so");
        b.transform.position = new Vector3(0.3f, 0.05f, 0);
        b.AddComponent<BoxCollider2D>(); b.AddComponent<Rigidbody2D>();
        var so = b.AddComponent<SliderObstacle>();
        so.slider = gs; so.pointFlag1 = new GameObject("f1"); so.pointFlag2 = new GameObject("f2");
        so.moveDir = DashedPathHelper.MoveDir.RightBottom;
        EngineHost.Step();
        so.correctPosition(); so.beginMove();
        for (int i = 0; i < 200; i++) { EngineHost.Step(); if (i % 6 == 0) o.WriteLine(b.transform.position.ToString()); }
    }
}
