/*
 * Drives one dungeon panel: it loads the dungeon's entry from the DataManager, builds the
 * unlock-condition text, writes the shared stage label, fits the background to the screen and
 * picks which monster skeletons are shown. Awake caches DM, and InitializeDungeon then depends on
 * it, so Awake has to run first. InitializeDungeon also calls MonsterChange, PartyInfoRefresh,
 * DungeonEquipInfoRefresh and RankingRefresh, which live in other parts of this partial class. A
 * locked normal dungeon starts OpenWaitCo, which checks the earlier dungeons' best levels every
 * frame and unlocks the panel once they are met. OpenDungeon performs the same unlock without any
 * check.
 */
using UnityEngine;
using HDStruct;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using HDDefine;
using HDTextLanguage;

public partial class DungeonObject : MonoBehaviour
{
    // Spine 관련 변수
    public Spine.Unity.SkeletonAnimation MonsterSpineObject;
    private string SkeletonDataFileName = "Spine/Monster/AssetAtlas/monster1";

    // 던전 관리용 스트럭트
    public DungeonState mDungeonState;                  // 몬스터 오브젝트의 현재 상태

    /// <summary>
    /// Enum order matters here: every value below GoldDungeon is handled as a normal, level-capped
    /// dungeon with a single monster skeleton. GoldDungeon and the values above it use the three
    /// special skeletons, except DragonRaid. The shown methods read this field but never assign it.
    /// </summary>
    public DungeonType mDungeonType;                     // 몬스터 오브젝트의 현재 던전 타입

    public Transform mMonsterTrans;                      // 몬스터의 커스텀 위치

    /// <summary>
    /// InitializeDungeon, OpenWaitCo and OpenDungeon loop over indices 0 to 2 of this array and of
    /// mSpecialMonsterTrans. Each of them therefore needs at least three entries.
    /// </summary>
    public Spine.Unity.SkeletonAnimation[] SpecialMonsterSpineObjects;

    public Transform[] mSpecialMonsterTrans;

    public Spine.Unity.SkeletonRenderer[] mSpecialMonsterRenderer;


    public Transform mEffectUIParent;               // 몬스터에서 사용될 UI 이펙트의 부모 오브젝트
    public Transform mEffectParent;                 // 몬스터에서 사용될 일반 이펙트의 부모 오브젝트
    public HDLabel mDPSLabel;

    // 총 경험치에 곱해질 슬라이더
    public UISlider mDungeonPartyExpSlider;
    // 게이지를 차지한 퍼센트를 표시할 라벨
    public HDLabel mDungeonPartyExpLabel;
    // 현재 던전 파티 레벨
    public HDLabel mDungeonPartyLevelLabel;

    // 던전의 정보를 담은 구조체
    public DungeonData mDungeonData;

    // 몬스터의 정보를 담은 구조체
    public MonsterInfo mMonsterData;

    // 데이타 매니저 캐스팅
    private DataManager DM;    // 데이타 매니저 캐스팅용 변수
    // 보스 스테이지 여부
    private bool mBossStageFlag = false;

    // 보스 스테이지에서 쓸 루프를 위한 시간 변수
    private float mBossMonsterLimitTime = 0;

    /// <summary>
    /// Each of these five-slot arrays is indexed by party slot, in the same order as the five
    /// mDungeonEquipObjects that InitializeDungeon walks with i from 0 to 4.
    /// </summary>
    private float[] AttackCoolTime = new float[5];
    private float[] SkillCoolTime = new float[5];
    private float[] SkillRetainTime = new float[5];

    public SkillUseState[] mSkillUseState = new SkillUseState[5];
    private float[] AttackSpeedTime = new float[5];
    private int[] CiritcalPercent = new int[5];
    private float[] CriticalValue = new float[5];
    private int[] SpecialCriCount = new int[5];
    private bool[] SpecialAttackFlag = new bool[5];

    public bool[] mWeaponInabilityFlag = new bool[5];
    public float[] mWeaponInabilityTime = new float[5];
    public bool[] mInabilityUsedFlag = new bool[2];

    /// <summary>
    /// Starts at the Common constant when the component is created.
    /// </summary>
    public float SpecialDungeonEndTime = Common.SpecialDungeonEndTime;

    // 누적 데미지
    private float mDPS = 0;

    /// <summary>
    /// Filled by InitializeDungeon from mMonsterTrans before MonsterChange is called.
    /// RealSizePercent is 10 divided by the x scale, so a scale of 2.5 gives 4.
    /// </summary>
    private Vector2 DefaultSize;
    private float RealSizePercent;

