namespace HDDefine
{
    public enum RuneType
    {
        Triangle,
        Rectangle,
        Pentagon,
        Hexagon,
        Circle,
        Star,
    }

    // The Fire entries start a run of seven, one per AttributeType.
    public enum RuneAbilityType
    {
        Triangle_4AttackUp,
        Triangle_5AttackUp,
        Triangle_6AttackUp,
        Triangle_7AttackUp,
        Rectangle_FireAttackUp,
        /// <summary>
        /// Rectangle_FireAttackUp is 4, so the Rectangle run is 4 to 10 and this is 11.
        /// </summary>
        Pentagon_4CriticalUp = Rectangle_FireAttackUp + 7,
        Pentagon_5CriticalUp,
        Pentagon_6CriticalUp,
        Pentagon_7CriticalUp,
        Hexagon_FireCriticalUp,
        /// <summary>
        /// The Hexagon run is 15 to 21, this is 22, and the Star run is 26 to 32.
        /// </summary>
        Circle_4MaxAttackUp = Hexagon_FireCriticalUp + 7,
        Circle_5MaxAttackUp,
        Circle_6MaxAttackUp,
        Circle_7MaxAttackUp,
        Star_FireMaxAttackUp,
    }

    public enum RuneGetAbilityType
    {
        AttackUp,
        CriticalUp,
        AttackMaxUp,
    }
}
