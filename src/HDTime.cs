using System;

/// <summary>
/// The game's clock: a time from the server (or the time server) moved on by the real time passed
/// since. Until one arrives it is the device's clock.
/// </summary>
public static class HDTime
{
    private static DateTime sBaseTime = DateTime.UtcNow;
    private static float sBaseRealTime = UnityEngine.Time.realtimeSinceStartup;

    public static DateTime Time
    {
        get { return sBaseTime.AddSeconds(UnityEngine.Time.realtimeSinceStartup - sBaseRealTime); }
    }

    /// <summary>
    /// serverTime is in Unix seconds (UTC).
    /// </summary>
    public static void TimeInitialize(long serverTime)
    {
        sBaseTime = DateTimeOffset.FromUnixTimeSeconds(serverTime).UtcDateTime;
        sBaseRealTime = UnityEngine.Time.realtimeSinceStartup;
    }
}
