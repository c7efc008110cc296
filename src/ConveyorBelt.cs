/*
 * Lays out a conveyor-belt obstacle from inspector values. It clamps the length, scales the object
 * and stretches the outline sprite and both belt colliders. It places the end rollers and passes
 * speed, direction and decay to the child belt pieces. In play mode, Awake builds a physics
 * material and Start then applies the layout once, recolors the outline and puts every sprite on
 * one sorting layer. In edit mode, Update reapplies the layout every frame, so inspector edits
 * show at once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ConveyorBelt : MonoBehaviour
{

    [Header("摩擦力")]
    public float friction;

    [Header("弹性")]
    public float bounciness;

    [Header("速度")]
    public float conveyorBeltSpeed = 0;

    [Header("大小")]
    public float conveyorBeltSize;

    [Header("长度")]
    public float conveyorBeltLength;

    [Header("速度衰减系数（当主球方向与传送带速度方向不一致时有效）")]
    public float decay;

    [Header("是否反向")]
    public bool inverted = false;

    [Space(20)]
    [Header("非操作区域")]
    public SpriteRenderer outline;

    public ConveyorBeltSquare outlineTop;
    public ConveyorBeltSquare outlineBottom;

    public ConveyorBeltCircle leftCircle;
    public ConveyorBeltCircle rightCircle;

    /// <summary>
    /// This is created only in play mode, in Awake, so it exists before Start assigns it to the
    /// colliders; in edit mode it stays null.
    /// </summary>
    private PhysicsMaterial2D physicsMaterial2D;

    //最小长度
    public const float originConveyorBeltLength = 2;

    //左右边缘
    public const float conveyorBeltLeftAndRightPadding = 0.4f;

    private void Awake()
    {
        if (Application.isPlaying)
        {
            physicsMaterial2D = new PhysicsMaterial2D("ConveyorBeltPhysicsMaterial2D");
            physicsMaterial2D.friction = friction;
            physicsMaterial2D.bounciness = bounciness;
        }
    }

    void Start()
    {
        if (Application.isPlaying)
        {
            updateConfig();

            outline.color = GameSkinManager.getObstacleColor(ObstacleType.ConveyorBelt);

            initSortingLayers();
        }
    }
    
    private void initSortingLayers()
    {
        var layerId = SortingLayer.NameToID("CommonObstacle");
        // A zero offset keeps each renderer's existing sorting order and changes only its layer.
        int offset = 0;

        SpriteRenderer selfRenderer = this.GetComponent<SpriteRenderer>();
        if (selfRenderer != null)
        {
            selfRenderer.sortingLayerID = layerId;
            selfRenderer.sortingOrder += offset;
        }

        // The array includes this object's own renderer and inactive children, so hidden parts
        // also get the layer.
        SpriteRenderer[] renderers = this.GetComponentsInChildren<SpriteRenderer>(true);
        foreach (var render in renderers)
        {
            render.sortingLayerID = layerId;
            render.sortingOrder += offset;
        }
    }

    void Update()
    {
        if (!Application.isPlaying)
        {
            updateConfig();
        }
    }

    private void updateConfig()
    {
        // A length below the 2-unit minimum is clamped and written back to the field, so the
        // inspector shows the corrected value.
        if (conveyorBeltLength < originConveyorBeltLength)
        {
            conveyorBeltLength = originConveyorBeltLength;
        }

        outlineTop.decay = decay;
        outlineBottom.decay = decay;

        // 设置大小
        transform.localScale = Vector3.one * conveyorBeltSize;

        // 设置描边的长度
        Vector2 outlineSize = outline.size;
        outlineSize.x = conveyorBeltLength;
        outline.size = outlineSize;

        // 上描边
        BoxCollider2D outlineTopBc2d = outlineTop.GetComponent<BoxCollider2D>();
        Vector2 outlineTopBc2dSize = outlineTopBc2d.size;
        // Each belt collider loses 0.4 at each end, so a length of 4 gives a collider width of
        // 3.2.
        outlineTopBc2dSize.x = conveyorBeltLength - conveyorBeltLeftAndRightPadding * 2;
        outlineTopBc2d.size = outlineTopBc2dSize;
        outlineTopBc2d.sharedMaterial = physicsMaterial2D;

        // 下描边
        BoxCollider2D outlineBottomBc2d = outlineBottom.GetComponent<BoxCollider2D>();
        Vector2 outlineBottomBc2dSize = outlineBottomBc2d.size;
        outlineBottomBc2dSize.x = conveyorBeltLength - conveyorBeltLeftAndRightPadding * 2;
        outlineBottomBc2d.size = outlineBottomBc2dSize;
        outlineBottomBc2d.sharedMaterial = physicsMaterial2D;

        // 两侧圆柱半径没有发生变化，半径大小为0.5
        leftCircle.GetComponent<CircleCollider2D>().sharedMaterial = physicsMaterial2D;
        rightCircle.GetComponent<CircleCollider2D>().sharedMaterial = physicsMaterial2D;

        // 设置两端圆的坐标信息
        leftCircle.transform.localPosition = new Vector2(
            -0.5f - (conveyorBeltLength - originConveyorBeltLength) / 2, 0);
        // Each roller sits 0.5 from center at the minimum length, plus half of any extra length,
        // mirrored on the left. A length of 4 gives x = 1.5 here and -1.5 for the left roller.
        rightCircle.transform.localPosition = new Vector2(
            0.5f + (conveyorBeltLength - originConveyorBeltLength) / 2, 0);

        // 传送带
        outlineTop.speed = conveyorBeltSpeed;
        outlineTop.inverted = inverted;

        outlineBottom.speed = conveyorBeltSpeed;
        // The bottom piece gets the opposite flag, so its surface runs opposite to the top one, as
        // on a looped belt.
        outlineBottom.inverted = !inverted;
        
        // 应用到两侧圆柱 
        int direction = 1;
        if(inverted)
        {
            direction = -1;
        }
        // Both rollers get the same signed speed, which is negated when inverted, so they turn the
        // same way.
        leftCircle.speed = conveyorBeltSpeed * direction;
        rightCircle.speed = conveyorBeltSpeed * direction;
    }
}
