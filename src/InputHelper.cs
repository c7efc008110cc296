using UnityEngine;

/// <summary>
/// Polls the pointer once a frame: onTouchDown on press, onTouchMove every frame while held,
/// onTouchUp on release, each with the world position and each only when set.
/// </summary>
public class InputHelper
{
    public Delegates.CallBackWith1Params<Vector3> onTouchDown;
    public Delegates.CallBackWith1Params<Vector3> onTouchMove;
    public Delegates.CallBackWith1Params<Vector3> onTouchUp;

    public void mouseInput()
    {
        // Touches also come as simulated mouse input; touchInput reports those.
        if (Input.touchCount > 0)
        {
            return;
        }

        Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetMouseButtonDown(0) && onTouchDown != null)
        {
            onTouchDown(position);
        }
        if (Input.GetMouseButton(0) && onTouchMove != null)
        {
            onTouchMove(position);
        }
        if (Input.GetMouseButtonUp(0) && onTouchUp != null)
        {
            onTouchUp(position);
        }
    }

    public void touchInput()
    {
        if (Input.touchCount == 0)
        {
            return;
        }

        // Only the first finger draws.
        Touch touch = Input.GetTouch(0);
        Vector3 position = Camera.main.ScreenToWorldPoint(touch.position);
        if (touch.phase == TouchPhase.Began && onTouchDown != null)
        {
            onTouchDown(position);
        }
        if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled && onTouchMove != null)
        {
            onTouchMove(position);
        }
        if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && onTouchUp != null)
        {
            onTouchUp(position);
        }
    }
}
