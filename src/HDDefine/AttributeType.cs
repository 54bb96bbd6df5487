namespace HDDefine
{
    /// <summary>
    /// Skills, runes and reward stones list one entry per attribute in this order.
    /// </summary>
    public enum AttributeType
    {
        Fire,
        Water,
        Thunder,
        Earth,
        Dark,
        Light,
        Neutral,
    }

    public enum AttributeUpDownType
    {
        None,
        Up,
        Down,
    }

    public enum AttributeGoodsType
    {
        Stone,
    }

    public enum AttributeAccType
    {
        Acc,
        Less,
    }
}