    /// <summary>
    /// InitializeDungeon sets these inside a loop over the three special transforms, and each pass
    /// overwrites them. After the loop they hold the values of mSpecialMonsterTrans[2].
    /// </summary>
    private Vector2 SpecialMonsterDefaultSize;
    private float SpecialMonsterRealSizePercent;

    public Spine.Unity.SkeletonRenderer mMonsterRenderer;

    public ParticleSystem mSuperAttackParticle;
    public ParticleSystem mSkillParticle1;

    public ParticleSystem mHealParticle;

    public ParticleSystem mDieParticle;

    public GameObject mLockSprite;
    public HDLabel mDungeonLockLabel;
    /// <summary>
    /// Reused for every lock message. Each build first empties it with Remove(0, Length), so text
    /// from an earlier call never carries over.
    /// </summary>
    private System.Text.StringBuilder LockSB = new System.Text.StringBuilder();
    public DungeonEquipObject[] mDungeonEquipObjects;

    public UI2DSprite BackgroundSpriteObject;

    public HDLabel RankingTitleLabel;
    public HDLabel RankingCountLabel;

    public GameObject BossEffect;

    public UISprite[] SkillUsingSprites;

    private bool mBossFailed = false;

    public BoxCollider mCollider;
    public UIDragScrollView mDrag;
    // 사망 처리 시 대기 시간
    private float DeadWaitTime = 0;

    // 기믹 몹 관련 변수
    private Vector2 WorldTouchPos = Vector2.zero;
    /// <summary>
    /// Starts at the Common random-touch interval when the component is created.
    /// </summary>
    private float mWorldTouchWaitTime = Common.WorldDungeonTouchRandomTime;
    private WorldMonsterTouchType mWorldTouchIndex = WorldMonsterTouchType.None;
    private WorldMonsterTouchType mWorldTouchUserIndex = WorldMonsterTouchType.None;
    private long[] mDamageScore = new long[5];

    public long mLongDPS;
    
    public GameObject RankingBackgroundObject;

    public GameObject DragonRaidSkillBoardObject;
    public HDLabel DragonRaidSkillBoardLabel;


    // 몬스터 스킬 발동 시 몬스터 움직임 관련 변수
    private float idlespeed = 0.5f;
    // 몬스터 스킬 발동 시 몬스터 움직임 관련 변수
    private List<int> randomList = new List<int>();

    // 속성별 색상(Max / Min)은 간단히 Enum으로 표현하기 힘들 것으로 예상되어 별도로 정의함.

    // 불속성 색상
    private Color FireMin = new Color(0.9725f, 0.5803f, 0.2466f);    
    private Color FireMax = new Color(0.5058f, 0f, 0.0196f);
    // 물 속성
    private Color WaterMin = new Color(0.0823f, 0.68f, 0.9294f);
    private Color WaterMax = new Color(0f, 0.2549f, 0.6745f);
    // 번개 속성
    private Color ThunderMin = new Color(1f, 0.8588f, 0.7843f);
    private Color ThunderMax = new Color(0.9882f, 0.5333f, 0.1333f);
    // 땅 속성
    private Color EarthMin = new Color(0.345f, 0.7686f, 0.0705f);
    private Color EarthMax = new Color(0.0313f, 0.1843f, 0.0823f);
    // 어둠 속성
    private Color DarkMin = new Color(0.596f, 0.3647f, 0.9921f);
    private Color DarkMax = new Color(0.2431f, 0.0156f, 0.3882f);
    // 빛 속성 
    private Color LightMin = new Color(0.8549f, 0.9803f, 0.9764f);
    private Color LightMax = new Color(0.1411f, 0.6862f, 0.7372f);
    // 무속성 / 드래곤 레이드에서 사용
    private Color NeutralMin = new Color(0.847f, 0.847f, 0.847f);
    private Color NeutralMax = new Color(0.5647f, 0.5647f, 0.5647f);


    private float[] mSkillBuffAttributeAttUp = new float[7];

