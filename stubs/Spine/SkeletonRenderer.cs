// Stand-in for Spine-Unity's SkeletonRenderer: the component owning a Skeleton built from its SkeletonDataAsset.
namespace Spine.Unity
{
    public class SkeletonRenderer : UnityEngine.MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public Skeleton skeleton;

        // A copy made by Instantiate still points at the original's skeleton until it builds its own.
        protected bool valid { get { return skeleton != null && ReferenceEquals(skeleton.mOwner, this); } }

        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            skeleton = new Skeleton { mOwner = this };
        }

        void Awake() { Initialize(false); }
    }
}
