using HDPopup;
using UnityEngine;

/// <summary>
/// A question with a yes and a no button ("SelectYesButton", "SelectNoButton"), or the yes button
/// alone. A button runs its callback and leaves the closing to it; a button without a callback
/// closes the popup.
/// </summary>
public class SelectPopup : PopupBase
{
    public UILabel TitleLabel;
    public UILabel CommentLabel;
    public UIButton YesButton;
    public UIButton NoButton;

    System.Action mYesCallback;
    System.Action mNoCallback;

    void Awake()
    {
        TitleLabel = AddLabel("TitleLabel");
        CommentLabel = AddLabel("CommentLabel");
        YesButton = AddButton("SelectYesButton", ClickYes);
        NoButton = AddButton("SelectNoButton", ClickNo);
    }

    public void Setting(string title, string comment, bool oneButtonFlag, System.Action yes, System.Action no, bool blockFlag)
    {
        TitleLabel.text = title;
        CommentLabel.text = comment;
        NoButton.gameObject.SetActive(!oneButtonFlag);
        mYesCallback = yes;
        mNoCallback = no;
        mBlockFlag = blockFlag;
        PopupManager.instance.BlockFlagRefresh();
        Debug.Log("[SelectPopup] " + title + " : " + comment);
    }

    public void ClickYes()
    {
        if (mYesCallback != null)
        {
            mYesCallback();
        }
        else
        {
            Close();
        }
    }

    public void ClickNo()
    {
        if (mNoCallback != null)
        {
            mNoCallback();
        }
        else
        {
            Close();
        }
    }
}
