namespace HDStruct
{
    public class DungeonClearInfo
    {
        public HDDefine.DungeonType eDungeonType;
        public int nFloor;
        public bool bClearFlag;
    }
}
