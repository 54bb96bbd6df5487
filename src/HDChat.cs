using UnityEngine;

/// <summary>
/// The game's chat on the server. Messages can be sent once the server has authenticated the
/// player (HDModel.HDAuth).
/// </summary>
public class HDChat
{
    private static HDChat sInstance;

    public static HDChat instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new HDChat();
            }
            return sInstance;
        }
    }

    public bool CanChat()
    {
        return !string.IsNullOrEmpty(HDModel.HDAuth.Token);
    }

    /// <summary>
    /// Posts a message to every player, or with bWhisper only to strReceiver.
    /// </summary>
    public void Send(string message, bool bWhisper = false, string strReceiver = "")
    {
        if (!CanChat())
        {
            return;
        }

        WWWForm form = new WWWForm();
        form.AddField("auth", HDModel.HDAuth.Token);
        form.AddField("message", message);
        form.AddField("whisper", bWhisper ? "1" : "0");
        form.AddField("receiver", strReceiver);
        new WWW(Common.commonURL + "chat/", form);
    }
}
