namespace HDStruct
{
    /// <summary>
    /// Nothing here keeps Min at or below Max.
    /// </summary>
    public struct MiniMax
    {
        public int Min;
        public int Max;
    }
}
