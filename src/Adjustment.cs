using UnityEngine;

/// <summary>
/// Physics tuning values. instance holds the preset of the current level's AdjustmentType; it
/// starts as the Default preset, so edit-mode scripts can read it too.
/// </summary>
public class Adjustment
{
    public static Adjustment instance = get(AdjustmentType.Default);

    public float characterMass = 1f;
    public float characterScale = 1f;
    public float targetScale = 1f;
    public float characterLinearDrag = 0f;
    public float characterAngularDrag = 0.05f;
    // Kept per physics step while the ball rides a slider.
    public float characterDecay = 0.98f;
    public float sliderSpeed = 1f;
    public PhysicsMaterial2D sliderObstaclePhysicsMaterial2D;
    // Multiplies the mass computed from the collider.
    public float yellowObstacleMass = 1f;
    public float yellowAngularDrag = 0.05f;

    public static Adjustment get(AdjustmentType type)
    {
        Adjustment adjustment = new Adjustment();
        // No friction or bounce, so the ball slides along sliders without being thrown off.
        adjustment.sliderObstaclePhysicsMaterial2D = new PhysicsMaterial2D("SliderObstacle");
        adjustment.sliderObstaclePhysicsMaterial2D.friction = 0f;
        adjustment.sliderObstaclePhysicsMaterial2D.bounciness = 0f;
        return adjustment;
    }
}
