using System;

/// <summary>
/// Item kinds are grouped by value. The single-value currencies and privileges sit below 100, and
/// the item families start at 100, 400, 700, 800 and 900. New kinds belong in the matching range so
/// that range-based grouping stays valid.
/// </summary>
public enum ItemType
{
    None = 0,

    Gold = 1,   //金币
    Silver = 2, //银币
    IntegralMedal = 3, //积分徽章
    PhysicalValues = 4, //体力值
    Exp = 5 ,   //经验
    ActiveValue = 6, //活跃值
    SilverVIP = 7, //银币VIP
    GoldVIP = 8,    //金币VIP
    WuGongFastMaxLv = 9,    //自动提升等级直到上限可直升等级
    WuGongFastMaxStep = 10, //自动提升品阶直到上限可直升等级
    Realive = 11, //复活
    DiamondVIP = 12, //钻石vip//特权vip
    MonthCard = 13,             //月卡
    WeaponCoin = 14, 		// 武器卡硬币
    SkinCoin   = 15,		// 皮肤卡硬币

    /// <summary>
    /// 100 and up are item families, not single currencies. Leave the gaps between them free for
    /// related kinds.
    /// </summary>
    CharacterFlagment = 100,//侠客碎片
    EquipMaterials = 400,   //装备材料
    KungFuFlagmemt = 700,   //武学碎片
    Weapon = 800,			// 武器
    Skin = 900,             // 皮肤
}




public enum LevelType
{
    NormalFuBen = 0,
}

public enum LevelSystemType
{
    AdventureLevel = 1, //冒险
    ResourcesLevel = 2, //材料副本
    EliteLevel = 3, //侠客岛
    CharacterTestLevel = 4, //试用角色
}

/// <summary>
/// Kept value-for-value with LevelSystemType. CharacterTestLevel (4) has no entry here, so
/// converting 4 gives an unnamed value.
/// </summary>
public enum LevelSystemChineseType
{
    冒险 = 1,   //冒险
    资源副本 = 2,  //材料副本
    侠客岛 = 3, //侠客岛
}

public enum LevelModeType
{
    Attacking = 1, //突袭
    Defence = 2, //防守
    Challenge = 3, //挑战
    Plot = 4,//剧情限定副本
}


/// <summary>
/// Mirrors LevelModeType one to one. Both enums must change together.
/// </summary>
public enum LevelModeChineseType
{
    突袭 = 1, //突袭
    抵御 = 2, //防守
    挑战 = 3, //挑战
    剧情限定 = 4,//剧情限定副本
}

public enum LevelStarConditionType
{
    PassLevel = 0, //副本通关
    TimeRemind30Second = 1, //时间剩余30秒
    NotUseMedical = 2, //不使用药水
}

/// <summary>
/// Mirrors LevelStarConditionType by value.
/// </summary>
public enum LevelStarConditionChineseType
{
    副本通关 = 0, //副本通关
    时间剩余30秒 = 1, //时间剩余30秒
    不使用药水 = 2, //不使用药水
}

public enum LoginType
{
    LoginByName,
    LoginByUid
}

/// <summary>
/// Implicit values: None = 0, Head = 1, Chest = 2, Leg = 3. Adding a member in the middle shifts
/// every later value.
/// </summary>
public enum LoverParterType
{
    None,
    Head,
    Chest,
    Leg,
}

public enum MSG_COMMUCATION_TYPE
{
	NONE,
	SEND,
	RECEIVE,
	SINGLE,
}

public enum MSG_FIGHT
{
    START_SPWAWN_LEVEL_CHARACTER = 0,   //开始出现副本角色
    LEVEL_WAVE_ALL_DIE = 1,    //副本波全敌人死亡
    BATI_VERTIGO = 2,   //把头持续时间到致使眩晕结束
    MAIN_ROLE_END_SKILL = 3, //主角技能结束
    UPDATE_ROLE_HEALTH = 4, //更新角色血量
    REALIVE_SUCCESS = 5, //复活成功
    BIG_SKILL_BY_INDEX = 6, //使用大招
	FIRST_SPAWN_APPEAR = 7,	/// 第一次刷怪 动画相关
    FIRST_SPAWN_APPEAR_BY_PROXY = 8, //由客户端发起刷怪
}

