/*
 * Holds the logged-in player's session state as one shared ProxyUser object and connects it to the
 * message bus. Instance creates the object lazily. Init then builds the UserStatistics helper and
 * hands off to ProxyBase.Init. AddListener registers that helper, then one handler per message key
 * on Broadcast.BroadcastMsg. Most keys are WEB_MSG_TYPE names whose handlers receive a RecWebBase.
 * A few MSG_TEST keys carry an int, a byte array or a FightTeam, and one MSG_HUD key carries no
 * payload. The fields are shared state grouped by feature: received Rec* results, identifiers, and
 * values with _req/_reqing prefixes. AddListener dereferences _userStatistics, so it works only
 * after Init has run.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public partial class ProxyUser : ProxyBase
{
    /// <summary>
    /// Created in Init rather than at construction, so it is null until Init runs. Only a getter is
    /// exposed, so outside code cannot replace it.
    /// </summary>
    private UserStatistics _userStatistics;                  // user统计
    public string DeviceId;
    private string _networkKey;
    public int ServerId;
    private string _serverName;
    public byte[] CharId;                                    // 客户端角色id
    public FightTeam FightTeam;                              // 战斗队伍
    /// <summary>
    /// Backing field for Instance. It is static, so every access through Instance reaches the same
    /// object.
    /// </summary>
    private static ProxyUser _instance;
    public int LastEnterLevelId;                              // 上一次进入的关卡id
    public RecLogin RecLogin;
    public bool hasLogin = false;
    public RecRank RecRank;
    public RecPVPInfo RecPVPInfo;
    public RecGetMrtData RecGetMrtData;
    public RecPVPAward RecPVPAward;
    public RecGetIntegralData RecGetIntegralData;                   //获得积分数据
    public RecGetUserIntegralData RecGetUserIntegralData;           //获得用户的积分数据
    public RecResetIntegralShop RecResetIntegralShop;               //重置积分商店的数据
    public RecIntegralZhanBao RecIntegralZhanBao;                   //获取积分战报
    public RecIntegralRankAward RecIntegralRankAward;               //获取积分排名的奖励
    public RecIntegralDuanWeiAward RecIntegralDuanWeiAward;         //获取排位奖励  

    /// <summary>
    /// Stays -1 until a value is assigned through UserId, which stores any int without checks.
    /// </summary>
    private int _userId = -1;
    /// <summary>
    /// Both names start as empty strings rather than null, so string operations on them before
    /// assignment do not throw.
    /// </summary>
    private string _name = string.Empty;
    private string _nickName = string.Empty;

    /// <summary>
    /// Each request group here pairs target values (id, level, old id) with bool flags. Every field
    /// is a single slot on the shared instance, so storing a new value replaces the one held
    /// before.
    /// </summary>
    private int _reqEquipUpgradeLevel;
    private int _reqEquipUpgradeId;
    private bool _reqingEquipUpgradeLevel;

    private int _reqEquipStepId;
    private int _reqEquipStepOldId;
    private bool _reqingEquipStep;

    private int _reqWuGongUpgradeLevel;
    private int _reqWuGongUpgradeId;
    private int _reqWuGongUpgradeOldId;
    private bool _reqingWuGongUpgradeLevel;
    private bool _reqingWuGongUpgradeLveelOneKey;

    private int _reqWuGongStepId;
    private int _reqWuGongStepOldId;
    private bool _reqingWuGongStep;
    private bool _reqingWuGongStepOneKey;

    /// <summary>
    /// Starts true, unlike the other bool flags in these groups, which default to false.
    /// </summary>
    private bool _reqingPVPInfoErrorTip = true;

    private int _reqChangingWuGongId;
    private bool _reqChangingWuGongIsEquip;

    /// <summary>
    /// All three card lists start empty rather than null, so code can add to them or iterate them
    /// right away.
    /// </summary>
    private List<CardInfo> ReqPvpCardInfos = new List<CardInfo>();
    private List<CardInfo> ReqSingleCardInfos = new List<CardInfo>();
    private List<CardInfo> ReqJiFenShaiCardInfos = new List<CardInfo>();

    private GiftBagData _reqingBuyIntegralShopItem;                 //正在购买积分的商店物品

    public RecJiFenShaiGetOpponent RecJiFenShaiGetOpponent;
    public List<WuGongData> ShowUnlockWuGongDatas = new List<WuGongData>();
    private int _tempInt;
    private int[] _tempIntArray;

    private int _reqLevelPassLevelId;
    private StageInfo _reqStageInfo;
    private int _reqingPassLevelAddCount;
    private bool _reqingMopping;
    public RecResourceLevelInfo RecResourceLevelInfo;

    private bool _reqingGoToBattle;
    private byte _reqingGoToBattleCharacter;
    private byte _reqingCardUpgradeStarId;
    private int _reqingCardUpgradeStar;
    private bool _reqingCardUpgradeNew;

    private bool _reqingToNeedRecover;
    private int _reqingUseTiLi;

    private int reqingMajorLoveId;
    private int reqingMajorRemindCount;
    private int reqingMajorHappiness;
    private int _reqingMajorCount;
    private bool _reqingMajorOneKey;
    private int reqingLikingLoveId;
    private int reqingLikingValue;
    private int _reqingGetTiLiIndex;
    private int _reqingGetTiLiGoldCost;
    private int reqingHappinessAwardId;
    private int reqingHappinessAwardLoveId;

    private DailyTaskData _reqingFinishTaskData;
    private int _reqingFinishDailyTaskBoxId;

    /// <summary>
    /// Starts at Vector3.zero until another value is assigned.
    /// </summary>
    private Vector3 _reqMeasurements = Vector3.zero;
    public List<LevelRewardItemData> LevelRewardItemDatas = new List<LevelRewardItemData>();

    /// <summary>
    /// Holds one callback at a time; assigning it again replaces the earlier one.
    /// </summary>
    private Callback _reqDeviceCallback;
    private bool _getServerLstOldUser = false;
    public RecGetRegSeverList RecServerList;

    /// <summary>
    /// MaxPayUserList and _maxPayUserMingCiList have no initializer and stay null until assigned,
    /// so readers must check for null first.
    /// </summary>
    public List<string> MaxPayUserList;
    private List<int> _maxPayUserMingCiList;

    /// <summary>
    /// Null until set. RmbSuccessCallback also starts null, so any caller invoking it has to check
    /// it first; RmbDoubleRate starts false.
    /// </summary>
    public List<Vector2> RmbRewards = null;         //充值奖励
    public bool RmbDoubleRate = false;              //是双倍充值
    public Callback RmbSuccessCallback = null;      //充值成功的回调

    /// <summary>
    /// Starts false, alongside a _recServerControl that is null until assigned.
    /// </summary>
    private bool _hasReqServerControl = false;
    private RecServerControl _recServerControl;

    private bool _playFx = true;

    /// <summary>
    /// Empty at construction, with int keys and int values. Dictionary.Add throws on a duplicate
    /// key, while assigning through the indexer overwrites the existing value.
    /// </summary>
    public Dictionary<int, int> RecServerIdDict = new Dictionary<int, int>();

    private int _reqingLotteryId;
    private int _reqingLotteryGiftId;

    private bool _reqingLotteryWeapon;
    private int _resetDGLotteryId;

    private int _reqingCostMoney;
    private VipRefreshType _reduceRefreshType;

    private int _reqingResetStageLimitLevelId;
    private int _reqResetStageCostGold;

    private int _reqingJiFenShaiChallengeCountValue;
    private Callback _reqingJFSChallSuccessCb;
    private Action<int> _reqingJFSChallFailedCb;
    /// <summary>
    /// Starts at 1f. If applied as a factor, that value leaves an amount unchanged, e.g. 60 × 1f =
    /// 60.
    /// </summary>
    public float RmbDiscount = 1f;          //全服充值折扣

    private List<GiftBagType> _reqingResetSoldGiftBags = new List<GiftBagType>();

    /// <summary>
    /// Has no initializer, so it is null until a list is assigned.
    /// </summary>
    public List<string> RandomNames;

    private int _reqingGiftBagId;

    public RecCombatPowerRankList RecCombatPowerRankList;

    private int _praiseUid;
    public int Popularity;
    private bool _handleWuGongEnterQueue;

    private int _reqingGetWeekDailyRewardFlag;

    private bool _hasGetServerTime;

    public RecUserLogin RecUserLogin;
    private string _loginPassword;

    public RecLoadUserSave RecLoadUserSave;

    private bool _reqUploadUserSaveTip;
    /// <summary>
    /// Copied from Common.HandUploadUserSaveDuration when the instance is created. Being a public
    /// float, callers may change it afterwards without affecting the constant.
    /// </summary>
    public float UploadUserSaveTiming = Common.HandUploadUserSaveDuration;

    public RecSaveList RecSaveList;

    private string _reqingSaveUserTagsKey;
    private string _reqingSaveUserTagsValue;

    private bool _reqMarkOldPlayerTip;

    private int _reqingEquipFashionId;
    private ItemType _reqingEquipItemType;
    private byte _reqingEquipCardId;
    private int _reqingGainFashionId;
    /// <summary>
    /// Both fashion item types are explicitly initialised to ItemType.Weapon, and
    /// _reqingGainFashionTip starts true.
    /// </summary>
    private ItemType _reqingGainFashionItemType = ItemType.Weapon;
    private ItemType _reqingCostGainFashionItemType = ItemType.Weapon;
    private int _reqingCostGainFashionValue;
    private bool _reqingGainFashionTip = true;
    public bool NeedClearHuoDongChongZhiMoney = false;             //是否需要清空累计充值金额

    /// <summary>
    /// A plain read/write wrapper over _userId with no validation. Assigning -1 returns it to its
    /// initial value.
    /// </summary>
    public int UserId
    {
        get { return _userId; }
        set { _userId = value; }
    }

    public UserStatistics UserStatistics
    {
        get { return _userStatistics; }
    }

    /// <summary>
    /// The getter returns only the in-memory field and never reads PlayerPrefs back. A key stored
    /// in an earlier session is therefore not visible here until something assigns it again.
    /// </summary>
    public string NetworkKey
    {
        get { return _networkKey; }
        set
        {
            // The setter writes the value to PlayerPrefs first, under the key produced by
            // PlayerPrefsEnum.ReqKey.ToString(), and then updates the field. The stored copy and
            // the field therefore receive the same value.
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.ReqKey.ToString(), value, false);
            _networkKey = value;
        }
    }

    /// <summary>
    /// A plain wrapper over _serverName. Unlike NetworkKey, it is not persisted anywhere.
    /// </summary>
    public string ServerName
    {
        get { return _serverName; }
        set
        {
            _serverName = value;
        }
    }

    /// <summary>
    /// Lazy singleton: the first get builds a ProxyUser with the parameterless constructor, and
    /// later gets return that same object. The getter calls neither Init nor AddListener, so
    /// whoever first obtains the instance must run them.
    /// </summary>
    public static ProxyUser Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ProxyUser();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Creates UserStatistics before calling ProxyBase.Init, so the field is already set for
    /// base.Init and for AddListener, which calls into it. Calling Init again replaces the
    /// statistics object with a fresh one.
    /// </summary>
    public override void Init()
    {
        _userStatistics = new UserStatistics();

        base.Init();
    }

    #region add listener
    public override void AddListener()
    {
        // Lets the statistics helper register its own listeners first. This throws a
        // NullReferenceException if Init has not run yet.
        _userStatistics.AddListener();

        // Every key is an enum member name produced by ToString, so a broadcaster must send
        // exactly that name to reach the handler. The three MSG_TEST keys carry an int user id, a
        // byte array char id and a FightTeam.
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_TEST.MSG_TEST_USER_ID.ToString(), OnTestUserId);
        Broadcast.BroadcastMsg.Instance.AddListener<byte[]>(MSG_TEST.MSG_TEST_CHAR_ID.ToString(), OnTestCharId);
        Broadcast.BroadcastMsg.Instance.AddListener<FightTeam>(MSG_TEST.MSG_TEST_FIGHT_TEAM.ToString(), OnTestFightTeam);



        // From here almost every registration uses a WEB_MSG_TYPE key with a RecWebBase payload.
        // This first group covers login, rank, MRT data, integral data and shop reset, battle
        // reports, and PVP info and rewards.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOGIN_WEB.ToString(), OnLogin);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RANK.ToString(), OnRecRank);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_MRT_DATA.ToString(), OnRecMrt);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_INTEGRAL_DATA.ToString(), OnRecIntegral);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_USER_INTEGRAL_DATA.ToString(), OnRecUserIntegralData);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_INTEGRAL_SHOP.ToString(), OnRecResetIntegralShop);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_INTEGRAL_ZHANBAO.ToString(), OnRecIntegralZhanBao);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_PVP_AWARD.ToString(), OnRecPVPAward);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_PVP_INFO.ToString(), OnRecPVPInfo);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_INTEGRAL_RANK_AWARD.ToString(), OnRecIntegralRankAward);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_INTEGRAL_DUANWEI_AWARD.ToString(), OnRecIntegralDuanWeiAward);


        // Team member changes for PVP, JiFenShai and single games, plus the integral shop purchase
        // and the JiFenShai opponent fetch and refresh.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_PVP_CHANGE_MEMBER.ToString(), OnPvpChangeMember);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_JIFENSHAI_CHANGE_MEMBER.ToString(), OnJiFenShaiChangeMember);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_BUY_INTEGRAL_ITEM.ToString(), OnBuyIntegralShopItem);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_JIFENSHAI_GET_OPPONENT.ToString(), OnJiFenShaiGetOpponent);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_JIFENSHAI_REFRESH_OPPONENT.ToString(), OnJiFenShaiRefreshOpponent);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_SINGLEGAME_CHANGEMEMBER.ToString(), OnSingleGameChangeMember);

        // Equipment and WuGong level and step upgrades, each routed to its own handler.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_LEVEL.ToString(), OnEquipUpgradeLevel);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_STEP.ToString(), OnEquipStep);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_LEVEL.ToString(), OnWuGongUpgradeLevel);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_STEP.ToString(), OnWuGongStep);

        // PVP start, attack/defence/health stats, level passing, resource level info and resource
        // passing.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_START_PVP.ToString(), OnStartPvp);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ATTACK_DEFENCE_HEALTH.ToString(), OnAttackDefenceHealth);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_PASS_LEVEL.ToString(), OnReqPassLevel);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO.ToString(), OnReqResourceLevelInfo);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_PASS_RESOURCE.ToString(), OnPassResource);

        // WuGong change, battle card change and card star upgrade.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CHANGE_WUGONG.ToString(), OnWuGongChange);

        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CHANGE_BATTLE_CARDS.ToString(), OnChangeBattleCards);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CARD_UPGRADE_STAR.ToString(), OnCardUpgradeStar);

        // TiLi gain and use, followed by the four beauty interactions.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ADD_TILI.ToString(), OnAddTiLi);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_USE_TILI.ToString(), OnUseTiLi);

        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_BEAUTY_SHUANGXIU.ToString(), OnMajor);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_BEAUTY_GIVE.ToString(), OnLiking);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_TILI.ToString(), OnLoveGetTiLi);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_HAPPINESS_AWARD.ToString(), OnLoveHappinessReward);

        // Device registration, name registration and item exchange.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_REG_DEVICE.ToString(), OnRegDevice);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_REG_NAME.ToString(), OnRegName);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_EXCHANGE_ITEM.ToString(), OnExchangeItem);

        // Combat power ranking and praise.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_COMBAT_POWER_RANK_LIST.ToString(), OnRecCombatPower);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_COMBAT_POWER_PRAISE.ToString(), OnPraise);

        // Server control, gift drawing and its reset, consumption, reset counters, the ShuangXiu
        // count reset, sold gift bags and the weekly daily reward.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_SERVER_CONTROL.ToString(), OnServerControl);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RECORD_DRQWED_GIFTS.ToString(), OnRecordDrawGifts);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_DRAWED_GIFTS.ToString(), OnResetDrawedGifts);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ADD_CONSUMPTION.ToString(), OnAddConsumption);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_NUM.ToString(), OnResetNum);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_STAGE_NUM.ToString(), OnResetStageNum);

        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_BEAUTY_RESETSHUANGXIUCNT.ToString(), OnResetShuangXiuCtn);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RECORD_SOLD_GIFTBAGS.ToString(), OnRecordSoldGiftBags);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_SOLD_GIFTBAGS.ToString(), OnResetSoldGiftBags);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_WEEK_DAILY_REWARD.ToString(), OnGetWeekDailyReward);

        // Buying extra JiFenShai challenge attempts.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_BUY_CHANNENGE_NUM.ToString(), OnAddJiFenShaiChallengeCount);

        // The only registration without a type argument: GET_SERVER_TIME_SUCCESS is a MSG_HUD key,
        // and its handler receives no payload.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.GET_SERVER_TIME_SUCCESS.ToString(), OnGetServerTimeSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ADD_ITEMS.ToString(), OnAddItems);

        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_BECOME_VIP.ToString(), OnFinishTaskFlag);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_FINISH_DAILY_TASK_BOX_FLAG.ToString(), OnFinishDailyTaskBoxFlag);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RAND_NAME.ToString(), OnRandomName);

        // Loading, listing and uploading user save data.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOAD_USERSAVE.ToString(), OnLoadUserSave);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_SAVE_LIST.ToString(), OnGetSaveList);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_UPLAOD_USERSAVE.ToString(), OnUploadUserSave);

        // CD key redemption and saving user tags.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_PICK_CDKEY.ToString(), OnPickCDKey);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_SAVE_USER_TAGS.ToString(), OnSaveUserTags);

        // Account login, invite reward and marking as a skilled player.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_USER_LOGIN.ToString(), OnUserLogin);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_INVITE_AWARD.ToString(), OnGetInviteAward);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_MARK_AS_SKILLED_PLAYER.ToString(), OnMarkAsSkilledPlayer);

        // Fashion weapon change, fashion equip and fashion gain.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_CHANGE_FASHION.ToString(), OnEquipChangeWeapon);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_FASHION.ToString(), OnEquipFashion);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_GAIN_FASHION.ToString(), OnGainFashion);

        // Registered server list, the top paying users, and default mail.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_REG_SERVER.ToString(), OnGetRegServer);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_MAX_PAY_USER.ToString(), OnMaxPayUser);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_DEFAULT_MAIL.ToString(), OnReqDefaultMail);
    }
    #endregion
}
