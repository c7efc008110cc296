using System;

public static class Timestamp
{
    /// <summary>
    /// Unix epoch milliseconds.
    /// </summary>
    public static long getTimestamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}