/// <summary>
/// Most members pin their value explicitly because these codes identify messages. Changing a number
/// changes which message a listener receives.
/// </summary>
public enum MSG_HUD
{
	HAND_OPEN_HUD_OVER = 0, //手动打开UI界面完成
	HAND_CLOSE_HUD_OVER = 1, //手动合上UI界面完成
	HUD_CHANGE_NEST_TITLE = 2, //HUD改变地图标题
	LOAD_LEVEL_SCENE_FINISH = 3, //副本场景加载完成
	UPDATE_LIFE_BAR = 4, //更新血条
	HIDE_LIFE_BAR = 5, //隐藏血条
	REFRESH_TJ_SIZE = 6, //刷新推荐列表数量
	REFRESH_DAOJU = 7, //刷新道具列表
	REFRESH_GOLD_AND_GEM = 8, //刷新金币和钻石
	REFRESH_EXP = 9, //刷新经验
	REFRESH_ACTIVY_VALUE = 10, //刷新活跃值
	REFRESH_MATERIALS = 11, //刷新装备升级材料
	REFRESH_ITEM = 12, //刷新升级的某项道具
	REFRESH_TILI = 13, //刷新体力
	/// <summary>
	/// These three have no explicit value and follow REFRESH_TILI (13), so they are 14, 15 and 16.
	/// This fills the gap before the explicit 17. A new member inserted here would collide with
	/// HERO_DAMAGE_SHAKE_SCREEN = 17.
	/// </summary>
	REFRESH_WEAPON_COIN,	// 武器卡硬币
	REFRESH_SKIN_COIN,		// 皮肤卡硬币
	REFRESH_WEAPON,			// 武器
	HERO_DAMAGE_SHAKE_SCREEN = 17, //角色受到直接伤害时震动屏幕	
	INIT_BATTLE_SKILL_BTN = 18, //初始化战斗技能按钮
	POST_SERVER_STATE = 19, //发送服务器状态数据
	Get_SERVER_STATE_SUCCESS = 20, //获取服务器状态成功
	ADD_ROLE_CHARACTER = 21, //角色中添加一个角色
	ADD_CHARACTER = 22, //远程攻击添加一个角色
	CHARACTER_APPEAR_FINISH = 23, //角色出现完成
	ROLE_NORMAL_SKILL_END = 24, //角色普通技能使用结束
	ROLE_NORMAL_SKILL_MOVE = 25, //角色普通技能策划移动
	ROLE_NORMAL_SKILL_END_LINK = 26, //角色普通技能使用结束连接
	CHANGE_ROOM_STATE = 27, //改变房间状态
	ON_START_PVP = 28, //开始PVP
	START_BATTLE = 29, //开始战斗
	REALLY_GAME_START = 30, //真正游戏开始
	CHARACTER_LOSE = 31, //角色失去
	CHARACTER_DIE = 32, //角色死亡
	START_BATTLE_COUNT_DOWN = 33, //开始
	UPDATE_HEALTH = 34, //更新角色血量
    PHOTON_CONNECT = 35, //状态执行成功
	BATTLE_READY_PLAYERDATA = 36, //战斗开始前的玩家数据
	BATTLE_PVP_RANK = 37, //战斗中PVP排行
	PHOTON_DISCONNECT = 38, //photon断线
	PHOTON_DISCONNECTBYSERVER = 39, //photon服务器断开连接
	WEB_NETWORK_ERROR = 40, //网络错误
	SEVERLIST_UPDATE = 41, //服务器列表更新
	PVPAWARD_TYPE = 42, //pvp奖励类型
	PVPMRT_UPDATA = 43, //pvp变换时时间状态
	INTEGRALRANK_UPDATA = 44, //积分排名数据更新
	USERINTEGRALDATA_UPDATA = 45, //用户积分数据变更
	RESET_INTEGRALSHOP = 46, //重置了积分商城
	INTEGRALZHANBAO_UPDATA = 47, //积分站报
	TRIGGER_SKILL = 48, //技能触发刷新
    STOP_CHANGE_SYNC_MOVE_POS = 49, //停止改变同步移动位置
    UPDATE_SKILL_ENERGE_POINT = 50, //更新技能能量值
    ROLE_REC_CHAR_MOVE_MSG = 51, //角色接受移动消息,用于触发x减速
	PVP_AWARDS_GET = 52, //PVP奖励领取	
	AWARDS_GET = 53, //奖励领取
	HUD_Awards = 54, //打开奖励界面
	CLOSE_HUD_CHANGE_MEMBER = 55, //关闭更换阵容UI
	CHANGE_MEMBER_SUCCESS = 56, //更换阵容成功
	CHANGE_MEMBER_FAILED = 57, //更换阵容失败
	INTEGRAL_SHOP_BUY_ITEM = 58, //购买积分商城道具
	SET_CHANGE_MEMBER = 59, //阵容设置
	REQ_CHANGE_MEMBER = 60, //请求交换阵容
	JIFENSHAI_GET_OPPONENT = 61, //匹配到挑战者	
	JIFENSHAI_BATTLE_RESULT = 62, //挑战战斗结算
	CHANGE_JIFENSHAI_CHALLENGE_COUNT_SUCCESS = 63, //改变挑战次数成功
	LEVEL_WAVE_TRIGGER = 64, //副本波出怪触发
	LEVEL_WAVE_TRIGGER_BY_PROXY = 65, //由客户端发起触发出怪
	SINGLEGAME_CHANGE_MEMBER_SUCCESS = 66, //单机游戏中交换出战阵容成功
	OPEN_BUY_GEM_AND_GOLD = 67, //打开购买金币和钻石UI界面
	CLOSE_BUY_GEM_AND_GOLD = 68, //关闭购买金币和钻石UI界面
	EQUIP_SELECT_EQUIP_ITEM = 69, //装备系统中选择一个装备
	EQUIP_UPGRADE_LEVEL_SUCCESS = 70, //装备系统升级成功
	EQUIP_UPGRADE_STEP_SUCCESS = 71, //装备系统升阶成功
	WUGONG_UPGRADE_LEVEL_SUCCESS = 72, //武功某一项升级成功
	WUGONG_UPGRADE_STEP_SUCCESS = 73, //武功某一项升阶成功
	UPDATE_FIGHT_CAPACITY = 74, //更新战斗力
	BOSS_APPEAR_FINISH = 75, //boss出现动画完成
	CHARACTER_HIT_BY_ROLE = 76, //角色被主角击中
    LIANJI_OVER = 77, //主角连击结束,暂时没用处
	UPDATE_RESOURCE_LEVEL_DATA = 78, //更新资源副本数据信息
	ON_SELECT_CARD_ITEM = 79, //点击卡牌UI左面的一个Item
	ON_SELECT_CARD_INFO = 80, //点击卡牌UI右面的Info信息
	WUXUE_SELECT_WUXUE = 81, //选择武学
	WUXUE_CHANGCE_WUXUE_EQUIP = 82, //更换武学装备
	REQ_CHARACTER_CHANGE_GO_TO_BATTLE = 83, //请求角色改变出战状态
	UPDATE_CHARACTER_CHANGE_GO_TO_BATTLE = 84, //更新角色改变出战状态
	UPDDATE_CARD_STAR = 85, //更新卡片星级
	SPECIFICFUNTION_CONN_SUCCESS = 86, //接口连接成功
	ON_SELECT_ELITE_LEVEL = 87, //侠客系统中选择一个精英副本
	XIAKE_SELECT_SKILL = 88, //侠客系统中选择技能
	ADD_TILI_SUCCESS = 89, //增加体力成功
	REQUEST_FINISH = 90, //请求完成
	REFRESH_MAIL = 91, //刷新邮箱	整个列表
	REFRESH_CURR_MAIL = 92, //刷新当前邮箱
	REFRESH_ONE_MAIL = 93, //刷新一封邮箱
	REFRESH_MAIL_REDPOINT = 94, //刷新邮箱数量显示
	UPDATE_LOVE_MAJOR = 95, //更新情缘主角
	UPDATE_LOVE_LIKING = 96, //更新情缘好感度
	UPDATE_LOVE_TILI = 97, //更新情缘体力
	LOVE_GET_HAPINESS_REWARD_SUCCESS = 98, //情缘获取幸福奖励成功
	UPDATE_RED_POINT = 99, //更新红点
	LOGIN_SUCCESS = 100, //登录成功
	REG_DEVICE_NAME_SUCCESS = 101, //注册设备名称成功
	EXCHANGE_ITEM_SUCCESS = 102, //兑换道具完成
	COMBAT_POWER_RANK_SUCCESS = 103, //战力排名请求完成
	COMBAT_PRAISE_SUCCESS = 104, //战力点赞成功
	REC_SERVER_CONTROL_SUCCESS = 105, //接收服务器控制成功
	REC_SERVER_CONTROL_SUCCESS2 = 106, //接收服务器控制成功
	REC_SERVER_CONTROL_FAILED = 107, //接收服务器控制失败
	RECORD_DRAWGIFT_SUCCESS = 108, //记录礼包绘制成功
	CLEAR_RECORD_DRAWGIFT_SUCCESS = 109, //清理绘制礼包记录
	REFRECH_COST_MONEY = 110, //刷新点消耗的钱数
	MOPPING_ELITE_LEVEL_SUCCESS = 111, //扫荡副本挑战成功
	REDUCE_VIP_REFRESH_NUMBER = 112, //减少VIP刷新次数
	RESET_ELITE_LEVEL_LIMIT = 113, //重置副本限制
	RESET_SHUANGXIU_COUNT_SUCCESS = 114, //重置双修次数成功
	RESET_SOLD_GIFT_BAGS_SUCCESS = 115, //重置售卖礼包成功
	RECORD_SOLD_GIFT_BAGS_SUCCESS = 116, //记录售卖礼包成功
	UPDATE_NEWSHOPITEM_DISPLAY = 117, //更新新手道具显示
	BUY_NEWSHOPITEM_SUCCESS = 118, //购买Item成功
	ON_CLICK_ELITE_ITEM = 119, //点击EliteItem
	UPDRAGE_USER_VIP = 120, //升级用户VIP
	GET_MONTH_CARD = 121, //月卡购买成功
	REQING_WUXUE_FAST_MAX_LV = 122, //请求快速提升武学等级
	REQING_WUXUE_FAST_MAX_STEP = 123, //请求快速提升武学阶数
	UNLOCK_SHUANGXIU_LOVER = 124, //解锁双修情缘
	VIP_REFRESH_REDUCE_COUNT = 125, //VIP刷新减少次数
	GET_NEW_CARD = 126, //获得新的卡片
	ON_CLOSE_HUD_DUELING_COMOETITION = 127, //关闭UI武林大会
	FIGHT_MODE_GAME_START = 128, //房间人满开始战斗模式
	GET_WEEK_DAILY_REWARD_SUCCESS = 129, //领取每周奖励
	GET_SERVER_TIME_SUCCESS = 130, //得到服务器时间
	GET_SERVER_TIME_SUCCESS_TOSERVER = 131, //向服务器请求服务器时间
	BUY_BY_RMB_SUCCESS = 132, //充值成功
	OPEN_HUD_LEVEL_RESULT = 133, //打开HUD副本结算
	ADD_ITEMS_SUCCESS = 134, //增加背包道具成功	
	FINISH_TASK_FLAG = 135, //完成任务成功(打开日常任务，活跃任务)
	FINISH_DAILY_TASK_BOX_FLAG = 136, //完成每日任务宝箱成功
	ONLY_SHOW_MAIN = 137, //只显示主界面其它界面隐藏
	ON_CLICK_GUIDE_BTN = 138, //点击引导按钮
	ON_CLICK_GUIDE_BTN_NORMAL = 139, //点击引导按钮一般通知
	TRIGGER_START_ONE_GUIDE = 140, //触发开始一个引导
    OPEN_HUD = 141, //显示UI
    CLOSE_HUD = 142, //关闭UI
    OPEN_NEST_COMMON_PANEL = 143, //打开菜单公共面板 这两个方法只能由checkscene和skillsystem使用
    CLOSE_NEST_COMMON_PANEL = 144, //关闭菜单公共面板
    START_OPEN_NEST_PANEL = 145, //菜单公共面板开始打开
    START_CLOSE_NEST_PANEL = 146, //菜单公共面板开始关闭
	ON_SELECT_MAILITEM = 147, //点击邮箱列表中的一项	
	ON_SELECT_DAILYBOX = 148, //选择一个每日宝箱
	ON_END_PLOT = 149, //剧情片段结束
	ON_TRIGGER_PLOT = 150, //触发剧情
	CHANGE_CONTROL_MEMBER_SUCCESS = 151, //改变游戏中的操作角色记录
	BUY_FULI_GIFT_SUCCESS = 152, //购买福利礼物成功
	REQ_RANDOM_NAME_SUCCESS = 153, //请求随机名字成功
	LOAD_USER_SAVE_SUCCESS = 154, //加载用户存储成功
	LOAD_USER_SAVE_SUCCESS_LATER = 155, //加载用户存储成功(在PhotonProxy中使用的)
	GET_SAVE_LIST_SUCCESS = 156, //得到存储列表成功
	ADD_STATISTICS = 157, //战斗中添加统计数据
	CHANGE_USER_PWD_SUCCESS = 158, //修改用户密码成功
	GET_SHARE_AWARDS_SUCCESS = 159, //获得分享奖励成功
	ULTRAL_SKILL_UI = 160, //打开技能界面
	APPLICATION_LOAD_LEVEL = 161, //载入所有必加载的副本
	MARK_AS_SKILLED_PLAYER_SUCCESS = 162, //成功标示为玩家技能训练完成
	CLICK_MAO_XIAN = 163, //设置到每日已点击冒险
	GAIN_FASHION = 164, //获得衣服
	EQUIP_FASHION = 165, //穿上衣服
	SELECT_FASHION_SHOP_ITEM = 166, //点击时装商店的某个Item
	REFRESH_WPON_LOTTERY = 167, //刷新武器抽奖状态
	GET_SERVER_LIST_SUCCESS = 168, //获取服务器列表成功
	ON_MAX_PAY_USER = 169, //当前帐号达到最大要求充值次数
	REQ_PASS_LEVEL_SUCCESS = 170, //请求通过关卡成功
	TENCENT_LOGIN_NOTIFY = 171, 
}


