namespace HDStruct
{
    public class WeaponInfo
    {
        public int mIndex;
        public int mGroup;
        public string mName;
        public string mSpriteName;
        public HDDefine.Grade mGrade;
        public int mTier;
        public HDDefine.AttributeType mAttributeType;
        public MiniMax mAtt;
        public MiniMaxFloat mAttSpeed;
        public MiniMax mCritical;
        public MiniMaxFloat mCriticalPercent;
        public MiniMax mDurability;
        public MiniMax mAttributeStone;
        public int mSellCost;
        public bool mLegendFlag;
        public bool mGambleFlag;
        public bool mMixFlag;
    }
}
