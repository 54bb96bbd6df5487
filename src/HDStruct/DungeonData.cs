namespace HDStruct
{
    public class DungeonData
    {
        public HDDefine.DungeonType mDungeonType;
        public int mDungeonIndex;
        public SecValueInt32 sDungeonLevel = new SecValueInt32();
        public SecValueInt32 sDungeonBestLevel = new SecValueInt32();
        public int mMonsterIndex;
        /// <summary>
        /// mUseEquipIndex, mOpenEquipFlag and mOpenEquipLevel share one slot index from 0 to 4, so
        /// their lengths must stay equal.
        /// </summary>
        public int[] mUseEquipIndex = new int[] { -1, -1, -1, -1, -1 };
        public bool[] mOpenEquipFlag = new bool[5];
        // Best floor at which each of the five weapon slots opens.
        public int[] mOpenEquipLevel = new int[] { 1, 5, 10, 20, 30 };
        public SecValueInt32 mPartyLevel = new SecValueInt32();
        public int mPartyExp;
        public int mPartyMaxExp;
        public bool mUnlockFlag;
        public int mPlayTime;
    }
}
