/*
 * Added to the pen by TutorialSetting, whose iTween oncomplete calls OnMoveToEnd; it bumps the
 * shared path index and starts the coroutine the moveToEnd delegate returns for it.
 */
using UnityEngine;

public class PenController : MonoBehaviour
{
    public MoveToEnd moveToEnd;

    void Start() {

    }

    void Update()
    {

    }

    public void OnMoveToEnd()
    {
        Debug.Log("moveto finish from pen!");
        // Pre-increment passes the next path index, so after path 0 ends the delegate receives 1.
        StartCoroutine(moveToEnd(++TutorialSetting.currentAniIndex));
    }
}
