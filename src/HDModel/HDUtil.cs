using Spine.Unity;
using UnityEngine;

namespace HDModel
{
    public static class HDUtil
    {
        /// <summary>
        /// "RRGGBB" to an opaque colour; "e2251d" gives (0.886, 0.145, 0.114, 1).
        /// </summary>
        public static Color hexToColor(string hex)
        {
            int r = System.Convert.ToInt32(hex.Substring(0, 2), 16);
            int g = System.Convert.ToInt32(hex.Substring(2, 2), 16);
            int b = System.Convert.ToInt32(hex.Substring(4, 2), 16);
            return new Color(r / 255f, g / 255f, b / 255f, 1f);
        }

        /// <summary>
        /// Goes from 0 up to 1 and back down to 0 every 2 units of time, so a size driven by it
        /// swells and shrinks.
        /// </summary>
        public static float RepeatValueCurrentTimeBase(float time)
        {
            float value = time % 2f;
            return value <= 1f ? value : 2f - value;
        }

        public static void SpineSkinChange(SkeletonAnimation skeletonAnimation, string skinName)
        {
            skeletonAnimation.skeleton.SetSkin(skinName);
            skeletonAnimation.skeleton.SetSlotsToSetupPose();
        }
    }
}
