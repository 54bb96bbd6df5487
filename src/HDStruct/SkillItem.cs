namespace HDStruct
{
    public class SkillItem
    {
        /// <summary>
        /// Starts at -1 rather than 0, and mSkillInfo starts null.
        /// </summary>
        public int nSkillIndex = -1;
        public int mLevel;
        public float mAbility;
        public SkillInfo mSkillInfo;
    }
}
