using System.Collections;
using HDDefine;
using HDPopup;
using UnityEngine;

/// <summary>
/// The Game scene's script: the scene's UI as DataManager and the dungeons reach it through
/// DataManager.GM, the effect pools, the normal dungeons and the tickets' recharge.
/// </summary>
public class GameScript : SceneBase
{
    public UILabel GoldLabel;
    public UILabel CashLabel;
    public UILabel InventoryCountLabel;

    public GameObject DungeonPrefab;
    public UIGrid uiGrid;
    public Transform DungeonPanel;
    public UIPanel mDungeonScrollPanel;
    public Transform SpecialDungeonParent;
    public GameObject SpecialDungeonBottomBlock;
    public Transform EffectPool;
    public Transform mCameraTrans;
    public GameObject DragHelperObject;

    public UILabel MonsterNameLabel;
    public UILabel StageLabel;
    public HDLabel StageTitleLabel;
    public HDLabel DungeonTimeLabel;
    public UILabel HpLabel;
    public UILabel BossReTryButtonLabel;
    public UILabel mBottomDPSLabel;
    public UISprite mMonsterAttributeSprite;
    public UISlider PublicHPSlider;
    public UISlider PublicBossTimeSlider;
    public Transform PublicBackupHpBar;
    public GameObject PublicBossReTryButtonObject;
    public GameObject BossLabelEffectObject;
    public GameObject BossClearLabelEffectObject;
    public BottomRankingObject[] mBottomRankingObject;

    public GameObject GuideUIObject;
    public HDLabel GuideTitleLabel;
    public HDLabel GuideCommentLabel;
    public HDLabel GuideRewardValue;
    public GameObject[] GuideRewardSprites;
    public GameObject GuideNewSprite;
    public UISprite GuideGetButtonSprite;
    public UIButton GuideGetButton;
    public bool GuideMissionHideFlag;
    public GameObject AchievementNewSprite;

    public UIWidget MenuWidget;
    public GameObject AssistUIObject;
    public GameObject[] mAttendLockObjects;

    public GameObject TownUIParent;
    public GameObject mTownBottomUI;
    public GameObject[] mTownTopUI;
    public UISprite[] TownUpgradeStructures;
    public UISprite[] TownQuickMenuNotiObjects;
    public GameObject RebirthHouseBackground;
    public GameObject[] ConstructionParents;
    public GameObject[] ConstructionOkayButtons;
    public GameObject[] ConstructionFastCompleteButtons;

    public GameObject mWorldMapBackground;
    public GameObject[] mWorldMapUIObjects;

    // Seconds since the ranking info was last refreshed.
    public float mRankingInfoRefreshTime;

    public float mCameraMoveTime = 1.0f;
    public float mLabelEffectTime = 1.5f;

    protected override void AwakeInitialize()
    {
        // DataManager reaches this scene's UI only through GM, so it is set before Initialize
        // runs.
        DataManager.instance.GM = this;
    }

    protected override void EnableProcess()
    {

    }

    /// <summary>
    /// The dungeons of the last visit went with its scene, so the list starts over: one panel per
    /// normal dungeon, NormalDungeon1 to MagicDungeon, in the grid.
    /// </summary>
    protected override void Initialize()
    {
        DataManager DM = DataManager.instance;

        PopupManager.instance.PopupSetting();
        DM.StorageInitialize();

        // The list and the count are reset together, because DungeonCreate takes each new
        // dungeon's type and key from the count.
        DM.mDungeonObjectList.Clear();
        DM.mDungeonCount = 0;
        // GoldDungeon is 5, so this builds types 0 to 4, NormalDungeon1 to MagicDungeon.
        for (int i = 0; i < (int)DungeonType.GoldDungeon; i++)
        {
            DungeonCreate();
        }

        for (int i = 0; i < TownUpgradeStructures.Length; i++)
        {
            DM.SettingTownStructure(i, true);
        }

        DM.RefreshGoldUI();
        DM.RefreshMagicStoneUI();
        DM.GuideMissionRefresh();
        InventoryRefresh();
        DM.TeleportDungeon(DungeonType.NormalDungeon1);

        // Seconds the game was away since the last save, taken off each running recharge timer.
        // For example, a save 90 s ago gives 90.
        float awayTime = (float)(HDTime.Time - DM.mLastSaveDateTime).TotalSeconds;
        if (DM.SpecialTicketChargeFlag) DM.MinusTicketTime(awayTime, SelectDungeonType.SpecialDungeon);
        if (DM.GoldTicketChargeFlag) DM.MinusTicketTime(awayTime, SelectDungeonType.GoldDungeon);
        if (DM.TreasureTicketChargeFlag) DM.MinusTicketTime(awayTime, SelectDungeonType.TreasureDungeon);
        if (DM.WorldTicketChargeFlag) DM.MinusTicketTime(awayTime, SelectDungeonType.WorldDungeon);
    }

