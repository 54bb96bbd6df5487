/// <summary>
/// The device side of the game: Logger is the device's integrity log that the sign and the reports
/// carry.
/// </summary>
public static class NativeManager
{
    public static string Logger
    {
        get { return Device.NativeDevice.Logger; }
    }
}
