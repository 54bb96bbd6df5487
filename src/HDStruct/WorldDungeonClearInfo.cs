namespace HDStruct
{
    public class WorldDungeonClearInfo
    {
        public HDDefine.WorldMapDifficultyType eDifficulty;
        public int nWorld;
        public int nStage;
        public bool bClearFlag;
        public int nStar;
    }
}