    private float mSkillBuffAttUp = 0;
    private float mSkillBuffAttMaxUp = 0;
    private float mSkillBuffAttSpeedUp = 0;
    private float mSkillBuffCriticalPerUp = 0;
    private float mSkillBuffCriticalUp = 0;
    private float mSkillBuffDurabilityDown = 0;
    private float mSkillBuffExpUp = 0;
    private float mSkillBuffPartyExpUp = 0;
    private float mSkillBuffGoldUp = 0;
    private float mSkillDoubleAttack = 0;
    private float mSkillTripleAttack = 0;
    private float mSkillBossAttDmgUp = 0;
    private float mSkillNormalMonAttDmgUp = 0;
    private float mSkillCooltimeDown = 0;
    private float mSkillCooltimeSpeedDown = 0;
    private float mSkillDeBuffMonsterDefDown = 0;
    private float mSkillDeBuffMonsterDexDown = 0;
    private float mSkillDeBuffMonsterHealDown = 0;
    private float HealCoolTime = 0;
    private bool isHealer = false;

    private float backupTime;

    private float mCommonDeltaTime;

    private bool mSkillEffectFlag = false;

    private int skillValue = 0;
    private float skillValueAcc = 0;

    private bool mMonsterShockFlag = false;
    private float mMonsterShockTime = 0;

    // 던전 보상 상자 링크 관련 정보
    private int mGiftOrder = 0;
    private float mGiftWaitTime = 0;

    public ItemGetEffect[] mItemGetEffects;
    private int mItemGetEffectOrder;

    public GetItemObject mGetItemObject;

    private bool bHpDecreasingFlag = false;
    private float fHPDecreasingGapPercent;
    private string MonsterBackupName = string.Empty;

    public GameObject[] BuffObjects;
    public HDLabel[] BuffTimeLabels;

    public Transform[] ShakeObjects;
    public Vector3[] ShakeObjectsBasicPosition;

    public GameObject RepairObject;
    public HDLabel RepairLabel;

    public TweenRotation[] EquipObjectsTrans;

    public bool EquipRotationFlag;

    public UISprite[] HeroObjectSprites;
    public UISprite[] HeroObjectGradeSprites;

    private float[] skillUseEffectTime = new float[5];

    public HDLabel SpecialDungeonLimitTimeLabel;

    public UILabel[] BuffLevelLabels;

    private int[] backupSeconds = new int[6];

    public Transform DungeonInfoUI;
    public UIWidget DungeonInfoUIWidget;

    private int SpecialDungeonEndNowTime;
    public int SpecialDungeonGold;
    public int SpecialDungeonStone;

    private int backupAutoRepairTicket;

    private bool DoubleIsLeft = false;

    private TreasureDungeonMonData mTreasureMonsterData;


    // UI
    public GameObject[] WorldTouchSprites;
    public ParticleSystem[] WorldTouchParticles;
    public UIWidget WorldTouchRect;

    private long mTotalDamage = 0;

    private bool monsterAniInit = false;
    private bool SmonsterAniInit = false;

    private bool DeadProcessingFlag = false;
    private bool DeadRewardFlag = false;

    private int backupDisplayGold = 0;

    private MonsterDeadAnimationState mMonDeadAniState;
    
    private float SkillEffectTime = 0;

    private bool changeflag = false;

    private int SecBackup;

    /// <summary>
    /// Caches the DataManager singleton that InitializeDungeon and OpenWaitCo read. It also gives
    /// mDungeonData and mMonsterData fresh instances until InitializeDungeon swaps in the list
    /// entry, and starts with no boss stage.
    /// </summary>
    void Awake()
    {
        DM = DataManager.instance;

        mDungeonData = new DungeonData();
        mMonsterData = new MonsterInfo();

        mBossStageFlag = false;
        mBossMonsterLimitTime = 0;
    }

    /// <summary>
    /// Spine completion handler for the main skeleton. Once a "damage" animation finishes and the
    /// monster's HP is still above zero, the skeleton returns to "idle" at idlespeed. With HP at
    /// zero the skeleton is left as it is.
    /// </summary>
    public void CompleteListener1(Spine.TrackEntry trackEntry)
    {
        if (trackEntry.Animation.Name.Equals("damage") && mMonsterData.HP > 0)
            Util.instance.PlaySpineAnimation(MonsterSpineObject, "idle", false, idlespeed);
    }

    /// <summary>
    /// Same handler for special skeleton 0. This handler and the next two test the shared
    /// mMonsterData.HP, not a value per skeleton, so all three go back to idle on the same HP
    /// condition.
    /// </summary>
    public void CompleteListener2(Spine.TrackEntry trackEntry)
    {
        if (trackEntry.Animation.Name.Equals("damage") && mMonsterData.HP > 0)
            Util.instance.PlaySpineAnimation(SpecialMonsterSpineObjects[0], "idle", false, idlespeed);
    }

