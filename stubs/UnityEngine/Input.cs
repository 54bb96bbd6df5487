// Stand-in for UnityEngine.Input: a key that the host presses is released in the next frame, where GetKeyUp sees it.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<KeyCode, int> sReleaseFrames = new Dictionary<KeyCode, int>();

        public static void PressKey(KeyCode key) { sReleaseFrames[key] = Player.FrameCount + 1; }

        public static bool GetKeyUp(KeyCode key)
        {
            return sReleaseFrames.TryGetValue(key, out int frame) && frame == Player.FrameCount;
        }

        internal static void Reset() { sReleaseFrames.Clear(); }
    }
}
