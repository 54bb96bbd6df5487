// Stand-in for UnityEngine.Time: a fixed frame step of game time and the real clock.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch sClock = Stopwatch.StartNew();
        static float sDeltaTime = 1f / 60f;

        public static float timeScale = 1f;

        public static float fixedDeltaTime = 0.02f;

        public static float deltaTime
        {
            get { return sDeltaTime * timeScale; }
            // Unlike Unity, settable; it sets the unscaled frame step.
            set { sDeltaTime = value; }
        }

        public static float time { get; private set; }

        public static float realtimeSinceStartup { get { return (float)sClock.Elapsed.TotalSeconds; } }

        internal static void Advance() { time += deltaTime; }

        internal static void Reset()
        {
            time = 0f;
            timeScale = 1f;
        }
    }
}
