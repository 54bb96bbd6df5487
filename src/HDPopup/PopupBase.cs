using UnityEngine;

namespace HDPopup
{
    /// <summary>
    /// A popup made by the PopupManager: a GameObject with this component and its parts as child
    /// objects. Its labels hold what it shows, and its buttons are UIButtons named so that a tap
    /// can find them.
    /// </summary>
    public abstract class PopupBase : MonoBehaviour
    {
        public HDDefine.PopupType mPopupType;

        // While a popup with this flag is open the back key cannot close it.
        public bool mBlockFlag;

        protected UILabel AddLabel(string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = transform;
            return go.AddComponent<UILabel>();
        }

        protected UISprite AddSprite(string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = transform;
            return go.AddComponent<UISprite>();
        }

        protected UIButton AddButton(string name, EventDelegate.Callback onClick)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = transform;
            go.AddComponent<UISprite>();
            UIButton button = go.AddComponent<UIButton>();
            EventDelegate.Add(button.onClick, onClick);
            return button;
        }

        public void Close()
        {
            PopupManager.instance.ClosePopup(this);
        }
    }
}
