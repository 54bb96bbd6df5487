namespace HDDefine
{
    /// <summary>
    /// None is 0, so passives run from 1 to 22 and 23 is left unused.
    /// </summary>
    public enum SkillType
    {
        None,

        Passive_AttUp,
        Passive_AttMaxUp,
        Passive_AttSpeedUp,
        Passive_CriticalUp,
        Passive_CriticalPerUp,
        Passive_DoubleAttack,
        Passive_TripleAttack,
        Passive_ExpUp,
        Passive_PartyExpUp,
        Passive_GoldUp,
        Passive_MonsterDefDown,
        Passive_MonsterDexDown,
        Passive_MonsterHealDown,
        Passive_NormalMonAttDamageUp,
        Passive_BossMonAttDamageUp,
        // One per AttributeType, in its order.
        Passive_AttributeFireAttUp,
        Passive_AttributeWaterAttUp,
        Passive_AttributeThunderAttUp,
        Passive_AttributeEarthAttUp,
        Passive_AttributeDarkAttUp,
        Passive_AttributeLightAttUp,
        Passive_AttributeNeutralAttUp,
        /// <summary>
        /// These aliases share 16 with Passive_AttributeFireAttUp, so a switch can hold a case for
        /// only one of them.
        /// </summary>
        Passive_FireAttUp = Passive_AttributeFireAttUp,
        Passive_AttFire = Passive_AttributeFireAttUp,

        // Each active skill sits 23 after its passive twin.
        Active_AttUp = Passive_AttUp + 23,
        Active_AttMaxUp,
        Active_AttSpeedUp,
        Active_CriticalUp,
        Active_CriticalPerUp,
        Active_DoubleAttack,
        Active_TripleAttack,
        Active_ExpUp,
        Active_PartyExpUp,
        Active_GoldUp,
        Active_MonsterDefDown,
        Active_MonsterDexDown,
        Active_MonsterHealDown,
        Active_NormalMonAttDamageUp,
        Active_BossMonAttDamageUp,
        Active_AttributeFireAttUp,
        Active_AttributeWaterAttUp,
        Active_AttributeThunderAttUp,
        Active_AttributeEarthAttUp,
        Active_AttributeDarkAttUp,
        Active_AttributeLightAttUp,
        Active_AttributeNeutralAttUp,
        /// <summary>
        /// The monster specials, 46 to 54, have no passive twin.
        /// </summary>
        Active_MonsterAttSpecial1_1,
        Active_MonsterAttSpecial1_2,
        Active_MonsterAttSpecial1_3,
        Active_MonsterAttSpecial2_1,
        Active_MonsterAttSpecial2_2,
        Active_MonsterAttSpecial2_3,
        Active_MonsterAttSpecial3_1,
        Active_MonsterAttSpecial3_2,
        Active_MonsterAttSpecial3_3,
        /// <summary>
        /// Shares 39 with Active_AttributeFireAttUp.
        /// </summary>
        Active_FireAttUp = Active_AttributeFireAttUp,

        Weapon_FireAddCriticalRate,
        Weapon_LightAddBurn,
    }

    public enum SkillUseType
    {
        Active,
        Passive,
        /// <summary>
        /// FIRST and SECOND are aliases for Active, 0, and Passive, 1.
        /// </summary>
        FIRST = Active,
        SECOND = Passive,
    }

    public enum SkillUseState
    {
        Ready,
        Use,
        Using,
        Waiting,
    }

    public enum SkillTargetType
    {
        Self,
    }

    // A weapon has seven skill slots.
    public enum Skill
    {
        /// <summary>
        /// Max is 7 only; there are no other members.
        /// </summary>
        Max = 7,
    }
}
