using System;
using System.Collections;
using UnityEngine;

public static class CoroutineHelper
{
    /// <summary>
    /// Waits the given scaled seconds, then runs the action. Pass to StartCoroutine.
    /// </summary>
    public static IEnumerator StartCoroutineDelay(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
