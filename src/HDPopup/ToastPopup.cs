using System.Collections;
using UnityEngine;

namespace HDPopup
{
    /// <summary>
    /// A short message that closes itself after its show time in game time.
    /// </summary>
    public class ToastPopup : PopupBase
    {
        public UILabel CommentLabel;

        void Awake()
        {
            CommentLabel = AddLabel("CommentLabel");
        }

        public void Setting(string text, float showTime)
        {
            CommentLabel.text = text;
            Debug.Log("[Toast] " + text);
            StartCoroutine(CloseWait(showTime));
        }

        IEnumerator CloseWait(float showTime)
        {
            yield return new WaitForSeconds(showTime);
            Close();
        }
    }
}
