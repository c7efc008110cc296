/*
 * Runs the base Obstacle start and update logic; in play mode only, it also moves its sprite and
 * mesh renderers onto the CommonObstacle sorting layer.
 */
using UnityEngine;

// 可击碎型障碍物（一击毁灭）
[ExecuteInEditMode]
public class GreenObstacle : Obstacle
{

    public void Start()
    {
        base.Start();

        if (Application.isPlaying)
        {
            initSortingLayers();
        }
    }

    void initSortingLayers()
    {
        int obstacleLayerID = SortingLayer.NameToID("CommonObstacle");

        // Zero, so each renderer's sortingOrder keeps its current value.
        int sortingOrderIncrement = 0;

        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.sortingLayerID = obstacleLayerID;
            sr.sortingOrder += sortingOrderIncrement;
        }

        MeshRenderer mr = GetComponent<MeshRenderer>();
        if (mr != null)
        {
            mr.sortingLayerID = obstacleLayerID;
            mr.sortingOrder += sortingOrderIncrement;
        }
    }


    private void Update()
    {
        base.Update();
    }

}
