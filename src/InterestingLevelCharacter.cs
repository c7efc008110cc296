/*
 * Ball for a bonus level. It copies the inspector mass, friction, bounciness and radius onto its
 * body, collider and physics material, once at play start and every frame in the editor. It raises
 * the character-meets-target event on each collision with a Target-tagged object.
 */
using UnityEngine;
using EasyMessageSystem;

[ExecuteInEditMode]
public class InterestingLevelCharacter : MonoBehaviour {

    [Header("球的图片")]
    public Sprite characterImg;

    [Header("球的半径")]
    public float radius;

    [Header("球的质量")]
    public float mass;

    [Header("球的摩擦力")]
    public float friction;

    [Header("球的弹性")]
    public float bounciness;

    [Space(20)]
    [Header("非操作区域")]
    public PhysicsMaterial2D physicsMaterial2D;

    private SpriteRenderer spriteRenderer;
    private CircleCollider2D circleCollider2D;
    private Rigidbody2D rigidbody2D;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        circleCollider2D = GetComponent<CircleCollider2D>();
        rigidbody2D = GetComponent<Rigidbody2D>();
    }

    void Start () {
        // A fixed order of 16 draws the ball above lower-ordered sprites on the same layer.
        spriteRenderer.sortingOrder = 16;

        if (Application.isPlaying)
        {
            enableConfig();
        }
    }

    void Update()
    {
        if (Application.isEditor && !Application.isPlaying)
        {
            UpdateInEditor();
        }
    }

    private void UpdateInEditor()
    {
        spriteRenderer.sprite = characterImg;
        enableConfig();
    }

    private void enableConfig()
    {
        rigidbody2D.mass = mass;
        // Friction and bounciness are written into the assigned material itself, so every collider
        // sharing that material sees the new values.
        physicsMaterial2D.friction = friction;
        physicsMaterial2D.bounciness = bounciness;
        circleCollider2D.radius = radius;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if("Target".Equals(other.gameObject.tag))
        {
            EventManager.instance.notify("character_meet_targer", null);
        }
    }
}
