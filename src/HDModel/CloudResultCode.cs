namespace HDModel
{
    /// <summary>
    /// SaveSuccess is 0, so an unset value reads as a successful save.
    /// </summary>
    public enum CloudResultCode
    {
        SaveSuccess,
        SaveFailed,
        LoadSuccess,
        LoadFailed,
        LowAppVersion,
        EmptySaveData,
        LessPlayTime,
        TokenMissMatch,
        UnknownError,
    }
}
