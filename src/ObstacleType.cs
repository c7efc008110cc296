/// <summary>
/// Obstacle kinds; Obstacle passes its value to GameSkinManager.getObstacleColor for the tint.
/// </summary>
public enum ObstacleType
{
    Green,
    Yellow,
    ConveyorBelt
}
