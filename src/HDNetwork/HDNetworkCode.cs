namespace HDNetwork
{
    public enum HDNetworkCode
    {
        /// <summary>
        /// NetworkSuccess is 0, the default value.
        /// </summary>
        NetworkSuccess,
        NetworkPoor,
        NotReachable,
    }
}
