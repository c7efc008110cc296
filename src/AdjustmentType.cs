/// <summary>
/// Physics tuning preset of a level (see Adjustment).
/// </summary>
public enum AdjustmentType
{
    Default
}
