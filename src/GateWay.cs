/*
 * Links a pair of portal children: a ball entering one is hidden and moved to the other's spawn
 * point. After hideTime it is relaunched along that portal's right axis at the speed it came in
 * with. Start and the editor Update choose which of four colour variant children is shown and set
 * each portal's z rotation. Child roles are fixed by index, with the variants at 3 to 6 and the
 * gush at 7. Entry arrives through GatewayObstacle.FrontEdgeDetectBall calling TransformCharacter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class GateWay : MonoBehaviour
{
    [Space(20), Header("进入传送门后的隐藏时间")]
    public float hideTime;

    [Header("传送门颜色")]
    public GateColor gateColor;

    [Header("传送门1旋转角度"), Range(0, 360)]
    public float GateWay1Rotation;

    [Header("传送门2旋转角度"), Range(0, 360)]
    public float GateWay2Rotation;

    private GameObject[] Gush;  //传送门喷的气，控制其颜色

    List<GatewayObstacle> gateways = new List<GatewayObstacle>();
    private GateColor currentColor;
    private const int GATE_COLOR_COUNT = 4;
    /// <summary>
    /// Speed of the last ball that entered, read back when the coroutine relaunches it.
    /// </summary>
    private float ballVelocity;

    void Start()
    {
        // Every sprite under the pair draws on the GateWay sorting layer.
        SpriteRenderer[] images = this.gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer image in images)
        {
            image.sortingLayerID = SortingLayer.NameToID("GateWay");
        }

        currentColor = gateColor;
        Gush = new GameObject[2];
        // Expects exactly two children, since Gush has two slots and the rotations below address
        // children 0 and 1.
        for (int i = 0; i < transform.childCount; i++)
        {
            gateways.Add(transform.GetChild(i).GetComponent<GatewayObstacle>());
            ActiveTargetGate(transform.GetChild(i).gameObject, currentColor);
            Gush[i] = transform.GetChild(i).GetChild(7).gameObject;      //第八个节点已经固定死了
        }
        // Tints the first three children of each gush with the configured colour.
        for(int j = 0; j < 3; j++)
        {
            Gush[0].transform.GetChild(j).GetComponent<SpriteRenderer>().color = correspondColor(gateColor);
            Gush[1].transform.GetChild(j).GetComponent<SpriteRenderer>().color = correspondColor(gateColor);
        }
        foreach (GatewayObstacle go in gateways)
        {
            GameObject obs = go.gameObject;
            // Resets the two children of each colour variant (children 3 to 6) to unit scale.
            for(int i = 3; i <= 6; i++)
            {
                for(int j = 0; j < 2; j++)
                {
                    obs.transform.GetChild(i).GetChild(j).transform.localScale = Vector3.one;
                }
            }
        }
        Vector3 euler = transform.GetChild(0).transform.eulerAngles;
        euler.z = GateWay1Rotation;
        transform.GetChild(0).transform.eulerAngles = euler;

        euler = transform.GetChild(1).transform.eulerAngles;
        euler.z = GateWay2Rotation;
        transform.GetChild(1).transform.eulerAngles = euler;
    }
    

    /// <summary>
    /// Maps each GateColor to a fixed colour; any value not listed falls back to white.
    /// </summary>
    private Color32 correspondColor(GateColor color)
    {
        Color32 col = new Color32();
        switch (color)
        {
            case GateColor.Blue:
                col = new Color32(0x02, 0x42, 0xFF, 0xFF);
                break;
            case GateColor.Green:
                col = new Color32(0x00, 0x7C, 0x1D, 0xFF);
                break;
            case GateColor.Purple:
                col = new Color32(0x4E, 0x04, 0x81, 0xFF);
                break;
            case GateColor.Yellow:
                col = new Color32(0xFF, 0x6F, 0x08, 0xFF);
                break;
            default:
                col = Color.white;
                break;
        }

        return col;
    }
    void Update()
    {
        // In the editor the variant is reapplied only when gateColor changes, while the rotations
        // are reapplied every frame.
        if(Application.isEditor && !Application.isPlaying)
        {
            if (currentColor != gateColor)
            {
                currentColor = gateColor;
                foreach (GatewayObstacle go in gateways)
                {
                    ActiveTargetGate(go.gameObject, currentColor);
                }
            }
            ChangeRotation();
        }
    }


    private void ChangeRotation()
    {
        Vector3 euler = transform.GetChild(0).transform.eulerAngles;
        euler.z = GateWay1Rotation;
        transform.GetChild(0).transform.eulerAngles = euler;

        euler = transform.GetChild(1).transform.eulerAngles;
        euler.z = GateWay2Rotation;
        transform.GetChild(1).transform.eulerAngles = euler;

        Debug.Log(transform.GetChild(1).transform.right);
    }

    private void ActiveTargetGate(GameObject obstacle, GateColor gateColor)
    {
        // Turns all four variants off and turns back on the one at 3 plus the enum's numeric
        // value; a value outside 0 to 3 leaves none shown.
        for(int i = 0; i < GATE_COLOR_COUNT; i++)
        {
            obstacle.transform.GetChild(3 + i).gameObject.SetActive(false);
            if (i == (int)gateColor)
            {
                obstacle.transform.GetChild(3 + i).gameObject.SetActive(true);
            }
        }
    }

    public void TransformCharacter(GameObject character, GatewayObstacle gatewayObstacle)
    {
        ballVelocity = character.GetComponent<Rigidbody2D>().velocity.magnitude;

        GatewayObstacle target = null;
        // The target is the last portal in the list that is not the entered one, which with two
        // portals is the other one.
        foreach (GatewayObstacle go in gateways)
        {
            if (go != gatewayObstacle)
            {
                target = go;
            }
        }
        StartCoroutine(TransformAndHide(character, target));

        gatewayObstacle.PlayGetInAni();
    }

    IEnumerator TransformAndHide(GameObject character, GatewayObstacle target)
    {
        Vector3 originScale = character.transform.localScale;

        // The ball is hidden by zero scale, its collider switched off and its body out of the
        // simulation, so nothing hits it and it does not fall while it waits at the target spawn point.
        character.transform.localScale = Vector3.zero;
        character.GetComponent<CircleCollider2D>().enabled = false;
        character.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        character.GetComponent<Rigidbody2D>().simulated = false;
        character.transform.position = target.spawnPoint.position;

        yield return new WaitForSeconds(hideTime);

        // After the wait, the exit animation plays and scale, collider and simulation are
        // restored.
        target.PlayGetOutAni();

        character.transform.localScale = originScale;
        character.GetComponent<CircleCollider2D>().enabled = true;
        character.GetComponent<Rigidbody2D>().simulated = true;

        // The exit direction comes only from the target's rotation; the ball's incoming direction
        // is not used.
        Vector2 dir = target.gameObject.transform.right;
        character.GetComponent<Rigidbody2D>().velocity = dir.normalized * ballVelocity;
    }
}
