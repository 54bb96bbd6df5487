using UnityEngine;

namespace HDPopup
{
    /// <summary>
    /// A message with one button, "TextOkButton", that closes it.
    /// </summary>
    public class TextPopup : PopupBase
    {
        public UILabel CommentLabel;

        void Awake()
        {
            CommentLabel = AddLabel("CommentLabel");
            AddButton("TextOkButton", Close);
        }

        public void Setting(string text)
        {
            CommentLabel.text = text;
            Debug.Log("[TextPopup] " + text);
        }
    }
}
