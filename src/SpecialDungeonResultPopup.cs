using HDDefine;
using HDPopup;
using UnityEngine;

/// <summary>
/// The end of a special dungeon run: it pays what the run gathered, records a cleared floor and,
/// on "ResultOkButton", takes the player back to the first dungeon.
/// </summary>
public class SpecialDungeonResultPopup : PopupBase
{
    public UILabel ResultLabel;
    public UILabel GoldLabel;
    public UILabel StoneLabel;

    public bool mSuccessFlag;
    public int mGold;
    public int mStone;

    void Awake()
    {
        ResultLabel = AddLabel("ResultLabel");
        GoldLabel = AddLabel("GoldLabel");
        StoneLabel = AddLabel("StoneLabel");
        AddButton("ResultOkButton", ClickOk);
    }

    /// <summary>
    /// The special dungeon is the one kept under GoldDungeon. A weekly dungeon's stones are of its
    /// attribute (FireDungeon to NoneDungeon follow Fire to Neutral); any other's are neutral.
    /// </summary>
    public void Setting()
    {
        DataManager DM = DataManager.instance;
        DungeonObject dungeon = DM.mDungeonObjectList[DungeonType.GoldDungeon];
        DungeonType type = dungeon.mDungeonType;
        bool weekly = type >= DungeonType.FireDungeon && type <= DungeonType.NoneDungeon;

        mSuccessFlag = !DM.mSpecialDungeonMissionFailed;
        mGold = dungeon.SpecialDungeonGold;
        mStone = dungeon.SpecialDungeonStone;
        dungeon.SpecialDungeonGold = 0;
        dungeon.SpecialDungeonStone = 0;

        DM.addGold(mGold);
        if (mStone > 0)
        {
            DM.addAttributeGoods(AttributeGoodsType.Stone, weekly ? (AttributeType)(type - DungeonType.FireDungeon) : AttributeType.Neutral, mStone);
        }

        if (mSuccessFlag && weekly)
        {
            DM.vWeeklyDungeonInfo[type][DM.mWeeklySelectFloor - 1].bClearFlag = true;
        }
        else if (mSuccessFlag && type == DungeonType.TreasureDungeon)
        {
            DM.vTreasureDungeonInfo[DM.mTreasureSelectFloor - 1].bClearFlag = true;
        }

        ResultLabel.text = HDTextLanguage.TextManager.instance.GetText(mSuccessFlag ? "SpecialDungeonClearText" : "SpecialDungeonFailText");
        GoldLabel.text = string.Format(Common.numberFormat, mGold);
        StoneLabel.text = mStone.ToString();
        Debug.Log("[SpecialDungeonResultPopup] " + type + " " + ResultLabel.text + " gold " + GoldLabel.text + " stone " + StoneLabel.text);
    }

    /// <summary>
    /// Undoes what JoinSpecialDungeon hid and showed.
    /// </summary>
    public void ClickOk()
    {
        GameScript GM = DataManager.instance.GM;
        GM.GuideUIObject.SetActive(true);
        GM.MenuWidget.gameObject.SetActive(true);
        GM.AssistUIObject.SetActive(true);
        GM.SpecialDungeonBottomBlock.SetActive(false);

        DataManager.instance.TeleportDungeon(DungeonType.NormalDungeon1);
        Close();
    }
}
