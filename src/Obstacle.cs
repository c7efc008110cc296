using UnityEngine;

/// <summary>
/// Base of the green, yellow and slider obstacles: tints the sprite with the chapter's colour for
/// its type (skin 1 in the editor, where it follows a change of type).
/// </summary>
[ExecuteInEditMode]
public class Obstacle : MonoBehaviour
{
    [Header("障碍物类型")]
    public ObstacleType obstacleType;

    public Shape shape;

    protected void Start()
    {
        setColor();
    }

    protected void Update()
    {
        if (!Application.isPlaying)
        {
            setColor();
        }
    }

    void setColor()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.color = GameSkinManager.getObstacleColor(obstacleType);
        }
    }
}
