namespace HDStruct
{
    public class WorldDungeonRewardInfo
    {
        public HDDefine.WorldMapDifficultyType eDifficulty;
        public int nWorld;
        public bool bGetRewardFlag1;
        public bool bGetRewardFlag2;
        public bool bGetRewardFlag3;
    }
}
