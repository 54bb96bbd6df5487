using System.Collections.Generic;
using HDDefine;
using HDStruct;

/// <summary>
/// A weapon: its table row (ItemInfoIndex), its own rolled stats, skills and runes, and the attack
/// range that levels and reinforcement give it.
/// </summary>
public class UniversalObject
{
    // Each level above 1 adds this many percent to both ends of the attack range.
    private const float LevelAttackPercent = 5f;

    public class UniversalStat
    {
        public SecValueInt32 sGrade = new SecValueInt32();
        public SecValueInt32 sTier = new SecValueInt32();
        public SecValueInt64 sMinAtt = new SecValueInt64();
        public SecValueInt64 sMaxAtt = new SecValueInt64();
        public SecValueFloat sAttSpeed = new SecValueFloat();
        public SecValueInt32 sCriticalDamage = new SecValueInt32();
        public SecValueFloat sCriticalPercent = new SecValueFloat();
        public SecValueInt32 sDurability = new SecValueInt32();
        public SecValueInt32 sDurabilityMax = new SecValueInt32();
        public SecValueInt32 sLevel = new SecValueInt32();
        public SecValueInt32 sMaxLevel = new SecValueInt32();
        public SecValueInt32 sExp = new SecValueInt32();
        public SecValueInt32 sExpMax = new SecValueInt32();
        public SecValueInt32 sTranscendExp = new SecValueInt32();
        public SecValueInt32 sReinforcement = new SecValueInt32();
        public SecValueInt32 sMaxReinforcement = new SecValueInt32();
        public SecValueFloat sReinforceAccPercent = new SecValueFloat();
        public SecValueInt32 sReinforceSuccessAccPercent = new SecValueInt32();
        public SecValueInt32 sSellCost = new SecValueInt32();
        public SecValueInt32 sAttributeStoneMin = new SecValueInt32();
        public SecValueInt32 sAttributeStoneMax = new SecValueInt32();
        public AttributeType mAttributeType;
        public bool mLegendFlag;
        public bool mLock;
        public bool mUseFlag;
    }

    public class AttackRange
    {
        public SecValueInt64 Min = new SecValueInt64();
        public SecValueInt64 Max = new SecValueInt64();
    }

    public class AbilityValue
    {
        public float mSingle;
    }

    public int ItemInfoIndex;
    public int UniversalIndex;
    public string SpriteName;
    public string UniversalName;
    public DungeonType eDungeonType;

    public UniversalStat stat = new UniversalStat();
    public List<SkillItem> vSkill = new List<SkillItem>();
    public List<RuneItem> vRuneSlot = new List<RuneItem>();
    public Dictionary<SkillType, AbilityValue> vSkillAbilityValue = new Dictionary<SkillType, AbilityValue>();
    public AttackRange mFixAttack = new AttackRange();
    public SkillUseState mActiveSkillUseState;

    /// <summary>
    /// Recomputes the attack range and the skill totals from the current stats and skills.
    /// </summary>
    public void InitAbility()
    {
        float percent = (stat.sLevel.Value - 1) * LevelAttackPercent;
        if (stat.sGrade.Value > 0)
        {
            percent += Common.ReinforceAbilityValue[stat.sGrade.Value - 1] * stat.sReinforcement.Value;
        }

        mFixAttack.Min.Value = stat.sMinAtt.Value + (long)(stat.sMinAtt.Value * percent * 0.01f);
        mFixAttack.Max.Value = stat.sMaxAtt.Value + (long)(stat.sMaxAtt.Value * percent * 0.01f);

        SkillAbilityRefresh();
    }

    /// <summary>
    /// Sums the abilities of the filled skill slots per skill type; every skill type has an entry.
    /// </summary>
    public void SkillAbilityRefresh()
    {
        foreach (SkillType type in System.Enum.GetValues(typeof(SkillType)))
        {
            vSkillAbilityValue[type] = new AbilityValue();
        }

        for (int i = 0; i < vSkill.Count; i++)
        {
            if (vSkill[i].nSkillIndex != -1 && vSkill[i].mSkillInfo != null)
            {
                vSkillAbilityValue[vSkill[i].mSkillInfo.mSkillType].mSingle += vSkill[i].mAbility;
            }
        }
    }

    /// <summary>
    /// Adds exp and levels up while it reaches sExpMax, up to sMaxLevel. Returns whether the level
    /// rose.
    /// </summary>
    public bool addExp(int exp)
    {
        if (stat.sLevel.Value >= stat.sMaxLevel.Value)
        {
            return false;
        }

        bool levelUp = false;
        stat.sExp.Value += exp;

        while (stat.sLevel.Value < stat.sMaxLevel.Value && stat.sExp.Value >= stat.sExpMax.Value)
        {
            stat.sExp.Value -= stat.sExpMax.Value;
            stat.sLevel.Value++;
            levelUp = true;

            if (stat.sLevel.Value < stat.sMaxLevel.Value)
            {
                stat.sExpMax.Value = DataManager.instance.mWeaponeLevelData.GetWeaponInfo((Grade)(stat.sGrade.Value - 1), stat.sLevel.Value).mExp;
            }
            else
            {
                stat.sExp.Value = 0;
            }
        }

        if (levelUp)
        {
            InitAbility();
        }

        return levelUp;
    }
}
