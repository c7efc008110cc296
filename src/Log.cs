/*
 * Routes messages to Unity's console: i logs normally, e as an error.
 */
using UnityEngine;

public static class Log
{
    public static void i(string msg)
    {
        Debug.Log(msg);
    }

    public static void e(string msg)
    {
        Debug.LogError(msg);
    }
}
