using System.Collections.Generic;
using HDDefine;
using HDStruct;
using Xunit;

public class DataTableTest
{
    [Fact]
    public void GetItemGivesOnlyWeaponsOfThatGradeAndTierAndEveryDrawFindsOne()
    {
        Weapon weapon = new Weapon();
        weapon.LoadAll();
        // The longer of the two tier tables is used, so every tier either gamble can ask for is
        // checked.
        int tiers = System.Math.Max(Common.FreeGambleRewardTier.Length, Common.BestGambleTier.Length);

        for (int g = 0; g < 7; g++)
        {
            for (int t = 0; t < tiers; t++)
            {
                List<WeaponInfo> list = weapon.GetItem((Grade)g, t);

                Assert.All(list, w => Assert.True(w.mGrade == (Grade)g && w.mTier == t));
                // Each grade and tier needs at least one gamble weapon and one mix weapon, or a
                // draw there would find an empty list.
                Assert.Contains(list, w => w.mGambleFlag);
                Assert.Contains(list, w => w.mMixFlag);
            }
        }
    }
}
