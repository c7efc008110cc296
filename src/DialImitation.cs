using System;
using UnityEngine;

/// <summary>
/// Turns the prize wheel (this object, with its six slots) so that a slot stops under the pointer
/// at the top. Slot i sits at -60·(i-1) degrees, so the wheel ends at +60·(i-1) degrees.
/// </summary>
public class DialImitation : MonoBehaviour
{
    public Action RotateEnd;
    public bool isMoving;
    private const float SPIN_TIME = 3f;
    private const int TURNS = 4;

    private float startAngle;
    private float endAngle;
    private float elapsed;

    /// <summary>
    /// slot is 1-based, 1 to 6.
    /// </summary>
    public void StartSpin(int slot)
    {
        startAngle = transform.eulerAngles.z;
        float delta = Mathf.Repeat(60f * (slot - 1) - startAngle, 360f);
        endAngle = startAngle + delta + 360f * TURNS;
        elapsed = 0;
        isMoving = true;
    }

    void Update()
    {
        if (!isMoving)
        {
            return;
        }

        elapsed += Time.deltaTime;
        float t = Mathf.Min(1f, elapsed / SPIN_TIME);
        // Ease out: fast at first, slowing to a stop.
        float eased = 1 - (1 - t) * (1 - t) * (1 - t);
        transform.eulerAngles = new Vector3(0, 0, Mathf.Repeat(startAngle + (endAngle - startAngle) * eased, 360f));
        if (t >= 1f)
        {
            isMoving = false;
            if (RotateEnd != null)
            {
                RotateEnd();
            }
        }
    }
}
