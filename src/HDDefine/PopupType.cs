namespace HDDefine
{
    public enum PopupType
    {
        GamblePopup,
        RepairPopup,
        SelectPopup,
        SpecialDungeonResultPopup,
        VocPopup,
    }

    public enum PopupAddType
    {
        Overlap,
    }

    public enum SceneType
    {
        Game,
    }

    /// <summary>
    /// None, 0, is the default for a field of this type.
    /// </summary>
    public enum VerificationState
    {
        None,
        UserToken,
        RegistUUID,
        RegistGuidePopupWait,
        SignTry,
        Signing,
        SignGuidePopupWait,
    }

    public enum HDCountryCode
    {
        KR,
        JP,
        TW,
        CN,
    }
}
