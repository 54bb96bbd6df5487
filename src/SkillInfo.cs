public class SkillInfo
{
    public int mOrder;
    public HDDefine.Grade mGrade;
    public int mTier;
    public HDDefine.SkillUseType mUseType;
    public HDDefine.SkillType mSkillType;
    public HDDefine.SkillTargetType mTargetType;
    public HDStruct.MiniMaxFloat mAbilityPercent;
    public float mCoolTime;
    public float mRetainTime;
}
