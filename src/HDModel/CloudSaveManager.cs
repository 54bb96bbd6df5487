namespace HDModel
{
    /// <summary>
    /// The cloud account of this player, which the server gives with the auth answer. Rankings and
    /// cloud saves need it.
    /// </summary>
    public static class CloudSaveManager
    {
        private static string sAccessId = string.Empty;

        public static string GetAccessId()
        {
            return sAccessId;
        }

        public static void SetAccessId(string accessId)
        {
            sAccessId = accessId ?? string.Empty;
        }
    }
}
