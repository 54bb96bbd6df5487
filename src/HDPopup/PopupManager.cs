using System.Collections.Generic;
using HDDefine;
using UnityEngine;

namespace HDPopup
{
    /// <summary>
    /// Makes, finds and closes the popups and toasts. It is kept across scenes and its popups are
    /// its children; when no scene made it, the first use makes it.
    /// </summary>
    public class PopupManager : MonoBehaviour
    {
        static PopupManager sInstance;

        // True while an open popup has its block flag set.
        public bool mBlockFlag;

        // Open popups, the newest last.
        List<PopupBase> vPopupList = new List<PopupBase>();
        List<ToastPopup> vToastList = new List<ToastPopup>();

        public static PopupManager instance
        {
            get
            {
                if (sInstance == null)
                {
                    new GameObject("PopupManager").AddComponent<PopupManager>();
                }
                return sInstance;
            }
        }

        void Awake()
        {
            if (sInstance != null && sInstance != this)
            {
                Destroy(gameObject);
                return;
            }
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// A scene starts with no popup: the ones left from the last scene are closed.
        /// </summary>
        public void PopupSetting()
        {
            foreach (PopupBase popup in vPopupList.ToArray())
            {
                ClosePopup(popup);
            }
            foreach (ToastPopup toast in vToastList.ToArray())
            {
                ClosePopup(toast);
            }
        }

        public T CreatePopup<T>(PopupType type) where T : PopupBase, new()
        {
            T popup = new GameObject(typeof(T).Name).AddComponent<T>();
            popup.transform.parent = transform;
            popup.mPopupType = type;
            vPopupList.Add(popup);
            return popup;
        }

        public T GetPopup<T>(PopupType type) where T : PopupBase
        {
            for (int i = vPopupList.Count - 1; i >= 0; i--)
            {
                if (vPopupList[i].mPopupType == type && vPopupList[i] is T)
                {
                    return (T)vPopupList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Closes the newest open popup of the type.
        /// </summary>
        public void CloseSelectPopup(PopupType type)
        {
            for (int i = vPopupList.Count - 1; i >= 0; i--)
            {
                if (vPopupList[i].mPopupType == type && !(vPopupList[i] is TextPopup))
                {
                    ClosePopup(vPopupList[i]);
                    return;
                }
            }
        }

        public void ClosePopup(PopupBase popup)
        {
            vPopupList.Remove(popup);
            vToastList.Remove(popup as ToastPopup);
            Destroy(popup.gameObject);
            BlockFlagRefresh();
        }

        /// <summary>
        /// A message with an OK button, over the open popups (Overlap).
        /// </summary>
        public void CreateTextPopup(string text, bool blockFlag, PopupAddType addType)
        {
            TextPopup textPopup = new GameObject("TextPopup").AddComponent<TextPopup>();
            textPopup.transform.parent = transform;
            textPopup.Setting(text);
            textPopup.mBlockFlag = blockFlag;
            vPopupList.Add(textPopup);
            BlockFlagRefresh();
        }

        /// <summary>
        /// A short message that goes away by itself; longFlag keeps it twice as long.
        /// </summary>
        public void CreateToast(string text, bool longFlag = false)
        {
            ToastPopup toast = new GameObject("Toast").AddComponent<ToastPopup>();
            toast.transform.parent = transform;
            toast.Setting(text, longFlag ? 4.0f : 2.0f);
            vToastList.Add(toast);
        }

        /// <summary>
        /// The back key closes the newest popup, unless it is blocked; with no popup open it asks
        /// whether to quit the game.
        /// </summary>
        public void AndroidBackKeyPopupCheck()
        {
            if (vPopupList.Count > 0)
            {
                PopupBase top = vPopupList[vPopupList.Count - 1];
                if (!top.mBlockFlag)
                {
                    ClosePopup(top);
                }
                return;
            }

            SelectPopup popup = CreatePopup<SelectPopup>(PopupType.SelectPopup);
            popup.Setting(HDTextLanguage.TextManager.instance.GetText("GameQuitTitleText"),
                          HDTextLanguage.TextManager.instance.GetText("GameQuitCommentText"),
                          false, Application.Quit, null, false);
        }

        public void BlockFlagRefresh()
        {
            mBlockFlag = false;
            foreach (PopupBase popup in vPopupList)
            {
                if (popup.mBlockFlag)
                {
                    mBlockFlag = true;
                }
            }
        }
    }
}