public enum MSG_TEST
{
	MSG_TEST_USER_ID = 0, //测试账户输入
	MSG_TEST_CHAR_ID = 1, //测试角色ID选取
	MSG_TEST_FIGHT_TEAM = 2, //测试角色阵容选取是攻击是防守还是中立
	TEST_AI = 3, //测试AI
}

/// <summary>
/// Network message codes are listed out of numeric order. REQ_CHAR_MOVE_END is 5 and REC_CHAR_MOVE
/// is 4. The numbers, not the order, are the wire values, so check for a clash with the existing
/// values before adding a code.
/// </summary>
public enum MSG_TYPE {
    REQ_JOIN_ROOM = 1,    //请求加入房间
    REC_JOIN_ROOM = 2,    //接收加入房间
    REQ_CHAR_MOVE = 3,    //请求角色移动
    REQ_CHAR_MOVE_END = 5,  //请求角色终止移动
    REC_CHAR_MOVE = 4,  //接收角色移动
    REC_CHAR_MOVE_END = 6,  //接收角色终止移动
    REQ_START_SKILL = 7, //请求开始技能
    REC_START_SKILL = 8, //接收开始技能
    REQ_LEAVE_ROOM = 9, //请求离开房间
    REC_LEAVE_ROOM = 10,    //接收离开房间
    REQ_CHAR_ATTACK = 11,   //请求角色攻击
    REC_ATTACK = 12,    //接收角色攻击
    REQ_ROOM_READY = 13,    //请求房间准备
    REC_ROOM_STATE = 14,    //接收房间状态
    REC_START_BATTLE = 16,  //接收开始战斗
    REC_CHAR_DEAD = 18, //接收角色死亡
    REC_GAME_OVER = 20, //接受游戏结束
    REC_MATCH_RESULT = 21,
    REC_PHOTON_STATUS = 22,    //服务器通知断线
	REQ_ADD_BUFF = 23, //请求增加BUFF
	REC_ADD_BUFF = 24, //接受增加BUFF
	/// <summary>
	/// There is a jump from 24 to 30; values 25 to 29 are unused here.
	/// </summary>
	REC_THIS_KOF_ROUND_OVER = 30, //接受本轮功夫战结束
}

