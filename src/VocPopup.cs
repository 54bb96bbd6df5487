using HDPopup;

/// <summary>
/// The contact form: the player's mail address and message, sent by "VocSendButton";
/// "VocCloseButton" closes it unsent.
/// </summary>
public class VocPopup : PopupBase
{
    public UILabel EmailInput;
    public UILabel MessageInput;

    void Awake()
    {
        EmailInput = AddLabel("EmailInput");
        MessageInput = AddLabel("MessageInput");
        AddButton("VocSendButton", ClickSend);
        AddButton("VocCloseButton", Close);
    }

    /// <summary>
    /// Nothing is sent without an address and a message; the form stays open for them.
    /// </summary>
    public void ClickSend()
    {
        if (string.IsNullOrEmpty(EmailInput.text) || string.IsNullOrEmpty(MessageInput.text))
        {
            return;
        }

        DataManager.instance.sendVOC(EmailInput.text, MessageInput.text);
        Close();
    }
}
