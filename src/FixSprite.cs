/*
 * Holds shared sprite, prefab, animator and material references. Awake stores the latest instance
 * in a static field, in edit mode too, so other code can reach these references.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FixSprite : MonoBehaviour {
    public static FixSprite instance;
    
    public GameObject ObstacleFixedPointSprite;
    public GameObject ObstacleNetEdgesPrefab;

    public GameObject SliderPathPoint;
    public RuntimeAnimatorController commonPop;
    public RuntimeAnimatorController commonPop1P25;
    public GameObject[] interestingLevelTargetAnis;

    public Material spriteOutlineMaterial;

    //角色替换
    public Sprite[] characterNewSkins;

    void Awake() {
        instance = this;
    }
}