public enum MoppingType
{
    MoppingNormal = 0,
    MoppingCanStopWhenEnough = 1,
}

public enum MoveState
{
    None = 0,
    Moving = 1,
    EndMove = 2,
    NotMove = 3,
}

/// <summary>
/// Mirrors MoveSyncType by value.
/// </summary>
public enum MoveSyncChineseType
{
    移动_服务端同步_包括单机 = 0,
    移动_客户端同步_rpg方式 = 1,
}

public enum MoveSyncType
{
    MoveServerSyncButSingle = 0,
    MoveClintSync = 1,
}

public enum PARAGRAPH_TYPE
{
	None = 0,
	INTEGRAL = 1,	//积分赛,积分赛积分赛暂时为9个时段
	PVP = 2,	//PVP赛,PVP赛每天固定只有一个时段,但功能上支持多个时段
}

/// <summary>
/// Mirrors PVP_AWARD_TYPE by value.
/// </summary>
public enum PVP_AWARD_CHINESE_TYPE
{
	None = 0,
	每日 = 1,
	每周 = 2,
}

public enum PVP_AWARD_TYPE
{
	None = 0,
	Daily = 1,
	Week = 2,
}

/// <summary>
/// Mirrors PassiveSkillType only for 1, 2 and 10 to 17. Values 3 and up diverge: here 3 is a
/// health-cap increase, while in PassiveSkillType 3 is AddDefence and 4 is AddHealth.
/// </summary>
public enum PassiveSkillChineseType
{
    None = 0,
    回血 = 1,
    加攻击 = 2,
    增加血量上限 = 3,
    格挡 = 10,
    吸血 = 11,
    暴击 = 12,
    背刺 = 13,
    闪避 = 14,
    眩晕 = 15,
    中毒 = 16,
    减速 = 17,
}

public enum PassiveSkillGlobalType
{
    State = 0,
    Trigger = 1,
}

public enum PassiveSkillTriggerType
{
    None = 0,
    BeAttack = 1,
    Attack = 2,
}

public enum PassiveSkillType
{
    None = 0,
    Recovery = 1,
    AddAttack = 2,
    AddDefence = 3,
    AddHealth = 4,
    HealthReduceToBuff = 5,
    HealthReduceToPS = 6,
    UseSkillToBuff = 7,
    UseSkillToPS = 8,
    Block = 10,
    Vampire = 11,
    Crit = 12,
    Backstab = 13,
    Dodge = 14,
    Vertigo = 15,
    Poison = 16,
    ReduceOppoSpeed = 17,
    OppoAddHurtByHealth = 18,
    AddGFX = 19,
    GanDian = 20,
}

public enum PlatformType
{
    android = 0,
    ios = 1,
    tencent = 2,
}

/// <summary>
/// Values 1 to 5 and 100 to 148 are standalone keys. From 1000 up, several names end in an
/// underscore or are noted as joined with the current user ID, so the stored key is per user.
/// Renaming a member changes its key string, and existing saved values would no longer be found
/// under it.
/// </summary>
public enum PlayerPrefsEnum
{
    None = 0,
    VersionMD5 = 1,
    PGSoulGear = 2,
    PhoneTestDeviceId = 3,
    BuyMonthCardCount = 4,
    TD_BuyRMB = 5,

    SXTime = 100,
    WeekRT = 101,
    LoveT = 102,
    StageRefreshInfo = 103,
    TiLiT = 104,
    DTaskT = 105,
    HasBuyGiftBagIds = 106,
    LastDianZanTime = 107,
    DianZanList = 108,
    IsReqName = 109,
    ReqKey = 110,
    JFS_Over = 111,
    JFS_HT = 112,
    JDC_Over = 113,
    UserName = 114,
    LastServerTime = 115,
    ServerInfo = 116,
    LoverCondition = 117,
    JFS_LOUId = 118,
    JFS_LOTZDL = 119,
    JFS_HC = 120,
    JDC_LOUId = 121,
    UserId = 122,
    CurUserLv = 123,
    PvpdayNum = 124,
    PvpweekNum = 125,
    MedicalGuide = 126,
    WuGongGuide = 127,
    ChangeMemberGuide = 128,
    HAS_LIKING = 129,
    PVP_POINT = 130,
    INTEGRAL_POINT = 131,
    PVP_LAST_SEASON_ID = 132,
    ZHAN_LI_HIGHEST_RANK = 133,
    ZHAN_LI_GET_AWARD_ID = 134,
    FU_LI_GIFT_BUY_FLAG = 135,
    Sound = 136,
    Music = 137,
    InviteAwards = 138,
    OldUser = 139,
    ZCMCount = 140,
    CJFlag = 141,
    Version = 142,    
    FBGame = 143,
    ReqWpon = 144,  
    HDMoneyId = 145,
    WponLot = 146,
    ServerId = 147,///(地区服务器)记住设备判断服务器ID是否还是一样
    SName = 148,///服务器名
    DVal = 1000,
    /// <summary>
    /// Joined with the current user ID to give one entry per user.
    /// </summary>
    TalkingDataEvent_ = 1001,    /////以当前用户ID拼接
    VIPResetRefreshInfo = 1002, /////每日VIP刷新，重置信息，以用户ID拼接

