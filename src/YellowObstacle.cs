/*
 * Yellow obstacle whose physics are taken from the shared Adjustment settings. At start it is
 * tagged "YellowObstacle" and moved to the CommonObstacle sorting layer with its order unchanged.
 * In edit mode each frame reapplies mass and angular drag, unless the shape is Broken.
 */
using UnityEngine;

[ExecuteInEditMode]
public class YellowObstacle : Obstacle
{


    Rigidbody2D rigidbody2D;

    void Awake() {
        // Cached in Awake, which also runs in edit mode, before Update first calls config.
        rigidbody2D = GetComponent<Rigidbody2D>();
    }

	// Use this for initialization
	void Start () {
        base.Start();
        gameObject.tag = "YellowObstacle";

        initSortingLayers();
    }

    void initSortingLayers()
    {
        if (Application.isPlaying)
        {
            int layer = SortingLayer.NameToID("CommonObstacle");
            // Zero leaves each renderer's order as it was; only the layer changes.
            int order = 0;

            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if (sr != null)
            {
                sr.sortingLayerID = layer;
                sr.sortingOrder += order;
            }

            MeshRenderer mr = GetComponent<MeshRenderer>();
            if(mr != null)
            {
                mr.sortingLayerID = layer;
                mr.sortingOrder += order;
            }
        }

    }

    void Update()
    {
        base.Update();

        if (Application.isEditor && !Application.isPlaying)
        {
            config();
        }
    }

    void setMass() {
        // Reads the mass the body reports with auto mass on, then scales it. Example: 1.5 with
        // factor 2 gives 3. Starting from the auto value each time keeps repeated calls from
        // compounding.
        rigidbody2D.useAutoMass = true;
        float tempMass = rigidbody2D.mass;
        rigidbody2D.useAutoMass = false;
        rigidbody2D.mass = tempMass * Adjustment.instance.yellowObstacleMass;
    }

    void setAngularDrag() {
        rigidbody2D.angularDrag = Adjustment.instance.yellowAngularDrag;
    }

    public void config() {
        if (shape != Shape.Broken)
        {
            setMass();
            setAngularDrag();
        }
    }

}
