// Stand-in for Spine's Skeleton: the tint (r, g, b, a) and the skin of a skeleton instance.
namespace Spine
{
    public class Skeleton
    {
        internal object mOwner;

        public float r = 1f;
        public float g = 1f;
        public float b = 1f;
        public float a = 1f;

        public string SkinName { get; private set; }

        public void SetSkin(string skinName) { SkinName = skinName; }

        public void SetSlotsToSetupPose() { }
    }
}