    MailID_New = 1003,
    ItemShopGiftBagIds = 1004, ///已经在道具商店里显示过的礼包ID
    ItemShopGiftBagIdsVersion = 1005, ///已经在道具商店里显示过的礼包versionid
    /// <summary>
    /// Joined with the current user ID, one entry per user.
    /// </summary>
    SystemUnlock_ = 1006, ////以当前用户ID拼接
    Guide_ = 1007, ///////////以当前用户ID拼接
    VipRefreshData = 1008, ///new vip 刷新
    HuoDongPop = 1009, //记录跳转到某界面再天天爽界面上弹出提示信息

}
public enum PlayerPrefsEnum2
{
    CurCorrectVersion = 0,
}
/// <summary>
/// None is 4, the last value, not 0. default(PlotType) is therefore PlotDialog.
/// </summary>
public enum PlotType
{
    PlotDialog = 0,
    PlotStory = 1,
    PlotVideo = 2,
    PlotDirector = 3,
    None = 4,
}

/// <summary>
/// Negative sentinels stand in for a position. They are chosen far below zero so they cannot be
/// confused with a real index.
/// </summary>
public enum PosDefine
{
    EnemyPos = -99,	// 敌人位置
    SelfPos = -999,	// 自己位置
}

/// <summary>
/// Mirrors PvpAwardsNumType by value.
/// </summary>
public enum PvpAwardsNumChineseType
{
	None = 0,
	参与 = 1,
	胜利 = 2,
}

public enum PvpAwardsNumType
{
	None = 0,
	Join = 1,
	WIn = 2,
}

/// <summary>
/// Three parallel quality enums share the values 0 to 6 and 10. The top tier is 10, not 7, so code
/// that loops from 1 to a maximum should not assume the values are contiguous.
/// </summary>
public enum QUALITY_CHINESE2_EMUM
{
	QUALITY_NONE = 0,
	普通 = 1,	//普通
	罕见 = 2,	//罕见
	稀有 = 3,	//稀有
	绝世 = 4,	//绝世
	至宝 = 5,	//至宝
	传说 = 6,	//传说
	不朽 = 10,	//不朽
}

public enum QUALITY_CHINESE_EMUM
{
    QUALITY_NONE = 0,
    白色 = 1,	//白色 等级1
    绿色 = 2,	//绿色 等级2
    蓝色 = 3,	//蓝色 等级3
    紫色 = 4,	//紫色 等级4
    橙色 = 5,	//橙色 等级5
    暗金 = 6,	//暗金 等级6
    王者 = 10,	//王者 等级10
}

public enum QUALITY_EMUM
{
    QUALITY_NONE = 0,
    QUALITY_WHITE = 1,	//白色 等级1
    QUALITY_GREEN = 2,	//绿色 等级2
    QUALITY_BLUE = 3,	//蓝色 等级3
    QUALITY_PUREPLE = 4,//紫色 等级4
    QUALITY_ORANGE = 5,	//橙色 等级5
    QUALITY_GOLDEN = 6,	//暗金 等级6
    QUALITY_TOTAL = 10,	//王者 等级10
}

/// <summary>
/// Bit flags that may be OR-ed together. NONE = -1 has every bit set in two's complement, so a
/// bitwise test of any flag against NONE comes out true.
/// </summary>
public enum QYSpecificFunction
{
    NONE = -1,              //默认是不适合所有

    Pirate = 1 << 0,
    TEL = 1 << 1,
    Slot = 1 << 2,
    Push = 1 << 3,
    Active = 1 << 4,
    Declaration = 1 << 5,
    ShowOpenGift = 1 << 6,
    GiftBoxClilider = 1 << 7,
    SuperGiftBoxClilider = 1 << 8,
    DHM = 1 << 9,
    /// <summary>
    /// 1 &lt;&lt; 10 = 1024.
    /// </summary>
    SPE_10 = 1 << 10
}

/// <summary>
/// Members without an explicit value count up from NONE = 0. The first is 1, and 主界面_分享 ends up as
/// 22. Inserting a member in the middle renumbers every implicit member after it. The explicit 100
/// and 110 to 114 are unaffected.
/// </summary>
public enum RedPointType
{
    NONE = 0,
    主界面_侠客,//侠客系统
    主界面_装备,
    主界面_武学,
    主界面_情缘,
    //以下不走红点管理器
    侠客_升星,
    装备_升级升阶,
    装备_升级,
    装备_升阶,
    武学_升级升阶,
    武学_升级,
    武学_升阶,
    情缘_爱人,
    情缘_每天免费体力,
    情缘_饭点免费体力,

    //以下是PVP
    PVP_每日奖励,
    PVP_每周奖励,
    //以下是其他合并
    主界面_资源副本,
    主界面_体力,
    主界面_PVP,
    主界面_活动,
    主界面_排行榜,
    主界面_分享,
    //武学是是否则可装备
    武学_可装备 = 100,
    //以下是活动
    活动_每日每日任务=110,
    活动_红包 = 111,
    活动_日常任务=112,
    活动_新手任务 = 113,
    活动_充值 = 114,
    Null = 0,
}

public enum ResourceLevelType
{
	Silver = 1001,  // 银币
	EXP = 1002,	//经验
}

public enum ResourceSystemType
{
	Card = 0,
	HuoDong = 1,
}

/// <summary>
/// Implicit values from 0 in declaration order; ApplicationLevel is 13 and ModelEasy is 14. Append
/// new kinds at the end to keep existing values.
/// </summary>
public enum ResourceType
{
    None,
	Model,
    Audio,
    Hud,
    Fx,
	Textures,
	Other,
	Data,
	Games,
	Materials,
	Sounds,
	Animator,
	Animation,
    ApplicationLevel, // 资源配置文件
	ModelEasy,	//由别人优化好的预设,可以立即使用的模型
}

