// Stand-in for UnityEngine.Handheld: the device's activity indicator, shown as a log line.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void StartActivityIndicator() { Debug.Log("ActivityIndicator start"); }

        public static void StopActivityIndicator() { Debug.Log("ActivityIndicator stop"); }
    }
}
