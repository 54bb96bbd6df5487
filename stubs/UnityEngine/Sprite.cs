// Stand-in for UnityEngine.Sprite: an image asset; it holds no pixels here (missing art).
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
