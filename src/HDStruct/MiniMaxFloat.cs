namespace HDStruct
{
    /// <summary>
    /// Nothing here keeps Min at or below Max.
    /// </summary>
    public struct MiniMaxFloat
    {
        public float Min;
        public float Max;
    }
}
