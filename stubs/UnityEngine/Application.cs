// Stand-in for UnityEngine.Application: the player's platform, version and quit.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer,
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>
        /// This is always Android, unlike Unity's actual player platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static string version { get { return System.Environment.GetEnvironmentVariable("UNITY_APP_VERSION") ?? "1.0.0"; } }

        public static void Quit() { Player.Quit(); }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }
}
