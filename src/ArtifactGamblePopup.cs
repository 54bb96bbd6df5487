using HDDefine;
using HDPopup;
using UnityEngine;

/// <summary>
/// Shows the weapon that a gamble reward gives; "GambleOkButton" closes it.
/// </summary>
public class ArtifactGamblePopup : PopupBase
{
    public UISprite ItemSprite;
    public UILabel NameLabel;
    public UILabel GradeLabel;

    public UniversalObject mItem;

    void Awake()
    {
        ItemSprite = AddSprite("ItemSprite");
        NameLabel = AddLabel("NameLabel");
        GradeLabel = AddLabel("GradeLabel");
        AddButton("GambleOkButton", Close);
    }

    /// <summary>
    /// Normal and Best draw the weapon here, and DefineN tickets draw one of grade StarN. Define5
    /// and Define6 come already drawn: index is then the weapon's inventory index.
    /// </summary>
    public void Setting(ItemGambleType type, int index)
    {
        DataManager DM = DataManager.instance;

        switch (type)
        {
            case ItemGambleType.Normal:
            case ItemGambleType.Best:
                index = DM.BuyItem(type);
                break;
            case ItemGambleType.Define1:
            case ItemGambleType.Define2:
            case ItemGambleType.Define3:
            case ItemGambleType.Define4:
                index = DM.BuyItemSelectGrade((Grade)(type - ItemGambleType.Define1));
                break;
        }

        mItem = DM.GetInventoryItem(index);
        ItemSprite.spriteName = mItem.SpriteName;
        NameLabel.text = HDTextLanguage.TextManager.instance.GetText(mItem.UniversalName);
        GradeLabel.text = mItem.stat.sGrade.Value.ToString();
        Debug.Log("[ArtifactGamblePopup] " + NameLabel.text + " grade " + GradeLabel.text);
    }
}
