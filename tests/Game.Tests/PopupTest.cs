using HDDefine;
using HDPopup;
using Xunit;

public class PopupTest : SceneTest
{
    [Fact]
    public void SelectPopupYesButtonRunsItsCallback()
    {
        int yesCount = 0;
        SelectPopup popup = PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup);
        // With these arguments only the Yes button is shown; the No button stays inactive.
        popup.Setting("title", "comment", true, () => yesCount++, null, false);

        Assert.Equal("SelectYesButton", popup.YesButton.gameObject.name);
        Assert.False(popup.NoButton.gameObject.activeSelf);
        Assert.True(popup.YesButton.Tap());

        Assert.Equal(1, yesCount);
        Assert.Equal("comment", popup.CommentLabel.text);
    }

    [Fact]
    public void GetPopupFindsAnOpenPopupAndNotAClosedOne()
    {
        SelectPopup popup = PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup);
        popup.Setting("title", "comment", false, null, null, true);

        Assert.Same(popup, PopupManager.instance.GetPopup<SelectPopup>(PopupType.SelectPopup));
        Assert.Null(PopupManager.instance.GetPopup<SelectPopup>(PopupType.RepairPopup));
        // mBlockFlag is set while the popup is open and cleared by CloseSelectPopup.
        Assert.True(PopupManager.instance.mBlockFlag);

        PopupManager.instance.CloseSelectPopup(PopupType.SelectPopup);

        Assert.Null(PopupManager.instance.GetPopup<SelectPopup>(PopupType.SelectPopup));
        // Unity's overloaded == reports a destroyed component as null, so this checks that closing
        // destroyed it, which Assert.Null would not.
        Assert.True(popup == null);
        Assert.False(PopupManager.instance.mBlockFlag);
    }
}
