using System;
using UnityEngine;

public static class Timestamp
{
    static readonly long launch = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    /// <summary>
    /// Unix epoch milliseconds: the launch time plus the engine's unscaled time since.
    /// </summary>
    public static long getTimestamp()
    {
        return launch + (long)(Time.realtimeSinceStartup * 1000);
    }
}
