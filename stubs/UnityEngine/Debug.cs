// Stand-in for UnityEngine.Debug: the log goes to standard output.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }

        public static void LogException(System.Exception exception) { System.Console.WriteLine(exception); }

        public static void LogFormat(string format, params object[] args) { System.Console.WriteLine(format, args); }
    }
}
