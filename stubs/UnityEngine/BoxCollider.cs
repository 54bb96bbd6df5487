// Stand-in for UnityEngine.BoxCollider: the touch area of a UI object, which can be switched off.
namespace UnityEngine
{
    public class BoxCollider : Component
    {
        public bool enabled = true;
    }
}
