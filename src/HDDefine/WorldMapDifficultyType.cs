namespace HDDefine
{
    public enum WorldMapDifficultyType
    {
    }

    public enum WorldMonsterTouchType
    {
        LeftTop,
        RightTop,
        LeftBottom,
        RightBottom,
        /// <summary>
        /// None comes last, at 4, leaving the corners at 0 to 3.
        /// </summary>
        None,
    }

    public enum DragonSkillType
    {
        DoubleTriple,
        AttributeInvincibility,
    }

    public enum MonsterDeadAnimationState
    {
        None,
        DieEffect,
        ItemEffect,
        Disappear,
    }
}
