/// <summary>
/// Shape of an obstacle; Broken ones keep their own mass and drag.
/// </summary>
public enum Shape
{
    Square,
    Broken
}
