// Stand-in for Spine-Unity's SkeletonAnimation: a SkeletonRenderer whose AnimationState runs each frame in game time.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : SkeletonRenderer
    {
        public AnimationState state;
        public float timeScale = 1f;

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            base.Initialize(overwrite);
            state = new AnimationState();
        }

        void Update() { state?.Update(Time.deltaTime * timeScale); }
    }
}
