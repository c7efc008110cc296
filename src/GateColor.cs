/// <summary>
/// Order matches the gate prefab's colour children (3 + value).
/// </summary>
public enum GateColor
{
    Blue,
    Green,
    Purple,
    Yellow
}
