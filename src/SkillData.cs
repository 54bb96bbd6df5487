using System.Collections.Generic;
using HDDefine;

/// <summary>
/// Skills by grade, tier and use; mOrder numbers each skill once in the table.
/// </summary>
public class SkillData : LocalData<SkillInfo>
{
    public List<SkillInfo> GetListData(Grade grade, int tier, SkillUseType useType)
    {
        return vList.FindAll(s => s.mGrade == grade && s.mTier == tier && s.mUseType == useType);
    }

    /// <summary>
    /// A saved skill is found by its number; the tier is not needed, since the save does not keep
    /// the weapon's tier.
    /// </summary>
    public SkillInfo GetData(Grade grade, int tier, SkillUseType useType, int order)
    {
        return vList.Find(s => s.mGrade == grade && s.mUseType == useType && s.mOrder == order);
    }
}