    protected override void Process()
    {
        mRankingInfoRefreshTime += Time.deltaTime;

        DataManager DM = DataManager.instance;
        // A ticket timer runs only while its charge flag is set.
        if (DM.SpecialTicketChargeFlag) TicketCharge(ref DM.SpecialTicketTime, Common.SpecialTicketCreateTime, SelectDungeonType.SpecialDungeon);
        if (DM.GoldTicketChargeFlag) TicketCharge(ref DM.GoldTicketTime, Common.GoldTicketCreateTime, SelectDungeonType.GoldDungeon);
        if (DM.TreasureTicketChargeFlag) TicketCharge(ref DM.TreasureTicketTime, Common.TreasureTicketCreateTime, SelectDungeonType.TreasureDungeon);
        if (DM.WorldTicketChargeFlag) TicketCharge(ref DM.WorldTicketTime, Common.WorldTicketCreateTime, SelectDungeonType.WorldDungeon);

        // Escape is the Android back key; it is ignored while popups or touches are blocked.
        if (Input.GetKeyUp(KeyCode.Escape) && !PopupManager.instance.mBlockFlag && !DataManager.instance.mTouchBlockFlag)
        {
            PopupManager.instance.AndroidBackKeyPopupCheck();
        }
    }

    /// <summary>
    /// At zero a ticket comes and the next period starts with what is left over; AddTicket sets a
    /// full period once the ticket reaches the cap.
    /// </summary>
    void TicketCharge(ref float ticketTime, float createTime, SelectDungeonType dungeonType)
    {
        // At most one ticket comes per frame, and the overshoot carries over. For example, with
        // createTime 300 and a time of -0.02, the next period is 299.98.
        ticketTime -= Time.deltaTime;
        if (ticketTime <= 0f)
        {
            ticketTime += createTime;
            DataManager.instance.AddTicket(1, dungeonType);
        }
    }

    protected override void LateProcess()
    {

    }

    protected override void DisableProcess()
    {

    }

    /// <summary>
    /// The next dungeon by DataManager's count: its type is the count, and it sits in the grid
    /// cell of that number.
    /// </summary>
    void DungeonCreate()
    {
        DataManager DM = DataManager.instance;
        // The count doubles as the type, so it must stay below GoldDungeon here.
        DungeonType type = (DungeonType)DM.mDungeonCount;

        GameObject dungeonGameObject = Instantiate(DungeonPrefab);
        dungeonGameObject.name = type.ToString();
        dungeonGameObject.transform.parent = uiGrid.transform;
        dungeonGameObject.transform.localScale = Vector3.one;
        // The panel sits at cellWidth times its type. For example, a cell width of 200 and type 3
        // give x = 600.
        dungeonGameObject.transform.localPosition = new Vector3(uiGrid.cellWidth * (int)type, 0);

        DungeonObject mDungeonObject = dungeonGameObject.GetComponent<DungeonObject>();
        mDungeonObject.mDungeonType = type;
        // The dungeon gets its own index, before the count moves on.
        mDungeonObject.InitializeDungeon(DM.mDungeonCount);
        DM.mDungeonCount++;
        mDungeonObject.GetComponent<UISprite>().width = (int)uiGrid.cellWidth;
        mDungeonObject.GetComponent<UISprite>().height = (int)uiGrid.cellHeight;

        DM.mDungeonObjectList.Add(type, mDungeonObject);
    }

    /// <summary>
    /// Adds the next normal dungeon while one is missing.
    /// </summary>
    public void ClickAddCheck()
    {
        // The same bound as in Initialize; once all five exist, clicks add nothing.
        if (DataManager.instance.mDungeonCount < (int)DungeonType.GoldDungeon)
        {
            DungeonCreate();
        }
    }

    public void InventoryRefresh()
    {
        // Shows the item count over the capacity, such as "12/40".
        InventoryCountLabel.text = string.Format("{0}/{1}", DataManager.instance.vItemList.Count, DataManager.instance.sItemInventoryValue.Value);
    }

    public void SetDrageHelper(bool flag)
    {
        DragHelperObject.SetActive(flag);
    }

    public void StartBossLabelEffect()
    {
        StartCoroutine(LabelEffect(BossLabelEffectObject));
    }

    public void StartBossClearLabelEffect()
    {
        StartCoroutine(LabelEffect(BossClearLabelEffectObject));
    }

    IEnumerator LabelEffect(GameObject effectObject)
    {
        effectObject.SetActive(true);
        // Shown for mLabelEffectTime seconds, 1.5 by default.
        yield return new WaitForSeconds(mLabelEffectTime);
        effectObject.SetActive(false);
    }

    /// <summary>
    /// The camera moves to the upgraded town structure, which then shows its new look, and touches
    /// are let through again.
    /// </summary>
    public void CameraMoveStart(int index)
    {
        StartCoroutine(CameraMove(index));
    }

    IEnumerator CameraMove(int index)
    {
        Vector3 start = mCameraTrans.localPosition;
        Vector3 end = TownUpgradeStructures[index].transform.localPosition;
        float time = 0f;

        // With mCameraMoveTime at 0, the loop never runs and the camera jumps to the end, so there
        // is no division by zero. With 1 s, the camera is a quarter of the way after 0.25 s.
        while (time < mCameraMoveTime)
        {
            mCameraTrans.localPosition = start + (end - start) * (time / mCameraMoveTime);
            time += Time.deltaTime;
            yield return null;
        }
        // The last frame stops short of 1, so the end position is set exactly.
        mCameraTrans.localPosition = end;

        // The structure's new look and the touch release wait until the camera has arrived.
        DataManager.instance.SettingTownStructure(index, true);
        DataManager.instance.TouchBlock(false);
    }
}
