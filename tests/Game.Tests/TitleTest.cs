using System;
using HDDefine;
using HDPopup;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The first scene as the player builds it, signing in against the server stand-in.
public class TitleTest : SceneTest
{
    static TitleScript StartTitle()
    {
        // Game is registered before Logo loads because the start button tap loads it.
        SceneManager.RegisterBuilder("Logo", Scenes.BuildLogo);
        SceneManager.RegisterBuilder("Game", Scenes.BuildGame);
        SceneManager.LoadScene("Logo");
        // One frame builds the Logo scene so that TitleScript can be found.
        Player.Frame();
        return UnityEngine.Object.FindObjectOfType<TitleScript>();
    }

    [Fact]
    public void SignInShowsTheStartButtonAndItsTapLoadsTheGame()
    {
        TitleScript title = StartTitle();

        WaitFor(() => title.TitleButton.gameObject.activeSelf);

        Assert.False(string.IsNullOrEmpty(DataManager.instance.UniqueID));
        Assert.StartsWith("Player", DataManager.instance.mNickName);
        Assert.False(string.IsNullOrEmpty(DataManager.instance.mServerConfirmToken));
        Assert.Equal(1, DataManager.instance.sActionCount.Value);
        Assert.True(PlayerPrefs.HasKey("SaveData"));

        Assert.True(title.TitleButton.Tap());
        WaitFor(() => SceneManager.GetActiveScene().name == "Game");
    }

    // A sign answer of 0 with no nickname in it.
    [Fact]
    public void SignWithoutANicknameStillSavesAndShowsTheStartButton()
    {
        TitleScript title = StartTitle();
        // Deleted so that the check below sees a save made by the callback.
        PlayerPrefs.DeleteKey("SaveData");

        // The private callback is called directly with a body that has no nick, so mNickName falls
        // back to "empty".
        typeof(TitleScript).GetMethod("serverLoginCallback", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(title, new object[] { HDNetwork.HDNetworkCode.NetworkSuccess, "{\"result\":0,\"token\":\"next\"}" });

        Assert.Equal("empty", DataManager.instance.mNickName);
        Assert.Equal("next", DataManager.instance.mServerConfirmToken);
        Assert.True(PlayerPrefs.HasKey("SaveData"));
        Assert.True(title.TitleButton.gameObject.activeSelf);
    }

    [Fact]
    public void ForcedUpdateShowsItsPopupAndNoStartButton()
    {
        // Set before StartTitle so the first sign-in answers -6; SceneTest clears it for the next
        // test.
        Environment.SetEnvironmentVariable("GAME_SERVER_SIGN_RESULT", "-6");
        TitleScript title = StartTitle();

        WaitFor(() => PopupManager.instance.GetPopup<SelectPopup>(PopupType.SelectPopup) != null);

        SelectPopup popup = PopupManager.instance.GetPopup<SelectPopup>(PopupType.SelectPopup);
        Assert.Equal(HDTextLanguage.TextManager.instance.GetText("NeedUpdateTitleText"), popup.TitleLabel.text);
        // The extra frames show that the start button stays hidden and is not just late.
        Frames(30);
        Assert.False(title.TitleButton.gameObject.activeSelf);
    }
}
