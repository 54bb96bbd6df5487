using HDPopup;
using UnityEngine;

/// <summary>
/// Repair of a broken weapon for gold, the weapon's sell cost: "RepairButton" pays and repairs,
/// "RepairCloseButton" closes the popup.
/// </summary>
public class RepairPopup : PopupBase
{
    public UILabel NameLabel;
    public UILabel DurabilityLabel;
    public UILabel CostLabel;

    public UniversalObject mItem;

    void Awake()
    {
        NameLabel = AddLabel("NameLabel");
        DurabilityLabel = AddLabel("DurabilityLabel");
        CostLabel = AddLabel("CostLabel");
        AddButton("RepairButton", ClickRepair);
        AddButton("RepairCloseButton", Close);
    }

    public void Setting(int index)
    {
        mItem = DataManager.instance.GetInventoryItem(index);

        NameLabel.text = HDTextLanguage.TextManager.instance.GetText(mItem.UniversalName);
        DurabilityLabel.text = string.Format("{0}/{1}", mItem.stat.sDurability.Value, mItem.stat.sDurabilityMax.Value);
        CostLabel.text = string.Format(Common.numberFormat, mItem.stat.sSellCost.Value);
        Debug.Log("[RepairPopup] " + NameLabel.text + " " + DurabilityLabel.text);
    }

    /// <summary>
    /// Repairs as the auto repair does: the forge gains exp for the points restored and the guide
    /// counts a repair.
    /// </summary>
    public void ClickRepair()
    {
        DataManager DM = DataManager.instance;

        if (!DM.useGold(mItem.stat.sSellCost.Value))
        {
            PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_ConditionLack"));
            return;
        }

        DM.BuidingExpUp(HDDefine.BuildingType.ForgeHouse, Common.WeaponRepairPerExp * (mItem.stat.sDurabilityMax.Value - mItem.stat.sDurability.Value));
        mItem.stat.sDurability.Value = mItem.stat.sDurabilityMax.Value;
        DM.AddGuideCount(HDDefine.GuideMissionType.ItemRepair, 0);

        if (DM.mDungeonObjectList.ContainsKey(DM.mNowViewDungeon))
        {
            DM.mDungeonObjectList[DM.mNowViewDungeon].DungeonEquipInfoRefresh();
        }
        Close();
    }
}