/// <summary>
/// Server error codes are negative, and their magnitude groups them by system: -11xxx equipment,
/// -12xx martial arts, -13xx cards, -14xx romance. The values must match the server. They are not
/// contiguous, so look up a code by its value.
/// </summary>
public enum ResultErrNum
{
    EquipUpgradeNotEnoughItem = -11002, //装备升级材料不足
    EquipAlreadyMaxGrade = -11003, //装备已经达到最大阶数
    EquipAlreadyMaxLevel = -11004, //装备已经达到最大等级
    EquipIdNotFound = -11005,   //请求的装备ID错误

    WuGongNotFound = -1200,	//找不到ID相应的武功
    WuGongAlreadyMaxLevel = -1201, //武功已达上限等级
    WuGongAlreadyMaxGrade = -1202,  //武功已达上限阶数
    WuGongUpNotEnoughItem = -1203,  //武功升级消耗不足

    InvalidStageStar = -1102,	//	无效的精英副本星级4美中
    InvalidAttachHealthDefence = -104,//非法登录

    CardUpgradeStarNotEnoughItem = -1300,//卡片升级星级消耗东西不够
    CardAlreadyMaxStar = -1301, //角色已达到最大星级

    NotEnoughTiLi = -107,//体力值不足
    NotValidTiLi = -108,  //无效的体力值
    AlreadyMaxTiLi = -109,  //已经达到最大的体力值
    NotEnoughGold = -200, //金币不足
    CostGoldNotValid = -201,
    InvalidStageId = -1043,

    NotValidBeautyId = -1400,    //非法的美人ID
    NotValidCount = -1401, //非法的次数值
    NotValidCoinNumber = -1402,//非法的硬币数量
    NotEnoughCoin = -1403, //金币不足
    NotValidLiking = -1404, //无效的好感度
    AlreadyReceiveTiLi = -1405, //已经领取情缘赠送的体力
    AlreadyReceiveHappinessAward = -1406, //已经领取情缘中等级的幸福值
    NotEngoughShuangXiuNum = -1407, //双修次数不够
    NotValidShuangXiuCnt = -1408, //无效的双修总数
    AlreadyMaxShuangXiuCnt = -1409, //已达双修次数上限
    AddNumberCauseOverFlow = -1410, //添加数值时导致溢出

    ExchangeNotEnoughItem = -111, //兑换材料不足
    NotValidAddConsumptionNum = -112, //非法的累计充值数量
    NotValidDrawID = -114, //非法的抽卡编号

    NotValidGiftId = -115, //非法的礼包ID
    AlreadyRecorded = -116, //已经记录过
    AlreadyZero = -120, //累计充值date全部领取完毕，变为0
    	NotFoundCSVrow = -121, //未找到相应的表格行
	
	/// <summary>
	/// A six-digit code, separate from AlreadyRecorded = -116.
	/// </summary>
	InValidGiftBagId = -116001,//无效的礼包ID
}

/// <summary>
/// This is a struct, but it holds arrays and a string. Copying it copies only the references, so a
/// copy and the original share the same array contents. Default-initialized, the arrays and
/// NickName are null.
/// </summary>
public struct RoomUserInfo
{
    public int UserId;
    public RoomUserState UserState;
    public FightTeam FightTeam; //战队
    public byte[] CharacterId; //角色Id
    public int[] WeaponIds; //武器ID
    public int[] SkinIds;   //皮肤ID
    public string NickName; //昵称
    public int AttackNetwork; //攻击武功总级数
    public int DefenceNetwork; //防御武功总级数
    public int HealthNetwork; //血量武功总级数
    /// <summary>
    /// CharacterStars is expected to run parallel to CharacterId, one star value per character.
    /// </summary>
    public int[] CharacterStars; //角色的星级数
	public int Point; //积分
}
public enum RoomUserState
{
    Idle = 0,	//空闲
    Waiting = 1, //进入房间等待
    Ready = 2, //准备状态
    Playing = 3,  //正在游戏中
	GameOver = 4,	//游戏结算
}

public enum SHOP_TYPE
{
	None = 0,
	INTEGRAL_SHOP = 1,	//积分店铺
	PROPERTY_SHOP = 2,	//资源武学店铺(银币,武学)
	VIP_SHOP = 3,	//VIP专属店铺
	GIFT_SHOP = 4,	//礼包店铺
}

public enum SceneDoorState
{
    Close = 0,//关闭状态
    StartOpen = 1,//开始开门
    Open = 2,//门打开了
    Over = 3,//门已经处于打开后不闭合状态了
}

/// <summary>
/// Implicit values from 0. None is last with value 3, not 0, so default(SceneName) is MainMenu.
/// </summary>
public enum SceneName
{
    MainMenu,
    Level,
    Test,
    None
}

/// <summary>
/// Same numbers as ServerStatusType, but 0 means Error here and Close there.
/// </summary>
public enum ServerState
{
    Error = 0,
    Normal = 1,
    Crowded = 2,
    Full = 3,
}

public enum ServerStatusType
{
    Close = 0,	//关闭
    Smooth = 1,	//流畅
    Crowded = 2, //拥挤
    Full = 3,  //爆满
}

public enum ShakeType
{
    ShakePosition = 1,//震动方式:位置实现
    ShakeScale = 2,//震动方式:缩放实现
}

public enum SkillCDType
{
    EasyCoolDown = 0,
    ReserveEnergy = 1,
}

public enum SkillGUIChineseType
{
    技能 = 0,
    技能组件 = 1,
}

public enum SkillGUIType
{
    SkillGUI = 0,
    SkillCompGUI = 1,
}

/// <summary>
/// Mirrors StateType value for value, 0 to 18. The two enums must be extended together.
/// </summary>
public enum StateChineseType
{
    行为_空 = 0,
    行为_等待 = 1,
    行为_徘徊 = 2,
    行为_寻找对手或主角 = 3,
    行为_使用技能攻击对手 = 4,
    行为_远离对手 = 5,
    击中状态 = 6,
    行为_朝中心移 = 7,
    行为_自杀 = 8,
    行为_喊话泡泡 = 9,
    行为_移动到出生位置 = 10,
    行为_跟随主角 = 11,
    行为_播放动作 = 12,
    行为_添加BUFF = 13,
    行为_设置位置 = 14,
    行为_移动 = 15,
    行为_镜头移动 = 16,
    行为_镜头重置 = 17,
    行为_复活 = 18,
}

