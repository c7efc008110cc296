/*
 * Copies the inspector friction and bounciness of the target's edges into the assigned physics
 * material, once at play start and every frame in the editor. Because the material is written
 * directly, every collider using it changes too.
 */
using UnityEngine;
using EasyMessageSystem;

[ExecuteInEditMode]
public class InterestingLevelTargetEdges : MonoBehaviour
{

    [Header("边界的摩擦力")]
    public float friction;

    [Header("边界的弹性")]
    public float bounciness;

    [Space(20)]
    [Header("非操作区域")]
    public PhysicsMaterial2D physicsMaterial2D;

    void Start()
    {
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
        enableConfig();
    }

    private void enableConfig()
    {
        physicsMaterial2D.friction = friction;
        physicsMaterial2D.bounciness = bounciness;
    }

}
