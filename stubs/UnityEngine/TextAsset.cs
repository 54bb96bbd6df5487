// Stand-in for UnityEngine.TextAsset: a text file asset loaded through Resources.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string mText;

        public TextAsset(string text) { mText = text; }

        public string text { get { return mText; } }
    }
}