public enum StateType
{
    AIBehaviorNothing = 0,
    AIBehaviorWait = 1,
    AIBehaviorPatrol = 2,
    AIBehaviorFindOpponent = 3,
    AIBehaviorUseSkill = 4,
    AIBehaviorLeaveOpponent = 5,
    AIBehaviorHit = 6,
    AIBehaviorRunToCenter = 7,
    AIBehaviorCommitSuicide = 8,
    AIBehaviorTalkPaoPao = 9,
    AIBehaviorMoveToBornPos = 10,
    AIBehaviorFollowerRole = 11,
	AIBehaviorPlayAnim = 12,
	AIBehaviorAddBuff = 13,	/// 添加BUFF类型
	AIBehaviorSetPos = 14, /// 设置position类型
	AIBehaviorMove = 15, /// 移动类型
	AIBehaviorCameraMove = 16, /// 镜头移动
	AIBehaviorCareraReset = 17, /// 镜头重置
	AIBehaviorRealive = 18, /// 复活
}

/// <summary>
/// The first three members take implicit values 1, 2 and 3. Values 4 and 5 are unused, and the list
/// resumes explicitly at 6.
/// </summary>
public enum StaticDataEnum
{
    NONE = 0,
    RESOURCE_LEVEL_COOL_DOWN_TIME,	// 资源副本冷却时间
    RESOURCE_LEVEL_LIMIT_COUNT,	// 	每天挑战次数
    RESOURCE_LEVEL_FAST_FINISH_COST,	// 快速完成消耗
    PVP_MOVE_OFFSET = 6,	// 位移偏差的，查了下没有用到
    MAX_TILI = 7, //最大体力值
    TILI_RECOVERY_TIME = 8, //体力恢复时间
    BUY_50_TILI_COST_GOLD = 9, //购买50点体力消耗金币
    ELITE_REFRESH_TIME = 10, //副本刷新时间
    MAJOR_COUNT_EVERY_DAY = 11, //主角每天次数
    MAJOR_COUNT_RECOVERY_TIME = 12,	//主角恢复时间
    SILVER_VIP_PUSH_MAJOR_COUNT = 13, //银VIP推荐主角可提升的次数
    GOLD_VIP_PUSH_MAJOR_COUNT = 14, //金VIP推荐主角可提升的次数
    GOLD_COST_PUSH_MAJOR = 15, //推荐主角消耗金币
    FREE_GET_TILI_START_TIME_1 = 16, //免费获取体力开始时间1
    FREE_GET_TILI_END_TIME_1 = 17,	//	免费获取体力结束时间1
    FREE_GET_TILI_START_TIME_2 = 18, //免费获取体力时间2
    FREE_GET_TILI_END_TIME_2 = 19,	//	免费获取体力结束时间2
    FREE_GET_TILI_START_TIME_3 = 20, //	免费获取体力时间3
    FREE_GET_TILI_END_TIME_3 = 21,	//	免费获取体力结束时间3
    FREE_GET_TILI_VALUE = 22, //免费获取体力增加的数量
    COST_GOLD_REPAIR_GET_TILI = 23, //花费金币补充体力
    BUY_PUSH_MAJOR_MAX_COUNT = 24, //购买推荐主角提升次数最大数值
    INTEGRAL_AI = 25, //积分赛的ai判断 （等级，人物等级差，那几个系统） 解析成对象
    SILVER_VIP_COST_RMB = 26, //银Vip需要的Rmb
    GOLD_VIP_COST_RMB = 27, //金vip需要的Rmb
    RESOURCE_LEVEL_DAMAGE_VALUE = 28, //资源副本伤害值	
    RESOURCE_LEVEL_REWARD_PARAM = 29, //奖励加密 控制客户端
	RESOURCE_LEVEL_DAMAGE_SHOW_PARAM = 30, //资源副本伤害值显示数值放大倍数
	JIFENSHAI_DAILY_FIGHT_COUNT = 31, //积分挑战赛每天挑战次数
	JIFENSHAI_REFRESH_OPPENENT_COST = 32, //积分赛刷新挑战者消耗
	JIFENSHAI_WIN_SILVER_REWARD = 33, //积分赛胜利奖励银币
	JIFENSHAI_LOSE_SILVER_REWARD = 34, //积分赛失败奖励银币
	JIFENSHAI_HEALTH_RATE = 35, //积分赛生命值倍率
	JIFENSHAI_WIN_REWARD_METAL = 36, //积分赛胜利奖励积分
	JIFENSHAI_LOSE_REWARD_METAL = 37, //积分赛失败奖励积分
	JUEDOUCHANG_MAX_HEALTH = 38,//PVP最大血量	
	BUY_TI_LI_COUNT = 39, //购买体力的次数
}

public enum SystemBtnType
{
    None = 0,
    SystemTownUIBtn = 1,
    SystemEntranceUIBtn = 2,
    SystemNormalUIBtn = 3,
}

/// <summary>
/// Values line up with SystemType. 15 to 18 are shared, and there is a jump to 24 to match
/// FashionShopSystem.
/// </summary>
public enum SystemChineseType
{
    None = 0,
    武林大会 = 1,
    华山论剑 = 2,
    冒险 = 3,
    试炼洞 = 4,
    商城 = 5,
    装备 = 6,
    扫荡 = 7,
    双修 = 8,
    绝学 = 9,
    活动 = 10,
    侠客 = 11,
    礼包 = 12,
    侠客岛 = 13,
    排行榜 = 14,
    更换角色系统 = 15, //不可见的主界面的图标
    公告 = 16,
    七天登录 = 17,
    武器礼包 = 18,
	时装商城 = 24,
}

