/*
 * Sizes a spring obstacle and prepares it for play. In edit mode each frame scales it by size and
 * stretches the texture and background to length. It fits the collider to the background and
 * connects the fixed joint to targetRigidbody2D, switching the collider's body between kinematic
 * and dynamic. At play start the collider's body gets continuous collision detection and mass 10,
 * and every sprite moves to the CommonObstacle sorting layer, 16 orders higher.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpringObstacle : MonoBehaviour {

    [Header("长度")]
    public float length;

    [Header("大小")]
    public float size;

    [Header("吸附对象")]
    public Rigidbody2D targetRigidbody2D;

    [Space(20)]
    [Header("非操作区域")]
    public BoxCollider2D boxCollider2D;
    public SpriteRenderer texture;
    public SpriteRenderer bg;
    public FixedJoint2D fixedJoint2D;

    // Use this for initialization
    void Start () {
        // Continuous detection checks the whole move each step, so fast bodies are less likely to
        // pass through the spring.
        boxCollider2D.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        boxCollider2D.GetComponent<Rigidbody2D>().mass = 10;


        initSortingLayers();
    }

    void initSortingLayers()
    {
        if (Application.isPlaying)
        {
            int layer = SortingLayer.NameToID("CommonObstacle");
            int order = 16;

            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if(sr != null)
            {
                sr.sortingLayerID = layer;
                // Adds rather than overwrites: a sprite at order 3 ends at 19, so the parts keep
                // their order relative to each other.
                sr.sortingOrder += order; 
            }


            // Includes inactive children, so parts that are shown later are already sorted; the
            // root renderer, also found here, is shifted once, above.
            SpriteRenderer[] allSprite = GetComponentsInChildren<SpriteRenderer>(true);
            foreach(SpriteRenderer s in allSprite)
            {
                if (s == sr) continue;
                s.sortingLayerID = layer;
                s.sortingOrder += order;
            }
        }
        
    }

    // Update is called once per frame
    void Update () {

        if (Application.isEditor && !Application.isPlaying)
        {
            UpdateOnEditor();
        }
    }

    void UpdateOnEditor() {
        // Example: size 2 gives a scale of (2, 2, 2).
        transform.localScale = Vector3.one * size;
        Vector2 temp = texture.size;
        temp.x = length;
        texture.size = temp;

        temp = bg.size;
        temp.x = length;
        bg.size = temp;

        // Copied after bg has been resized, so the collider matches the new length.
        boxCollider2D.size = bg.size;

        fixedJoint2D.connectedBody = targetRigidbody2D;

        // With no attached body the joint holds nothing, so the spring is made kinematic and
        // forces do not move it.
        if (targetRigidbody2D == null)
        {
            boxCollider2D.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        }
        else {
            boxCollider2D.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }
        
    }

}
