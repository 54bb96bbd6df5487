namespace HDStruct
{
    public class MonsterInfoData
    {
        public string MonsterName;
        public string PrefabName;
        public string PrefabSkinName;
        public HDDefine.AttributeType attributeType;
        public long Gold;
        public int GoldLevelPerAcc;
        public long Hp;
        public float HpLevelPerAcc;
        public int Exp;
        public int ExpLevelPerAcc;
        public int Def;
        public float DefLevelPerAcc;
        public int Dex;
        public float DexLevelPerAcc;
        public bool isHealer;
        public int Heal;
        public float HealLevelPerAcc;
        public float HealSec;
    }
}
