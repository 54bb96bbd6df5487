namespace HDDefine
{
    public enum RewardType
    {
        Gold,
        Cash,
        /// <summary>
        /// The stones follow AttributeType order from 2, so a stone's value is 2 + attribute.
        /// </summary>
        FireAttributeStone,
        WaterAttributeStone,
        ThunderAttributeStone,
        EarthAttributeStone,
        DarkAttributeStone,
        LightAttributeStone,
        NeutralAttributeStone,
        NormalGambleTicket,
        BestGambleTicket,
        Define1Ticket,
        Define2Ticket,
        Define3Ticket,
        Define4Ticket,
        Define5Ticket,
        Define6Ticket,
        Attribute,
    }

    public enum GiftType
    {
        Gold,
        MagicStone,
        AttributeStone,
    }

    public enum PackageConditionType
    {
    }
}
