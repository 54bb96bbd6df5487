using System.Collections.Generic;
using HDDefine;
using HDStruct;

/// <summary>
/// Per difficulty, one entry for each dragon skill.
/// </summary>
public class DragonRaidData : LocalData<List<DragonRaidMonData>>
{
    public DragonRaidMonData GetData(WorldMapDifficultyType difficulty, DragonSkillType skill)
    {
        return vList[(int)difficulty][(int)skill];
    }
}
