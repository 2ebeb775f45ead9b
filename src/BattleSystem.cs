/*
 * Holds the shared state of a real-time duel between an actor side and an enemy side. That state
 * covers UI references, timer, charge and cooldown caps, range and layout values, per-side skill
 * tables, AI scoring weights and end-of-battle reward tallies. Because the class is partial, these
 * fields are shared by every other part of BattleSystem. ActorId resolves the battler id acting
 * for a side, preferring a chosen helper over the first entry. BaseInitialize clears the
 * per-battle counters and collections, including move-cost lists held on BattleVaule, so a new
 * battle does not inherit the previous battle's entries.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Spine.Unity;

public partial class BattleSystem : MonoBehaviour
{
    /// <summary>
    /// Static reference through which other code can reach a BattleSystem without holding its own
    /// reference.
    /// </summary>
    public static BattleSystem instance;  
    public GameObject battleWindow;
    /// <summary>
    /// Int arrays keyed by an int id; BaseInitialize replaces the whole dictionary, so entries
    /// added before that call are dropped.
    /// </summary>
    public Dictionary<int, int[]> battlerDpValue;
    public Image actorDpBar, enemyDpBar;
    /// <summary>
    /// Two parallel GameObject arrays set in the inspector; their lengths come from the scene, not
    /// from this code.
    /// </summary>
    public GameObject[] showActorMenuButton, xxPoint;
    private bool battleEnd = false;
    /// <summary>
    /// Integer tally starting at 0, kept next to battleEnd as part of the end-of-battle state.
    /// </summary>
    private int getXXPoint = 0;
    
    #region 战斗时间参量
    //时间条相关
    //最大时间计数,战斗条上的最大时间进度，走过的实际时间为该值除以1800
    private const int maxMoveTime = 18000;
    //战力充能相关
    private const int maxMagic = 18000;
    /// <summary>
    /// Magic and strength share the 18000 cap of the move timer, so at equal rates all three bars
    /// fill in the same number of steps.
    /// </summary>
    private const int maxStrength = 18000;
    //武器冷却相关
    private const int maxWeaponCd = 30000;
    //部位破坏相关
    private const int maxActionCd = 20000;
    //分数威力相关
    //用于防止除0
    private const int minDamagePower = 20;
    /// <summary>
    /// The attack-power cap of 200 is ten times the 20 floor, so power values fall within a factor
    /// of ten.
    /// </summary>
    private const int maxAttackPower = 200;
    //内功最大输出
    private const int maxGongFaPower = 300;
    //战力充能参量
    private const float baseLoopTime = 0.15f;
    //暂停相关
    public Image timePauseBar;
    public GameObject timePauseButton, timePauseBack;
    public Text timePauseText;
    public bool timePause = false;
    /// <summary>
    /// A time scale of 1 is kept as its own value, apart from the pause flags, so a pause can be
    /// lifted back to this scale.
    /// </summary>
    private float baseTimeScale = 1f;
    public bool aotoPause = false;
    /// <summary>
    /// Movement, attack and skill each have a separate pause flag, all false at start, so one cause
    /// can be cleared without touching the others or timePause.
    /// </summary>
    private bool movePause = false, attackPause = false, gongFaPause = false;
    #endregion

    #region 战场图
    //基本种族战斗动画
    public SkeletonAnimation actor, enemy,otherActor,otherEnemy;
    /// <summary>
    /// Spine plays animations on numbered tracks, and a higher track overrides lower ones on the
    /// bones it keys. Attack (1), skill (2) and death (3) can therefore layer over the base loop on
    /// track 0.
    /// </summary>
    private const int baseTrackId = 0, attackTrackId = 1, gongFaTrackId = 2,deadTrackId = 3;
    //范围相关
    public Text battleRangeText;
    /// <summary>
    /// The logical distance between the two battlers. showBattlerRange is the separate value used
    /// for display, so the shown number can trail the real one.
    /// </summary>
    public int battleRange = 0;
    private int showBattlerRange = 0;
    public RectTransform battleRangeLine, battlerActor, battlerEnemy;
    private readonly int rangeLineXSize = 10;
    /// <summary>
    /// rangeSize 350 is a float layout length for the range line. moveRunTime 0.4 is twice moveTime
    /// 0.2, so the run variant lasts twice as long.
    /// </summary>
    private const float rangeSize = 350f, moveTime = 0.2f, moveRunTime = 0.4f;
    /// <summary>
    /// Both sides start with a needed range of 60, each paired with its own slider and text.
    /// </summary>
    public int actorNeedRange = 60, enemyNeedRange = 60;
    public Slider actorNeedRangeSlider, enemyNeedRangeSlider;
    public Text actorNeedRangeText, enemyNeedRangeText;
    public Transform[] battleStateHolder;
    //图层设置2.0
    public RectTransform BattleBaseBack,BattleMiddleBack,BattleLeftBack,BattleRightBack,BattleBottomBack;
    /// <summary>
    /// Three float scales below 1, from the battler at .5 through the back layer at .75 to the far
    /// layer at .8.
    /// </summary>
    private const float baseBattlerSize = .5f,baseFarSize = .8f,baseBackSize = .75f;
    //行动参考范围
    public int actorAddAttackRange = 0, enemyAddAttackRange = 0;
    #endregion

    #region 基础UI
    //移动标识
    public GameObject actorMoveBackIcon,actorMoveGoinIcon,enemyMoveBackIcon,enemyMoveGoinIcon;
    //移动相关
    private Dictionary<int, int[]> actorAttackGongFas = new Dictionary<int, int[]>();
    /// <summary>
    /// The actor and enemy attack, move and defence skill tables are created once as fields.
    /// BaseInitialize does not replace them, so clearing them between battles is not part of that
    /// method.
    /// </summary>
    private Dictionary<int, int[]> actorMoveGongFas = new Dictionary<int, int[]>();
    private Dictionary<int, int[]> actorDefGongFas = new Dictionary<int, int[]>();
    private List<int> actorOtherEffect = new List<int>();
    /// <summary>
    /// The only enemy skill table exposed publicly; unlike the split attack, move and defence
    /// tables, it is not marked private.
    /// </summary>
    public Dictionary<int, int[]> enemyGongFas = new Dictionary<int, int[]>();
    private Dictionary<int, int[]> enemyAttackGongFas = new Dictionary<int, int[]>();
    private Dictionary<int, int[]> enemyMoveGongFas = new Dictionary<int, int[]>();
    private Dictionary<int, int[]> enemyDefGongFas = new Dictionary<int, int[]>();
    private List<int> enemyOtherEffect = new List<int>();
    /// <summary>
    /// Both sides share the same move-cost cap of 3. The icon arrays below are set in the
    /// inspector, so their lengths come from the scene.
    /// </summary>
    private readonly int actorMaxMoveCost = 3;
    private readonly int enemyMaxMoveCost = 3;
    public Image[] actorMoveCostIcon, enemyMoveCostIcon;
    
    //战场信息
    public ActorFace[] actorActorFace;
    
    //团队行动
    public RectTransform otherGongFaRange, moveGongFaRange, defGongFaRange;
    public GameObject[] teamActors;
    public Text[] teamActorName;
    public Transform[] teamActorAttackStarHolder, teamActorDefStarHolder;
    public Image[] teamActorHpBar, teamActorSpBar;
    //捕获
    private int actorBugSize = 0;
    public GameObject actorBugIcon;
    public Text actorBugSizeText;

    //门派招式
    public Transform[] actorGongFaHolder;
    public GameObject[] battleGongFa, weaponBreakImage;

    //战场信息
    public ActorFace[] enemyActorFace;
    
    public GameObject[] teamEnemys;
    public Text[] teamEnemyName;
    public Transform[] teamEnemyAttackStarHolder, teamEnemyDefStarHolder;
    public Image[] teamEnemyHpBar, teamEnemySpBar;
    /// <summary>
    /// Starts at 0; an int id of the main enemy, separate from the battler id arrays read by
    /// ActorId.
    /// </summary>
    private int mianEnemyId = 0;
    //捕获
    private int enemyBugSize = 0;
    public GameObject enemyBugIcon;
    public Text enemyBugSizeText;

    public GameObject actorDpIcon, enemyDpIcon;
    public Text autoBattleText;
    #endregion

    #region 数值条
    //攻击相关
    public Image actorAttackTimeBar, enemyAttackTimeBar;
    /// <summary>
    /// The elapsed timers are floats so fractional frame time can accumulate. The matching maxima
    /// below are ints.
    /// </summary>
    private float actorAttackTime = 0f, enemyAttackTime = 0f;
    public Image actorMoveTimeBar, enemyMoveTimeBar;
    private float actorMoveTime = 0f, enemyMoveTime = 0f;
    private int actorMaxAttackTime = 0, enemyMaxAttackTime = 0;
    //门派招式消耗相关
    public Dictionary<int, int[]> actorGongFaSp, enemyGongFaSp;
    /// <summary>
    /// A value of 0 is the starting state for both sides.
    /// </summary>
    private int actorNeedUseGongFa = 0, enemyNeedUseGongFa = 0;
    public Text[] actorGongFaSpText, enemyGongFaSpText, actorMaxSpText, enemyMaxSpText;
    //战力条
    public Text actorQiLevelText, enemyQiLevelText;
    public Image actorMagicBar, actorStrengthBar, enemyMagicBar, enemyStrengthBar;
    public int actorUseGongFaId = 0, enemyUseGongFaId = 0;
    /// <summary>
    /// No initializer, so all four start at 0f as float fields.
    /// </summary>
    private float actorMagic, actorStrength, enemyMagic, enemyStrength;
    private int actorNowUseingGongFa = 0, enemyNowUseingGongFa = 0;
    //武器冷却相关
    public Image[] chanageWeaponCdMask;
    //玩家可选武器
    public Toggle[] actorWeapons;
    public Image[] actorWeaponIcon;
    //交换信息
    public Transform actorChanageWeaponWindow;
    public Text actorChanageWeaponWindowText, actorAttackRangeText;
    public Transform enemyChanageWeaponWindow;
    public Text enemyChanageWeaponWindowText, enemyAttackRangeText;
    //武器统计相关
    public Image actorUseWeaponImage, enemyUseWeaponImage;
    public Text actorUseWeaponHpText, enemyUseWeaponHpText;
    //破损统计
    public GameObject actorUseWeaponBreakIcon, enemyUseWeaponBreakIcon;
    private int actorUseWeaponIndex = 0, enemyUseWeaponIndex = 0;
    /// <summary>
    /// Per-weapon cooldown arrays with no initializer; they stay null until assigned, and
    /// BaseInitialize does not allocate them.
    /// </summary>
    private float[] actorWeaponCd, enemyWeaponCd;
    public Text[] actorWeaponMoveObbsText, enemyWeaponMoveObbsText;
    public Text actorChangeWeaponPowerText, enemyChangeWeaponPowerText;
    public Text actorChangeWeaponSizeText, enemyChangeWeaponSizeText;
    public GameObject actorWeaponUp, enemyWeaponUp;
    //攻壳状态
    public GameObject actorCantAttackBack, enemyCantAttackBack;
    public Text actorDefRangeText, enemyDefRangeText;//测防御范围文本

    //修改参数相关
    //消耗
    public GameObject costIcon;
    public Image[] actorWeaponCostIcon, enemyWeaponCostIcon;
    public RectTransform actorCostDisk,enemyCostDisk;
    public RectTransform[] actorCostIconBack,enemyCostIconBack;
    public Transform actorActionCostHolder,enemyActionCostHolder;
    //计算消耗
    private SortedDictionary<int, int> actorActionCost,enemyActionCost;//(迫近、伸缩、交替、后退)0迫近1伸缩2交替3后退
    /// <summary>
    /// No initializer, so both stay null until assigned.
    /// </summary>
    private int[] actorWeaponCost,enemyWeaponCost;//预设武器消耗为除了搓柄所需外的消耗，因为搓柄无法使用，无消耗为0
    private int actorCostDiskIndex = 0, enemyCostDiskIndex = 0;
    private int actorCostIndex = 0, enemyCostIndex = 0;

    //破坏
    public Image Part7Bar;
    //蓄力攻击选择
    public GameObject attackPartChooseWindow,attackPartChooseMask;
    public Button[] attackPartChooseButton;
    public Text[] attackPartChooseText;
    public Image[] chooseCostIcons;
    public int[] attackPartChooseObbs;
    private int actorChooseObbs = 0, enemyChooseObbs = 0;
    /// <summary>
    /// -1 lies outside any valid array index, so it marks that no part has been chosen for either
    /// side yet.
    /// </summary>
    private int actorChooseAttackPart = -1, enemyChooseAttackPart = -1;
    private int[] choosePartGetCost;
    private bool chooseAttack = false;
    private int actorAttackTyp = 0,enemyAttackTyp = 0;
    private int actorAttackWeaponId = 0, enemyAttackWeaponId = 0;
    private int changeAttackRange = 0;
    /// <summary>
    /// Both sides start at 100, equal to attackMaxPower, so attack power begins at its cap.
    /// </summary>
    private int actorAttackPower = 100, enemyAttackPower = 100;
    private const int attackMaxPower = 100;
    private bool actorCanGetMoreTurn = true, enemyCanGetMoreTurn = true;
    /// <summary>
    /// Extra-turn counters start at 0 while both permission flags start true.
    /// </summary>
    private int actorMoreTurn = 0, enemyMoreTurn = 0;
    private bool actorGetCost = false, enemyGetCost = false;

    //卡牌(门派)信息
    public RectTransform actorGongFaNameBack, enemyGongFaNameBack;
    public Transform actorGongFaPowerBack, enemyGongFaPowerBack;
    public Text actorGongFaPowerText, enemyGongFaPowerText;
    public Text actorGongFaName, enemyGongFaName;
    public Image[] actorUseGongFaTimeBar,enemyUseGongFaTimeBar;
    public Graphic useGongFaMask;

    private float actorUseGongFaTime = 0f, enemyUseGongFaTime = 0f;
    /// <summary>
    /// The elapsed skill times are floats, while their maxima are ints, as with the attack timers.
    /// </summary>
    private int actorUseGongFaMaxTime = 0, enemyUseGongFaMaxTime = 0;
    /// <summary>
    /// A short float duration of .3, shorter than rotateTime's .3f only by type; the two values are
    /// equal.
    /// </summary>
    private const float colseGongFaNameTime = .3f;

    //私人治疗
    private Dictionary<int, int> actorDoHealSize = new Dictionary<int, int>();
    /// <summary>
    /// The heal, poison-removal and rage dictionaries are created here and again in BaseInitialize,
    /// so each battle starts with them empty.
    /// </summary>
    private Dictionary<int, int> actorDoRemovePoisonSize = new Dictionary<int, int>();
    private Dictionary<int, int> actorDoRageSize = new Dictionary<int, int>();
    private Dictionary<int, int> enemyDoHealSize = new Dictionary<int, int>();
    private Dictionary<int, int> enemyDoRemovePoisonSize = new Dictionary<int, int>();
    private Dictionary<int, int> enemyDoRageSize = new Dictionary<int, int>();
    public Text doHealSizeText, doRemovePoisonSizeText;
    public Button doHealButton, doRemovePoisonButton, battlerRunButton;
    public Image actorOtherDoImage, enemyOtherDoImage, actorOtherDoBar, enemyOtherDoBar;
    private int actorDoOtherTyp = 0, enemyDoOtherTyp = 0;
    /// <summary>
    /// Kept apart from actorDoOtherTyp and enemyDoOtherTyp, so a chosen type and an in-progress
    /// type can differ.
    /// </summary>
    private int actorDoingOtherTyp = 0, enemyDoingOtherTyp = 0;
    private float actorDoOtherTime = 0f, enemyDoOtherTime = 0f;
    private int actorDoOtherMaxTime = 0, enemyDoOtherMaxTime = 0;
    private int actorDoOtherPower = 0, enemyDoOtherPower = 0;
    /// <summary>
    /// maxDoOtherTime 15 and maxHealPower 600 are integer caps kept next to the per-side power and
    /// timer fields.
    /// </summary>
    private const int maxDoOtherTime = 15;
    private const int maxHealPower = 600;
    //攻壳
    public GameObject actorDefGongFa, enemyDefGongFa;
    public Image actorDefGongFaIcon, enemyDefGongFaIcon;
    public Image[] actorDefGongFaBar, enemyDefGongFaBar;
    private bool actorReAttack = false, enemyReAttack = false;
    /// <summary>
    /// Both defence flags start false for each side.
    /// </summary>
    private bool actorIsDefing = false, enemyIsDefing = false;

    //内功状态
    private int actorUseGongFaPower = 0, enemyUseGongFaPower = 0;
    private int actorUseGongFaMaxLevel, enemyUseGongFaMaxLevel;
    //攻击范围
    public int actorChangeWeaponAddPower = -1;
    private int actorChangeWeaponSize = 0;
    public int enemyChangeWeaponAddPower = -1;
    private int enemyChangeWeaponSize = 0;
    /// <summary>
    /// -1 marks that no weapon index is requested, because 0 is a valid index.
    /// </summary>
    private int actorNeedUseWeapon = -1;
    private int actorAttackMinRange = 0, actorAttackMaxRange = 0;
    private int enemyAttackMinRange = 0, enemyAttackMaxRange = 0;
    private int actorRangeColor = 0, enemyRangeColor = 0;
    /// <summary>
    /// readonly instead of const, so it can only be set here or in a constructor.
    /// </summary>
    private readonly float rotateTime = .3f;

    //统率值
    private int actorBol = 0,actorEve = 0,actorRel = 0;
    /// <summary>
    /// All per-battler and team values start at 0 and are not touched by BaseInitialize.
    /// </summary>
    private int enemyBol = 0, enemyEve = 0, enemyRel = 0;
    private int actorTeamEve = 0, actorTeamRel = 0, actorTeamBol = 0;
    private int enemyTeamEve = 0, enemyTeamRel = 0, enemyTeamBol = 0;
    public GameObject attAndDefValueWindow;
    public Text actorStrValueText, actorRelValueText, actorEveValueText;
    public Text enemyStrValueText, enemyRelValueText, enemyEveValueText;
    public Text[] actorValueName, enemyValueName;
    public Image[] valueArorr;
    //队友操控相关
    public Image[] teamActorActionIcon, teamActorActionCdMask;
    public Image[] teamEnemyActionIcon, teamEnemyActionCDMask; 
    /// <summary>
    /// The team action type and cooldown arrays have no initializer and stay null until allocated.
    /// </summary>
    private int[] teamActorActionTyp, teamEnemyActionTyp;
    private float[] teamActorActionCd, teamEnemyActionCd;
    private float teamActionWaitTime;
    /// <summary>
    /// Per-battler attack and defence timers, also null until allocated.
    /// </summary>
    private float[] actorBattlerAttackTime, enemyBattlerAttackTime;
    private float[] actorBattlerDefTime, enemyBattlerDefTime;
    public GameObject damageText;
    public GameObject[] actorDamagePart, otherActorDamagePart;
    public GameObject[] enemyDamagePart, otherEnemyDamagePart;
    public GameObject[] actorQiDamagePart, otherActorQiDamagePart;
    public GameObject[] enemyQiDamagePart, otherEnemyQiDamagePart;
    public Dictionary<int, int[]> battlerDamagePart;
    public Dictionary<int, int[]> battlerQiDamagePart;
    /// <summary>
    /// The three sizes step from 1 to 1.6 to 2.2, so medium is 1.6 times small and large is 2.2
    /// times small.
    /// </summary>
    readonly float smallSize = 1f;
    readonly float mediumSize = 1.6f;
    readonly float largeSize = 2.2f;
    
    //中毒
    public GameObject[] actorPoisonIcon, enemyPoisonIcon;
    public Text[] actorPoisonTrunText, enemyPoisonTrunText;
    private int[] actorPoisonTrun;
    private int[] enemyPoisonTrun;
    /// <summary>
    /// Two entries, with index 0 holding 2 and index 1 holding 3.
    /// </summary>
    private readonly int[] maxPoisonTrun = new int[] { 2, 3 };
    //门派陷阱
    private int[] GongFaFEffect20007Goodness = new int[] {0,0,125,375,375,375,625,625,625,625,625,875,875,875,875,875};
    private const int damagePartMin = 200;
    /// <summary>
    /// A float delay of 1.25, kept next to the damageText prefab reference.
    /// </summary>
    private const float damageTextDestroyTime = 1.25f;
    #endregion

    #region 战斗结束处理
    //胜利结果展示
    public GameObject[] battleState;
    public Transform[] actorBattleStateHolder, enemyBattleStateHolder;
    public GameObject[] actorXXStateBack, enemyXXStateBack;
    public GameObject actorXXStateIcon, enemyXXStateIcon;
    public Text actorXXStateName, enemyXXStateName;
    public GameObject[] actorBattleStateIcon, enemyBattleStateIcon;

    public CanvasGroup battleEndMask;
    public Text[] battleEndName;
    public GameObject battleEndWindow;

    public Transform battleBootyHolder;
    public GameObject[] bootyActors;
    public Button closeBattleEndWindowButton;

    /// <summary>
    /// Starts at 0 for each new BattleSystem; BaseInitialize does not reset it.
    /// </summary>
    private int battleEndTyp = 0;

    public Image battleEndTypImage;
    public Text getExperiencePText, getFameText, getPrestigeText;
    private int getExperienceP = 0, getFame = 0, getPrestige = 0;
    /// <summary>
    /// A second set of three counters beside getExperienceP, getFame and getPrestige, so new gains
    /// can be held apart from running totals.
    /// </summary>
    private int newGetExperienceP = 0, newGetFame = 0, newGetPrestige = 0;

    private List<int> joinEnemy;
    private List<int[]> battleBooty;
    /// <summary>
    /// Recreated as empty by BaseInitialize; joinEnemy and battleBooty are not.
    /// </summary>
    private Dictionary<int, int[]> enemyValue;

    public Transform battleRatedHolder;
    public GameObject battleRatedBack;
    private Dictionary<int, int> battleRated;

    public GameObject battleBootyIcon,bootyIcon;
    public ActorFace[] bootyActorFace;

    private bool closeButton = false;
    /// <summary>
    /// Both end-of-battle UI flags start false.
    /// </summary>
    private bool showGet = false;
    #endregion

    #region 战斗AI相关

    public int AI_Danger = 0;
    /// <summary>
    /// The list and dictionary AI fields have no initializer and stay null until assigned.
    /// </summary>
    private List<int> AI_NeedCost;
    private int AI_Will = 0, AI_Brave = 0, AI_Int = 0, AI_Calm = 0;
    private int AI_MaxGongFaWait;
    private int AI_MaxAttackWait;
    private int AI_EveDef = 0, AI_RelDef = 0, AI_BolDef = 0;
    private int AI_EveHit = 0, AI_RelHit = 0, AI_BolHit = 0;
    private int AI_DefPower = 0, AI_MefPower = 0;
    private int AI_HpDamage = 0, AI_SpDamage = 0;
    private Dictionary<int, int[]> AI_DangerRange;
    private List<int> AI_DangerGongFa;
    private int AI_MoveToDefRange = -1, AI_MoveToUnAttackRange = -1, AI_MoveToHealRange = -1;
    private int AI_WaitGongFa = 0, AI_WaitAttack = 0;
    private Dictionary<int, int> AI_BadGongFa;
    private int AI_NeedUseWeaponIndex = -1;
    private bool AI_CanRun = false;
    private int AI_MaxWaitHeal = 0, AI_WaitHeal = 0;
    private int AI_ReadyGongFaId = 0;
    private int AI_UseDefGongFaId = 0;
    private float AI_UseDefGongFaTime = 0f;
    private Dictionary<int, int[]> AI_AttackGongFa;
    private int AI_RunTime = 0;

    //玩家完全信息
    public int Player_Danger;
    /// <summary>
    /// The Player_ fields mirror the AI_ fields one for one, so the player's side keeps the same
    /// set of values. Those without initializers start at 0, null or false like the AI ones.
    /// </summary>
    private List<int> Player_NeedCost;
    private int Player_Will , Player_Brave , Player_Int, Player_Calm;
    private int Player_MaxGongFaWait;
    private int Player_MaxAttackWait;
    private int Player_EveDef, Player_RelDef, Player_BolDef;
    private int Player_EveHit, Player_RelHit, Player_BolHit;
    private int Player_DefPower, Player_MefPower;
    private int Player_HpDamage, Player_SpDamage;
    private Dictionary<int, int[]> Player_DangerRange;
    private List<int> Player_DangerGongFa;
    private int Player_MoveToDefRange = -1, Player_MoveToUnAttackRange = -1, Player_MoveToHealRange = -1;
    private int Player_WaitGongFa = 0, Player_WaitAttack = 0;
    private Dictionary<int, int> Player_BadGongFa;
    private int Player_NeedUseWeaponIndex = -1;
    private bool Player_CanRun = false;
    private int Player_MaxWaitHeal = 0, Player_WaitHeal = 0;
    private int Player_ReadyGongFaId = 0;
    private int Player_UseDefGongFaId = 0;
    private float Player_UseDefGongFaTime = 0f;
    private Dictionary<int, int[]> Player_AttackGongFa;
    private int Player_RunTime = 0;

    //AI行动更新时间,6个结果更新
    private int actorUpdateAi = -1, enemyUpdateAi = -1,changeEnemyIndex = 0;
    private int keyDownTime = 0;
    /// <summary>
    /// doMoveTime 180 is 30 times updateTime 6, and doStateTime 30 is 5 times it.
    /// </summary>
    private const int updateTime = 6;
    private const int doMoveTime = 180;
    private const int doStateTime = 30;
    public Toggle autoBattle;
    private int actorBattleTrun = 0, enemyBattleTrun = 0;
    private int actorMoveBattleTrun = 0, enemyMoveBattleTrun = 0;
    private bool actorBattleCanRun = false, enemyBattleCanRun = false;
    /// <summary>
    /// -1 is the starting value, apart from any index of 0 or above.
    /// </summary>
    private int battleDefAttack = -1;
    private bool battleGo = false;
    private bool battleFirst = false;
    private bool otherActorInBattle = false, otherEnemyInBattle = false;
    public Transform actorDangerLevel, enemyDangerLevel;
    /// <summary>
    /// -1 means no helper is chosen. ActorId then falls back to entry 0, and BaseInitialize
    /// restores -1 for both sides.
    /// </summary>
    public int otherActorIndex = -1, otherEnemyIndex = -1;
    private int maxActorHelpTime = 0, maxEnemyHelpTime = 0;
    //移动方案选择
    private List<int> canUseGongFa1, canUseGongFa2, canUseGongFa3, canUseGongFa4;
    private int actorLuck = 0,enemyLuck = 0;
    private int otherActorUseWeaponId = 0,otherEnemyUseWeaponId = 0;
    //武器打分
    private const int weaponCostScore = 3000;//武器打分规矩：对敌方基本能力影响，累计减速，增伤
    /// <summary>
    /// Relative weights for scoring a weapon: use power 5000 is five times grade 1000 and ten times
    /// defence 500, with cost in between at 3000.
    /// </summary>
    private const int weaponDefScore = 500;
    private const int weaponGradeScore = 1000;
    private const int weaponUsePowerScore = 5000;
    //门派打分规则：攻守双方打分，0为攻，-1为防
    private const int gongFaDamageScore = 5000;
    /// <summary>
    /// The damage weight of 5000 is twice the defence weight of 2500 and five times the qi-damage
    /// weight of 1000.
    /// </summary>
    private const int gongFaDefScore = 2500;
    private const int qiDamageScore = 1000;
    //防御打分规矩：自身影响，对敌加分，增加防御，对敌生命影响
    private const int defBaseDefScore = 10;
    /// <summary>
    /// The full defence weight of 10000 is 1000 times its base of 10. The detack weight of 2000 is
    /// 40 times its base of 50.
    /// </summary>
    private const int defDefScore = 10000;
    private const int defBaseDetackScore = 50;
    private const int defDetackScore = 2000;
    private const int defScore = 5000;
    private const int defAttackScore = 2000;
    /// <summary>
    /// Movement weights fall from speed 5000 to range 2500 to 500.
    /// </summary>
    private const int moveSpeedScore = 5000;
    private const int moveRangeScore = 2500;
    private const int moveRundScore = 500;

    //测试日志
    public Text testAiDateText;
    public Text testPlayerDateText;
    #endregion

    #region GET方法
    /// <summary>
    /// Returns the battler id acting for a side. With otherActor left true and a helper index set,
    /// it reads that slot; otherwise it reads slot 0 of the side's id array. For example, isActor
    /// true with otherActorIndex 2 reads actorBattlerIdDate[2], while otherActorIndex -1, or
    /// otherActor false, reads actorBattlerIdDate[0].
    /// </summary>
    public int ActorId(bool isActor,bool otherActor = true)
    {
        if (isActor)
        {
            // The conditional reads only one array slot, so index -1 is never used to index the
            // array.
            return otherActor && otherActorIndex != -1 ? DateFile.instance.actorBattlerIdDate[otherActorIndex] : DateFile.instance.actorBattlerIdDate[0];
        }
        else
            return otherActor && otherEnemyIndex != -1 ? DateFile.instance.enemyBattlerIdDate[otherEnemyIndex] : DateFile.instance.enemyBattlerIdDate[0];
    }
    #endregion

    /// <summary>
    /// Resets the per-battle counters, flags and collections for a new battle. Most collections get
    /// new empty instances instead of being cleared in place, so code still holding an old
    /// reference keeps seeing the old contents.
    /// </summary>
    public void BaseInitialize()
    {
        actorBattleTrun = 0;
        enemyBattleTrun = 0;
        otherActorInBattle = false;
        otherEnemyInBattle = false;
        otherActorIndex = -1;
        otherEnemyIndex = -1;
        actorUpdateAi = -1;
        enemyUpdateAi = -1;
        // battlerStates lives on DateFile and is cleared in place, so every holder of that
        // collection sees it emptied.
        DateFile.instance.battlerStates.Clear();
        // Fresh empty move-cost lists for both sides on the shared BattleVaule instance.
        BattleVaule.instance.actorMoveCosts = new List<int[]>();
        BattleVaule.instance.enemyMoveCosts = new List<int[]>();
        // New int[3] arrays start with all three defence entries at 0.
        BattleVaule.instance.actorDefGongFa = new int[3];
        BattleVaule.instance.enemyDefGongFa = new int[3];
        // SortedDictionary keeps its keys in ascending order, so iterating the action costs visits
        // keys 0, 1, 2, 3 in turn, whatever order they were added.
        actorActionCost = new SortedDictionary<int, int>();
        enemyActionCost = new SortedDictionary<int, int>();
        enemyValue = new Dictionary<int, int[]>();
        battlerDpValue = new Dictionary<int, int[]>();
        actorDoHealSize = new Dictionary<int, int>();
        actorDoRemovePoisonSize = new Dictionary<int, int>();
        actorDoRageSize = new Dictionary<int, int>();
        actorGongFaSp = new Dictionary<int, int[]>();
        enemyDoHealSize = new Dictionary<int, int>();
        enemyDoRemovePoisonSize = new Dictionary<int, int>();
        enemyDoRageSize = new Dictionary<int, int>();
        enemyGongFaSp = new Dictionary<int, int[]>();
        battlerDamagePart = new Dictionary<int, int[]>();
        battlerQiDamagePart = new Dictionary<int, int[]>();
        // The add-power fields return to -1 while the size fields return to 0, matching their
        // field initializers.
        actorChangeWeaponAddPower = -1;
        enemyChangeWeaponAddPower = -1;
        actorChangeWeaponSize = 0;
        enemyChangeWeaponSize = 0;
        // Both max levels return to 0, the default they have as uninitialized int fields.
        actorUseGongFaMaxLevel = 0;
        enemyUseGongFaMaxLevel = 0;
    }
}