    public void CompleteListener3(Spine.TrackEntry trackEntry)
    {
        if (trackEntry.Animation.Name.Equals("damage") && mMonsterData.HP > 0)
            Util.instance.PlaySpineAnimation(SpecialMonsterSpineObjects[1], "idle", false, idlespeed);
    }

    public void CompleteListener4(Spine.TrackEntry trackEntry)
    {
        if (trackEntry.Animation.Name.Equals("damage") && mMonsterData.HP > 0)
            Util.instance.PlaySpineAnimation(SpecialMonsterSpineObjects[2], "idle", false, idlespeed);
    }

    // 던전 시작 시 몬스터 오브젝트 초기화
    public void InitializeDungeon(int index)
    {
        // The int index is cast to DungeonType, so the caller's numbering has to follow the enum
        // order. The same index also selects the row of Common.DungeonOpenCondition used for the
        // lock text below.
        mDungeonData = DM.vDungeonDataList[(DungeonType)index];

        // Builds the lock message with one "DungeonOpenText1" line per required dungeon, each
        // filled with that dungeon's title and the required level from one column of the condition
        // row, then closes with "DungeonOpenText2". NormalDungeon2 lists one condition,
        // NormalDungeon3 two, RebirthDungeon three and MagicDungeon four. These are the same
        // columns OpenWaitCo checks.
        switch(mDungeonData.mDungeonType)
        {
            case DungeonType.NormalDungeon2:
                LockSB.Remove(0, LockSB.Length);
                LockSB.Append(string.Format(TextManager.instance.GetText("DungeonOpenText1"), TextManager.instance.GetText("ItemDungeonTitleText"), Common.DungeonOpenCondition[index, 0].ToString()));
                LockSB.Append("\n");
                LockSB.Append(TextManager.instance.GetText("DungeonOpenText2"));
                mDungeonLockLabel.ForceText(LockSB.ToString());
                break;
            case DungeonType.NormalDungeon3:
                LockSB.Remove(0, LockSB.Length);
                LockSB.Append(string.Format(TextManager.instance.GetText("DungeonOpenText1"), TextManager.instance.GetText("ItemDungeonTitleText"), Common.DungeonOpenCondition[index, 0].ToString()));
                LockSB.Append("\n");
                LockSB.Append(string.Format(TextManager.instance.GetText("DungeonOpenText1"), TextManager.instance.GetText("ItemDungeonTitleText2"), Common.DungeonOpenCondition[index, 1].ToString()));
                LockSB.Append("\n");
                LockSB.Append(TextManager.instance.GetText("DungeonOpenText2"));
                mDungeonLockLabel.ForceText(LockSB.ToString());
                break;
            case DungeonType.RebirthDungeon:
                LockSB.Remove(0, LockSB.Length);
                LockSB.Append(string.Format(TextManager.instance.GetText("DungeonOpenText1"), TextManager.instance.GetText("ItemDungeonTitleText"), Common.DungeonOpenCondition[index, 0].ToString()));
                LockSB.Append("\n");
                LockSB.Append(string.Format(TextManager.instance.GetText("DungeonOpenText1"), TextManager.instance.GetText("ItemDungeonTitleText2"), Common.DungeonOpenCondition[index, 1].ToString()));
                LockSB.Append("\n");
                LockSB.Append(string.Format(TextManager.instance.GetText("DungeonOpenText1"), TextManager.instance.GetText("ItemDungeonTitleText3"), Common.DungeonOpenCondition[index, 2].ToString()));
                LockSB.Append("\n");
                LockSB.Append(TextManager.instance.GetText("DungeonOpenText2"));
                mDungeonLockLabel.ForceText(LockSB.ToString());
                break;
            case DungeonType.MagicDungeon:
                LockSB.Remove(0, LockSB.Length);
                LockSB.Append(string.Format(TextManager.instance.GetText("DungeonOpenText1"), TextManager.instance.GetText("ItemDungeonTitleText"), Common.DungeonOpenCondition[index, 0].ToString()));
                LockSB.Append("\n");
                LockSB.Append(string.Format(TextManager.instance.GetText("DungeonOpenText1"), TextManager.instance.GetText("ItemDungeonTitleText2"), Common.DungeonOpenCondition[index, 1].ToString()));
                LockSB.Append("\n");
                LockSB.Append(string.Format(TextManager.instance.GetText("DungeonOpenText1"), TextManager.instance.GetText("ItemDungeonTitleText3"), Common.DungeonOpenCondition[index, 2].ToString()));
                LockSB.Append("\n");
                LockSB.Append(string.Format(TextManager.instance.GetText("DungeonOpenText1"), TextManager.instance.GetText("RebirthDungeonTitleText"), Common.DungeonOpenCondition[index, 3].ToString()));
                LockSB.Append("\n");
                LockSB.Append(TextManager.instance.GetText("DungeonOpenText2"));
                mDungeonLockLabel.ForceText(LockSB.ToString());
                break;
            case DungeonType.GoldDungeon:
            case DungeonType.FireDungeon:
            case DungeonType.WaterDungeon:
            case DungeonType.ThunderDungeon:
            case DungeonType.EarthDungeon:
            case DungeonType.DarkDungeon:
            case DungeonType.LightDungeon:
            case DungeonType.NoneDungeon:
            case DungeonType.TreasureDungeon:
            case DungeonType.WorldDungeon:
                // These types get their stored level set back to 1 on every initialization, so the
                // label code below always sees level 1 for them.
                mDungeonData.sDungeonLevel.Value = 1;
                break;
        }        

        // For a normal dungeon that is the one being viewed, the label shows "MAX" when the level
        // equals the monster count for the type, and otherwise the level itself. For example, with
        // a count of 100, level 100 shows "MAX" and level 37 shows "37".
        if (mDungeonType < DungeonType.GoldDungeon && DM.mNowViewDungeon == mDungeonData.mDungeonType )
        {
            DM.GM.StageLabel.text = (mDungeonData.sDungeonLevel.Value == DM.mDungeonMonsterData.GetCount(mDungeonType)) ? "MAX" : mDungeonData.sDungeonLevel.Value.ToString();
        }
        else if (mDungeonType == DungeonType.GoldDungeon && DM.mNowViewDungeon == mDungeonData.mDungeonType)
        {
            // Gold stages are shown as level times five. Since the level was just set to 1, this
            // reads "5" unless GetCount returns 1.
            DM.GM.StageLabel.text = (mDungeonData.sDungeonLevel.Value == DM.mDungeonMonsterData.GetCount(mDungeonType)) ? "MAX" : (mDungeonData.sDungeonLevel.Value * 5).ToString();
        } 
        else if (mDungeonType == DungeonType.TreasureDungeon)
        {
            DM.GM.StageLabel.text = DM.mTreasureSelectFloor.ToString();
        }
        else if (mDungeonType == DungeonType.WorldDungeon)
        {
            // The world stage index is zero-based and shown one-based: index 0 at level 1 reads
            // "1-1".
            DM.GM.StageLabel.text = string.Format("{0}-{1}", DM.mWorldMapNowStageIndex+1, mDungeonData.sDungeonLevel.Value.ToString());
        }
        else
        {
            // Catches every case not matched above, including a normal or gold dungeon that is not
            // the viewed one. It writes weekly floor and level, so floor 4 at level 1 reads "4-1".
            DM.GM.StageLabel.text = string.Format("{0}-{1}",DM.mWeeklySelectFloor, mDungeonData.sDungeonLevel.Value.ToString());
        }

        DM.GM.StageTitleLabel.ForceText(TextManager.instance.GetText("Common_Stage"));
        
        // Captured before MonsterChange runs. It is read from the transform as it stands at this
        // moment.
        DefaultSize = mMonsterTrans.localScale;

        for (int i = 0; i < 3; i++)
        {
            SpecialMonsterDefaultSize = mSpecialMonsterTrans[i].localScale;
            SpecialMonsterRealSizePercent = 10 / mSpecialMonsterTrans[i].localScale.x;
        }

        RealSizePercent = 10 / mMonsterTrans.localScale.x;

        MonsterChange();

        // Gold and later panels stop taking taps and stop forwarding drags to the NGUI scroll
        // view.
        if (index >= (int)DungeonType.GoldDungeon)
        {
            mCollider.enabled = false;
            mDrag.enabled = false;
        }

        // Index 0 is always playable whatever its unlock flag says. Any other dungeon is locked
        // until mUnlockFlag is true.
        if (index == 0)
        {
            // 첫 번째 던전이면 처음부터 플레이
            mDungeonState = DungeonState.Playing;
        }
        else if (mDungeonData.mUnlockFlag == false)
        {
            // 해당 던전에 대한 조건이 충분하지 않다면 기본 메시지 출력
            mDungeonState = DungeonState.Lock;
        }
        else
        {
            // 기본 던전, 조건이 만족한 던전은 바로 플레이
            mDungeonState = DungeonState.Playing;
        }

        // A locked panel shows only the lock sprite and hides the main skeleton. This branch
        // leaves the special skeletons untouched.
        if (mDungeonState == DungeonState.Lock)
        {
            // 잠긴 던전은 잠김 상태 이미지 출력            
            mLockSprite.SetActive(true);
            MonsterSpineObject.gameObject.SetActive(false);
        }
        else if (mDungeonState == DungeonState.Playing)
        {
            // Chooses the skeleton layout: one main skeleton for normal dungeons and DragonRaid,
            // the three special skeletons for everything else. OpenWaitCo and OpenDungeon repeat
            // the same choice when they unlock.
            if (mDungeonType < DungeonType.GoldDungeon || mDungeonType == DungeonType.DragonRaid)
            {
                mLockSprite.SetActive(false);
                MonsterSpineObject.gameObject.SetActive(true);

                for (int i = 0; i < 3; i++)
                    SpecialMonsterSpineObjects[i].gameObject.SetActive(false);
            }
            else
            {
                mLockSprite.SetActive(false);              

                for (int i = 0; i < 3; i++)
                    SpecialMonsterSpineObjects[i].gameObject.SetActive(true);

                MonsterSpineObject.gameObject.SetActive(false);
            }
        }
        // 현재 파티 정보를 Refresh
        PartyInfoRefresh();
        // 파티 장비 장착 UI을 전부 Refresh, 잠금여부는 변하지 않음.
        if (mDungeonState != DungeonState.Lock)
            DungeonEquipInfoRefresh(false, true, true);

        // Cover-fits the background. It first scales to the screen height; if the resulting width
        // would be wider than the screen, it keeps that size and crops the sides. Otherwise it
        // scales to the screen width instead. For a 720x1280 screen and a 1000x1000 sprite, the
        // ratio is 1.28 and the width 1280 exceeds 720, giving 1280x1280. For a 1280x720 screen,
        // 720 is not wider than 1280, so the ratio becomes 1.28 and the result is again 1280x1280.
        // The ratio is taken from the widget's current size, so calling this again scales from
        // whatever size the previous call left.
        float fTotalRatio = DM.ScreenSize.y / BackgroundSpriteObject.height;

        if ((DM.ScreenSize.x < BackgroundSpriteObject.width * fTotalRatio) == true)
        {
            BackgroundSpriteObject.width = (int)(BackgroundSpriteObject.width * fTotalRatio);
            BackgroundSpriteObject.height = (int)(DM.ScreenSize.y);
        }
        else
        {
            fTotalRatio = DM.ScreenSize.x / BackgroundSpriteObject.width;

            BackgroundSpriteObject.width = (int)DM.ScreenSize.x;
            BackgroundSpriteObject.height = (int)(BackgroundSpriteObject.height * fTotalRatio);
        }

        // Points each of the five equip objects back at this panel. For normal dungeons it also
        // shows each slot's required open level. It clears SpecialAttackFlag for all slots.
        for (int i = 0; i < 5; i++)
        {
            // 파티원 오브젝트의 부모를 던전으로 변경
            mDungeonEquipObjects[i].mParentObject = this;

            if (mDungeonType < DungeonType.GoldDungeon )
            {
                mDungeonEquipObjects[i].LockLabel.text = string.Format(TextManager.instance.GetText("WeaponOpenText"), mDungeonData.mOpenEquipLevel[i]);
            }

            SpecialAttackFlag[i] = false;
        }

        // The unlock poll runs only for locked types strictly between index 0 and GoldDungeon.
        // Index 0 is skipped because it was forced to Playing above.
        if ( ((int)mDungeonType > 0 && (int)mDungeonType < (int)DungeonType.GoldDungeon) && mDungeonData.mUnlockFlag == false)
            StartCoroutine(OpenWaitCo());

        BackgroundSpriteObject.sprite2D = MapManager.instance.GetMapSprite(mDungeonType);

        // Puts the monster and the second shake object at y = -130. The basic positions are
        // recorded only after that, so later shakes return to this spot.
        ShakeObjects[1].transform.localPosition = new Vector3(0, -130.0f, 0.0f);
        mMonsterTrans.localPosition = new Vector3(0, -130.0f, 0.0f);

        // The array is rebuilt on every call, so it always holds exactly the two shake objects'
        // current positions.
        ShakeObjectsBasicPosition = new Vector3[2];
        ShakeObjectsBasicPosition[0] = ShakeObjects[0].transform.localPosition;
        ShakeObjectsBasicPosition[1] = ShakeObjects[1].transform.localPosition;

        // Sets the ranking title for each type. DragonRaid gets no title; instead it moves the
        // monster to y = -100 and records that as the second shake object's basic position, which
        // has to happen after the generic -130 placement above.
        switch (mDungeonType)
        {
            case DungeonType.NormalDungeon1:
                RankingTitleLabel.SetText(TextManager.instance.GetText("ItemDungeonTitleText"));
                break;
            case DungeonType.NormalDungeon2:
                RankingTitleLabel.SetText(TextManager.instance.GetText("ItemDungeonTitleText2"));
                break;
            case DungeonType.NormalDungeon3:
                RankingTitleLabel.SetText(TextManager.instance.GetText("ItemDungeonTitleText3"));
                break;
            case DungeonType.RebirthDungeon:
                RankingTitleLabel.SetText(TextManager.instance.GetText("RebirthDungeonTitleText"));
                break;
            case DungeonType.MagicDungeon:
                RankingTitleLabel.SetText(TextManager.instance.GetText("MagicDungeonTitleText"));
                break;
            case DungeonType.FireDungeon:
                RankingTitleLabel.SetText(TextManager.instance.GetText("FireDungeonTitleText"));
                break;
            case DungeonType.GoldDungeon:
                RankingTitleLabel.SetText(TextManager.instance.GetText("GoldDungeonTitleText"));
                break;
            case DungeonType.LightDungeon:
                RankingTitleLabel.SetText(TextManager.instance.GetText("LightDungeonTitleText"));
                break;
            case DungeonType.NoneDungeon:
                RankingTitleLabel.SetText(TextManager.instance.GetText("NoneDungeonTitleText"));
                break;
            case DungeonType.ThunderDungeon:
                RankingTitleLabel.SetText(TextManager.instance.GetText("ThunderDungeonTitleText"));
                break;
            case DungeonType.WaterDungeon:
                RankingTitleLabel.SetText(TextManager.instance.GetText("WaterDungeonTitleText"));
                break;
            case DungeonType.DarkDungeon:
                RankingTitleLabel.SetText(TextManager.instance.GetText("DarkDungeonTitleText"));
                break;
            case DungeonType.EarthDungeon:
                RankingTitleLabel.SetText(TextManager.instance.GetText("EarthDungeonTitleText"));
                break;
            case DungeonType.TreasureDungeon:
                RankingTitleLabel.SetText(TextManager.instance.GetText("TreasureDungeonTitleText"));
                break;
            case DungeonType.WorldDungeon:
                RankingTitleLabel.SetText(TextManager.instance.GetText("WorldDungeonTitleText"));
                break;
            case DungeonType.DragonRaid:
                mMonsterTrans.localPosition = new Vector3(0, -100.0f, 0.0f);
                ShakeObjects[1].transform.localPosition = new Vector3(0, -100.0f, 0.0f);
                ShakeObjectsBasicPosition[1] = ShakeObjects[1].transform.localPosition;
                break;
        }

        // Passes the previous and current rankings for this dungeon type from the ranking list.
        RankingRefresh(DataManager.instance.vRankingList[mDungeonType].nPrevRanking, DataManager.instance.vRankingList[mDungeonType].nNowRanking);
    }

