using UnityEngine;

/// <summary>
/// Makes the preset of a level's adjustment type current.
/// </summary>
public class AdjustmentManager : MonoBehaviour
{
    public void setType(AdjustmentType type)
    {
        Adjustment.instance = Adjustment.get(type);
    }
}