public enum SystemType
{
    None = 0,
    JiFenShai = 1, //积分赛系统
    JueDouChang = 2, //决斗场
    Level_FuBen = 3, //副本系统
    Resource_FuBen = 4, //资源副本
    ShopSystem = 5, //商店系统
    EquipSystem = 6, //装备系统
    MoppingSystem = 7, //扫荡系统
    LoveSystem = 8, //情缘系统
    WuXueSystem = 9, //武学系统
    HuoDongSystem = 10, //活动系统
    XiaKeSystem = 11, //卡片系统
    LiBaoSystem = 12, //礼包系统
    EliteSystem = 13, //精英显下系统
    PaiHangBangSystem = 14, //排行榜系统
    ChangeFighter = 15, //换阵系统
    GongGaoSystem = 16, //公告栏系统
    DailyAwardSystem = 17, //每日登录7天公告栏
    LotterySystem = 18, //抽奖系统
    ShareSystem = 19, //分享系统
    LovePreSystem = 20, //交换前置系统
    SwapBackHeroSystem = 21,        //交换替补
    MailSystem = 22,  //邮件系统
    CaveRush = 23, //洞口突袭
	FashionShopSystem = 24,	//时装商城系统
	FashionShopGuide = 25,	//时装商城引导
}

public enum TalkingDataEvent
{
    User_Login = 0,         //用户上线
    User_Regist = 1,        //用户注册
    User_Active = 2,        //用户活跃（签到时使用）
    User_Paying = 3,        //充值用户（可替代充值总数统计）

    RMB_Click = 4,          //充值点击
    RMB_Cancel = 5,         //充值取消
    RMB_Finish = 6,         //充值完成
    RMB_Failed = 7,         //充值失败
    
    Gift_Draw = 8,          //礼包领取（记录绘取值）

    Player_Level = 9,       //玩家等级

    Role_Get = 10,          //角色获得（绘制礼包，抢夺，抽卡）（20系统从这里走）
    Role_Upstar = 11,       //角色升星

    Weapon_Upgrade = 12,    //武器升级
    Weapon_Upstar = 13,     //武器升阶(武功阶数，武学系统）

    WuGong_Get = 14,        //武功获得（绘制礼包,抢夺）
    WuGong_Upgrade = 15,    //武功升级
    WuGong_Upstar = 16,     //武功升阶

    Love_Role = 17,         //情缘达人赠送（包头，包胸，包脚，消耗体力）
    Love_Favorite = 18,     //情缘完成幸福值
    Love_Gift = 19,         //情缘达人及完成赠送

    Power_Get = 20,         //体力获得（绘制礼包及签到）

    Level_FirstComp = 21,   //冒险和资源副本(手动挑战，突袭，一键)首次难度通关 ，没有通关有百分比
    Level_Complete = 22,    //冒险和资源副本(手动挑战，突袭，一键)完成（每通关一个副本记录）
    Level_Failed = 23,      //冒险和资源副本(手动挑战，突袭，一键)通关失败
    Level_Part = 24,        //冒险和资源副本者手动挑战和突袭难度通关
    Level_SweepPart = 25,   //冒险和资源副本扫荡难度通关
	Elite_Part = 26,		// 精英副本手动挑战难度通关
	Elite_SweepPart = 27,	// 精英副本扫荡难度通关
	Level_OneClick = 28,    //冒险和资源副本者一键副本难度通关

    Active_Award = 29,      //玩家每日任务宝箱领取记录
    Active_Task = 30,       //玩家日常活跃任务完成记录

    Shop_Silver = 31,       //商店购买消耗银币情况
    Shop_RolePart = 32,     //商店角色碎片购买情况
    Shop_WuGongPart = 33,   //商店武学碎片购买情况
    Shop_Refresh = 34,      //商店刷新记录

    JinFenShai_StarFight = 35, //积分赛星级手动挑战
    JinFenShai_Result = 36, //积分赛业余章节结果
    JinFenShai_Refresh = 37, //积分赛对手刷新
    JinFenShai_Times = 38, //积分赛次数超过0的

    Shop2_RolePart = 39,    //积分商店购买角色碎片
    Shop2_WuGongPart = 40,  //积分商店购买武学碎片 
    Shop2_Refresh = 41,     //积分商店刷新

    JueDouChang_Match = 42, //PVP匹配对手完成
    JueDouChang_Result = 43, //PVP胜利失败比例
    JueDouChang_DailyAward = 44, //PVP每日领取的奖励
    JueDouChang_WeekAward = 45, //PVP每周领取奖励

    Daily_Award = 46,       //签到领取

    Activity_Function = 47, //点击活动的公告标题
    Activity_Web = 48,      //点击活动——》点击跳转按钮

    /// <summary>
    /// The notes list nine spending categories, numbered 1 to 9.
    /// </summary>
    Gold_Use = 49,          //金币（钻石）使用（大小无）消耗输分类 1：副本快速重置消耗 2：副本刷新消耗 3：体力：回复体力消耗，花钻石购买 4：商店：商店刷新，购买箱内物品消耗 5：情缘：快速完成剧情消耗 6：礼包：购买礼包花费 7：武功：提升等级至可升级状态花费，升阶至可突破状态花费 8：侠客：侠客升星消耗 9：精英副本挑战次数刷新
    NewUser_GetReward = 50, //通联礼包领取
    OldUser_BeShare = 51,   //老用户推荐统计
    MonthCard=52,           //月卡消耗的RMB,使用下面的用Exts7发送前缀为M的信息
    RMB_Finish_NoRepeat = 53, //充值成功去重复
    ZhaoCaiMao = 54, //洞口突袭的金额总和

    FashionShopBuy = 55, //时装购买
    WeaponLottery = 56, //武器抽奖
    RMB_HuoDong=57, //充值每个活动的金额
}

/// <summary>
/// Implicit values: Normal is 1 and LoveId is 9.
/// </summary>
public enum TaskAchieveType
{
    None = 0,     //  无
    Normal,     //  一般
    ByFixedCharacter,    //  特定角色（编号在TaskAchieve.id）
    ByCard_S,   //  根据固定ID的侠客
    ByCard_A,   //  根据固定ID的侠客
    ByCard_B,   //  根据固定ID的侠客
    ByCard_C,   //  根据固定ID的侠客
    AllCharacter,   //  全部角色升星条件  
    PassChapter,    //  通过关卡数  
    LoveId,   //  根据固定ID的情缘
}

/// <summary>
/// CanGet is 0, so default(TaskItemStateType) reads as claimable.
/// </summary>
public enum TaskItemStateType
{
    CanGet = 0,
    NeedToDo,
    HasGet,
}

/// <summary>
/// The values are not contiguous: -1, 0, 2, 7. Look a platform up by its value, not by its
/// position.
/// </summary>
public enum TencentChinesePlatform
{
    None = -1,
    QQ = 0,
    微信 = 2,
    游客 = 7,
}