    /// <summary>
    /// Prepares the panel for a new run. Equipment is refreshed unless the panel is locked, and the
    /// boss flags are cleared before a new monster is set up. NormalDungeon3 keeps its boss-stage
    /// flag across the reset.
    /// </summary>
    public void DungeonReset()
    {
        if (mDungeonState != DungeonState.Lock)
            DungeonEquipInfoRefresh(false, true, true);

        if(mDungeonType != DungeonType.NormalDungeon3)
            mBossStageFlag = false;

        mBossFailed = false;
        MonsterChange();
        CommonUIRefresh();
    }

    /// <summary>
    /// Checks the unlock conditions once per frame through yield return null. In each case, column
    /// k of the condition row is compared with an earlier dungeon's best level, counting back from
    /// the nearest: for MagicDungeon, column 0 is checked against mDungeonType - 4 and column 3
    /// against mDungeonType - 1. Every listed condition has to be met at once. For a type not
    /// listed in the switch, check stays false and the loop keeps yielding.
    /// </summary>
    private IEnumerator OpenWaitCo()
    {
        while(true)
        {
            bool check = false;

            switch (mDungeonType)
            {
                case DungeonType.NormalDungeon2:

                    if (DM.vDungeonDataList[mDungeonType - 1].sDungeonBestLevel.Value >= Common.DungeonOpenCondition[(int)mDungeonType, 0])
                        check = true;
                    break;
                case DungeonType.NormalDungeon3:
                    {
                        if (DM.vDungeonDataList[mDungeonType - 2].sDungeonBestLevel.Value >= Common.DungeonOpenCondition[(int)mDungeonType, 0] &&
                            DM.vDungeonDataList[mDungeonType - 1].sDungeonBestLevel.Value >= Common.DungeonOpenCondition[(int)mDungeonType, 1])
                            check = true;
                    }
                    break;
                case DungeonType.RebirthDungeon:
                    {
                        if (DM.vDungeonDataList[mDungeonType - 3].sDungeonBestLevel.Value >= Common.DungeonOpenCondition[(int)mDungeonType, 0] &&
                            DM.vDungeonDataList[mDungeonType - 2].sDungeonBestLevel.Value >= Common.DungeonOpenCondition[(int)mDungeonType, 1] &&
                            DM.vDungeonDataList[mDungeonType - 1].sDungeonBestLevel.Value >= Common.DungeonOpenCondition[(int)mDungeonType, 2])
                            check = true;
                    }
                    break;
                case DungeonType.MagicDungeon:
                    {
                        if (DM.vDungeonDataList[mDungeonType - 4].sDungeonBestLevel.Value >= Common.DungeonOpenCondition[(int)mDungeonType, 0] &&
                            DM.vDungeonDataList[mDungeonType - 3].sDungeonBestLevel.Value >= Common.DungeonOpenCondition[(int)mDungeonType, 1] &&
                            DM.vDungeonDataList[mDungeonType - 2].sDungeonBestLevel.Value >= Common.DungeonOpenCondition[(int)mDungeonType, 2] &&
                            DM.vDungeonDataList[mDungeonType - 1].sDungeonBestLevel.Value >= Common.DungeonOpenCondition[(int)mDungeonType, 3])
                            check = true;
                    }
                    break;
            }

            // On success the panel switches layout, becomes Playing, refreshes its equipment,
            // stores the unlock flag and shows a toast. It also records the newly opened type and
            // turns on the drag helper, then break ends the coroutine.
            if(check)
            {
                mLockSprite.SetActive(false);

                if (mDungeonType < DungeonType.GoldDungeon || mDungeonType == DungeonType.DragonRaid)
                {
                    mLockSprite.SetActive(false);
                    MonsterSpineObject.gameObject.SetActive(true);

                    for (int i = 0; i < 3; i++)
                        SpecialMonsterSpineObjects[i].gameObject.SetActive(false);
                }
                else
                {
                    mLockSprite.SetActive(false);

                    for (int i = 0; i < 3; i++)
                        SpecialMonsterSpineObjects[i].gameObject.SetActive(true);

                    MonsterSpineObject.gameObject.SetActive(false);
                }

                mDungeonState = DungeonState.Playing;
                DungeonEquipInfoRefresh(false, false, false);
                mDungeonData.mUnlockFlag = true;
                HDPopup.PopupManager.instance.CreateToast(TextManager.instance.GetText("NewDungeonOpenText"));
                DM.NewOpenDungeonType = mDungeonType;
                DM.GM.SetDrageHelper(true);
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Unlocks the panel straight away with the same layout switch, state change, equipment refresh
    /// and toast as OpenWaitCo's success branch. It does not check any condition, and it does not
    /// set DM.NewOpenDungeonType or the drag helper.
    /// </summary>
    public void OpenDungeon()
    {
        mLockSprite.SetActive(false);

        if ((mDungeonType < DungeonType.GoldDungeon) || (mDungeonType == DungeonType.DragonRaid))
        {
            mLockSprite.SetActive(false);
            MonsterSpineObject.gameObject.SetActive(true);

            for (int i = 0; i < 3; i++)
                SpecialMonsterSpineObjects[i].gameObject.SetActive(false);
        }
        else
        {
            mLockSprite.SetActive(false);

            for (int i = 0; i < 3; i++)
                SpecialMonsterSpineObjects[i].gameObject.SetActive(true);

            MonsterSpineObject.gameObject.SetActive(false);

        }

        mDungeonState = DungeonState.Playing;
        DungeonEquipInfoRefresh(false, false, false);
        mDungeonData.mUnlockFlag = true;
        HDPopup.PopupManager.instance.CreateToast(TextManager.instance.GetText("NewDungeonOpenText"));
    }
}
