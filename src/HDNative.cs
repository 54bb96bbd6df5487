using System;

/// <summary>
/// Asks the device for its country and push token; each answer comes through its callback.
/// </summary>
public static class HDNative
{
    public static void GetCountry(Action<string> callback)
    {
        Device.NativeDevice.GetCountry(callback);
    }

    public static void GetPushToken(Action<string> callback)
    {
        Device.NativeDevice.GetPushToken(callback);
    }
}
