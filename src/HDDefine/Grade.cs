namespace HDDefine
{
    // Seven grades, Star1 to Star7; a weapon's sGrade is the grade + 1.
    public enum Grade
    {
        Star1,
        Star5 = 4,
        Star6,
    }

    public enum ItemGambleType
    {
        Normal,
        Best,
        Gamble1,
        Gamble2,
        Gamble3,
        GambleBonus,
        Mix,
        Tutorial,
        BossDrop,
        Define1,
        Define2,
        Define3,
        Define4,
        Define5,
        Define6,
    }

    public enum PaymentType
    {
        Gold,
        MagicStone,
        MagicPowder,
    }
}
