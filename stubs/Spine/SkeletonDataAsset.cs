// Stand-in for Spine-Unity's SkeletonDataAsset: the skeleton file asset; it holds no data here (missing art).
namespace Spine.Unity
{
    public class SkeletonDataAsset : UnityEngine.Object
    {
    }
}
