namespace HDStruct
{
    public class DailyMissionInfo
    {
        public HDDefine.DailyMissionType eType;
        public int nCompleteCount;
        public int nCompleteCondition;
        public bool bGetFlag;
    }
}
