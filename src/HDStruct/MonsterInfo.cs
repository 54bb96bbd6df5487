namespace HDStruct
{
    public class MonsterInfo
    {
        public string MonsterName;
        public HDDefine.RewardType mRewardType;
        public long mRewardValue;
        public int GoldLevelPerAcc;
        public long HP;
        public long MaxHP;
        public int BossMonsterLimitTime;
        public long nMinDPS;
        public long nMidDPS;
        public long nMaxDPS;
        public int Exp;
        public int Def;
        public int Dex;
        public int Heal;
        public float HealTime;
        public HDDefine.AttributeType AttributeType;
        public MiniMax AttributeCount;
    }
}
