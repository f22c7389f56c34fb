using System;
using System.Collections.Generic;
using System.Linq;
using Broadcast;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Singleton component: Instance finds or creates a GameObject named WebServerMonitor, and Awake
/// keeps that object across scene loads.
/// </summary>
public class WebServerMonitor : MonoBehaviour {

    #region Private members
    #endregion

    #region Public Property
    /// <summary>
    /// Id from the last login request; SaveLoginMsg and ModifyIdAndName pass it on to _save, whose
    /// storage key does not use it.
    /// </summary>
    public int UserId = 0;
    /// <summary>
    /// Cached player save. The getter reloads it from PlayerPrefs through _getUserSave whenever the
    /// cache is null, which is the state SaveLoginMsg leaves behind; assigning only replaces the
    /// cache and persists nothing.
    /// </summary>
    public RecLogin LoginData
    {
        get
        {
            if (_recLogin == null)
            {
                _recLogin = _getUserSave();
            }
            return _recLogin;
        }
        set
        {
            _recLogin = value;
        }
    }
    #endregion

    #region Message receive
    /// <summary>
    /// Request used to read the save back: AddListener seeds it with a fresh ReqLogin and OnLogin
    /// replaces it with the incoming login request, so later reloads deserialize through it.
    /// </summary>
    private ReqLogin _reqLoginmsgR;
    private RecLogin _recLogin;
    /// <summary>
    /// Template request for resource-level data; OnResourceLevelInfo keeps the last incoming one
    /// and _getResourceLevelInfo builds one on demand when none has arrived.
    /// </summary>
    private ReqResourceLevelInfo _reqResource;

    /// <summary>
    /// Set by the Instance getter; Awake compares against it to destroy duplicate components.
    /// </summary>
    public static WebServerMonitor _instance;
    /// <summary>
    /// Scratch array for ClearStatisticsByEveryDay, holding the numbers parsed out of one tag key.
    /// </summary>
    int[] _tempIntArrays;

    /// <summary>
    /// Raised by HandleVipRefresh when any refresh type rolls over; nothing in this class sets it
    /// back to false.
    /// </summary>
    public static bool NeedRandomDaoJuShop = false;

    /// <summary>
    /// Resolves the singleton lazily: an existing GameObject named WebServerMonitor is reused,
    /// otherwise one is created with this component. Whenever the getter finds _instance null it
    /// also calls AddListener, which registers every Web_ handler.
    /// </summary>
    public static WebServerMonitor Instance
    {
        get
        {

            if (_instance == null)
            {
                GameObject go = GameObject.Find("WebServerMonitor");
                if (go == null)
                {
                    go = new GameObject("WebServerMonitor");
                    go.AddComponent<WebServerMonitor>();
                }

                _instance = go.GetComponent<WebServerMonitor>();
                _instance.AddListener();
            }
            return _instance;
        }
    }
    #endregion

    /// <summary>
    /// Keeps the object across scene loads. A second component, created while _instance already
    /// points at another one, destroys its own GameObject. When the getter adds the component,
    /// Awake runs inside AddComponent before _instance is assigned, so that first instance
    /// survives.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        if (_instance != null && _instance != this) {
            GameObject.Destroy(gameObject);
        }
    }
    public void None() { }

    /// <summary>
    /// Looks up the stored JSON for a message type in PlayerPrefs under the enum name, falling back
    /// to the DataManager.UserInitData row for the enum's integer value when nothing is stored.
    /// </summary>
    public string GetLocalJsonData(WEB_MSG_TYPE webMsgType) {
        string str = PlayerPrefs.GetString(webMsgType.ToString());
        string jsonStr = PlayerPrefs.GetString(webMsgType.ToString(), string.Empty);
        if (string.IsNullOrEmpty(jsonStr))
        {
            jsonStr = DataManager.UserInitData.GetObject((int)webMsgType).JsonData;
        }
        // Drops one wrapping character at each end when the text is not a bare object, so a value
        // stored as "{...}" including its quote characters becomes {...}. Only a single character
        // per side is removed.
        if (jsonStr[0] != '{') {
            jsonStr = jsonStr.Remove(0, 1);
        }
        if (jsonStr[jsonStr.Length - 1] != '}') {
            jsonStr = jsonStr.Remove(jsonStr.Length - 1, 1);
        }
        return jsonStr;
    }

    /// <summary>
    /// Builds the response template for any request: the stored or initial JSON goes to the
    /// request's own DeserializeObject, so the request class decides the concrete response type and
    /// handlers cast it to their Rec type.
    /// </summary>
    public RecWebBase GetRecWebLocalData(ReqWebBase msgR) {
        string jsonStr = GetLocalJsonData(msgR.WebMsgType);
        return msgR.DeserializeObject(msgR.WebMsgType, jsonStr);
    }

    /// <summary>
    /// Persists the response under its message type, then completes the request; used where the
    /// reply is just the stored data echoed back.
    /// </summary>
    public void SaveDataAndBroadcast(ReqWebBase req, RecWebBase rec) {
        _save(req.UserId, req.WebMsgType, rec);
        _broadcast(req, rec);
    }

    /// <summary>
    /// Writes the response as JSON to PlayerPrefs keyed only by the message type name; userId does
    /// not enter the key, so every user id shares one slot per type. GetLocalJsonData reads the
    /// same key back.
    /// </summary>
    private void _save(int userId, WEB_MSG_TYPE webMsgType, RecWebBase rec)
    {
        PlayerPrefs.SetString(webMsgType.ToString(), JsonConvert.SerializeObject(rec));
    }

    /// <summary>
    /// Stores the serialized response as a tag inside the cached save rather than under its own
    /// PlayerPrefs key, so it reaches disk only with the next SaveLoginMsg; _getResourceLevelInfo
    /// reads this tag first.
    /// </summary>
    private void _saveResource(int userId, WEB_MSG_TYPE webMsgType, RecWebBase rec)
    {
        _setNetWorkPlayerTags(webMsgType.ToString(), JsonConvert.SerializeObject(rec));
    }

    #region Add Listener
    /// <summary>
    /// Registers one handler per WEB_MSG_TYPE under "Web_" plus the enum name, plus two HUD
    /// messages. Seeding _reqLoginmsgR first lets LoginData load before any login request has
    /// arrived. REQ_BECOME_VIP is routed to OnFinishTaskFlag.
    /// </summary>
    public void AddListener()
    {
        _reqLoginmsgR = new ReqLogin();
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_LOGIN_WEB, OnLogin);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_GET_SEVER_LIST, OnGetServerLst);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_LEVEL, OnEquipUpgradeLevel);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_STEP, OnEquipUpgradeStep);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_EQUIP_FASHION, OnEquipFashion);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_EQUIP_GAIN_FASHION, OnEquipGainWeapon);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_SINGLEGAME_CHANGEMEMBER, OnChangeCharacter);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_LEVEL, OnWuGongUpgradeLevel);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_STEP, OnWuGongUpgradeStep);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CHANGE_WUGONG, OnChangeWuGong);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CARD_UPGRADE_STAR, OnCardUpgradeStar);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_CHANGE_BATTLE_CARDS, OnChangeBattleCards);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_ATTACK_DEFENCE_HEALTH, OnChangeCombatPower);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_ADD_ITEMS, OnAddItems);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_ADD_CONSUMPTION, OnAddConsumption);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_RECORD_DRQWED_GIFTS, OnRecordDraw);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_RESET_DRAWED_GIFTS, OnResetRecordDraw);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_RESET_NUM, OnResetNum);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_RECORD_SOLD_GIFTBAGS, OnRecordGiftBag);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_RESET_SOLD_GIFTBAGS, OnResetGiftBag);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_PASS_LEVEL, OnPassLevel);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_PASS_RESOURCE, OnPassResource);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO, OnResourceLevelInfo);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_RESET_STAGE_NUM, OnResetStageNum);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_USE_TILI, OnUseTiLi);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_ADD_TILI, OnAddTiLi);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_BEAUTY_SHUANGXIU, OnShuangXiu);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_BEAUTY_GIVE, OnBeautyGiven);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_HAPPINESS_AWARD, OnBeautyReceiveAward);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_TILI, OnBeautyReceiveTiLi);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_BEAUTY_ADDSHUANGXIUCNT, OnAddShuangXiuCnt);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_BEAUTY_RESETSHUANGXIUCNT, OnResetShuangXiuCnt);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_EXCHANGE_ITEM, OnExchangeItem);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_GET_WEEK_DAILY_REWARD, OnGetWeekDailyReward);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_BECOME_VIP, OnFinishTaskFlag);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_FINISH_DAILY_TASK_BOX_FLAG, OnFinishDailyTaskBoxFlag);
        // The server-time message carries no payload; OnServerTime reruns the time-based refresh
        // once time has been synced.
        BroadcastMsg.Instance.AddListener(MSG_HUD.GET_SERVER_TIME_SUCCESS_TOSERVER.ToString(), OnServerTime);

        // A save loaded elsewhere replaces the cache here and is written straight to PlayerPrefs.
        BroadcastMsg.Instance.AddListener<RecLogin>(MSG_HUD.LOAD_USER_SAVE_SUCCESS.ToString(), OnLoadUserSaveSuccess);
        BroadcastMsg.Instance.AddListener<ReqWebBase>("Web_" + WEB_MSG_TYPE.REQ_SAVE_USER_TAGS, OnSaveUserTags);
    }
    #endregion

    #region Message excute

    /// <summary>
    /// Refreshes the time-based data first and only then broadcasts GET_SERVER_TIME_SUCCESS, so
    /// listeners reading the save after that message see the refreshed values.
    /// </summary>
    void OnServerTime()
    {
        HandleServerTime();
        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_SERVER_TIME_SUCCESS.ToString());
    }
    /// <summary>
    /// Runs the daily refresh once a login exists and server time is synced. login is true only
    /// when called from OnLogin; it bypasses the ProxyUser.hasLogin check and suppresses the
    /// follow-up ReqLogin HTTP request.
    /// </summary>
    public void HandleServerTime(bool login = false)
    {
        if (!ProxyUser.Instance.hasLogin && !login)
        {
            return;
        }
        // Every refresh step reads ServerTime.GetTime, so nothing runs until syncTimeFlag is set.
        if (!ServerTime.Instance.syncTimeFlag)
        {
            return;
        }


        // Taken before the refresh; _loginRefreshDataHndler ends in SaveLoginMsg, which nulls the
        // cache, so this reference keeps the pre-save object whose Uid is read below.
        RecLogin recLogin = LoginData;
        // 刷新数据
        _loginRefreshDataHndler();
        SaveLoginMsg();
        if (!login)
        {
            // Outside login, a real HTTP login request is sent, carrying the save's Uid converted
            // to int as its UserId.
            ReqLogin reqLogin = new ReqLogin();
            reqLogin.UserId = System.Convert.ToInt32(recLogin.UserInfo.Uid);
            reqLogin.HttpRequest();
        }

        if (ServerTime.Instance.syncTimeFlag)
        {
            // Records the first time a synced clock was seen under the FBGame tag, leaving any
            // non-empty value alone. The tag goes into the freshly reloaded cache and is persisted
            // by whichever SaveLoginMsg runs next.
            if (!LoginData.UserInfo.NetWorkPlayerTags.ContainsKey(PlayerPrefsEnum.FBGame.ToString()) || string.IsNullOrEmpty(LoginData.UserInfo.NetWorkPlayerTags[PlayerPrefsEnum.FBGame.ToString()]))
            {
                _setNetWorkPlayerTags(PlayerPrefsEnum.FBGame.ToString(), ServerTime.Instance.GetTime().ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }
    }
    /// <summary>
    /// Answers the server list from the stored or initial JSON and writes that response back
    /// unchanged.
    /// </summary>
    void OnGetServerLst(ReqWebBase msg) {
        ReqGetSeverList reqLogin = msg as ReqGetSeverList;
        RecGetSeverList rec = GetRecWebLocalData(reqLogin) as RecGetSeverList;
        SaveDataAndBroadcast(reqLogin, rec);
    }

    /// <summary>
    /// Static flag set when the loaded save has no stage entries; OnLogin clears it after running
    /// the first-login setup.
    /// </summary>
    static bool _isFirstLogin = false;

    /// <summary>
    /// Loads the save for the login request, sets up a new player or applies version fixes to an
    /// existing one, repairs inconsistent collections, then saves, runs the time-based refresh and
    /// replies with the save. Keeping the request in _reqLoginmsgR makes every later LoginData
    /// reload go through it.
    /// </summary>
    void OnLogin(ReqWebBase msg) {
        ReqLogin reqLogin = msg as ReqLogin;
        UserId = reqLogin.UserId;
        _reqLoginmsgR = reqLogin;
        RecLogin rec = GetRecWebLocalData(reqLogin) as RecLogin;
        LoginData = rec;
        // A save with no stage progress is treated as a new player; Stage being null or empty is
        // the only test.
        if (LoginData.UserInfo.Stage == null||LoginData.UserInfo.Stage.Count<1)
        {
            _isFirstLogin = true;
        }
        
        if (_isFirstLogin)
        {
            // Base attack, defence and health come from the UserLevelData row for the save's
            // current Lv, and TiLi starts full at the VIP-dependent maximum.
            LoginData.UserInfo.Name = MemoryTools.bianma(DataManager.RandomPlayerName());// 为用户随机生成名称
            LoginData.UserInfo.Defence = DataManager.UserLevelData.GetObject(LoginData.UserInfo.Lv).BaseDefence;
            LoginData.UserInfo.Attack = DataManager.UserLevelData.GetObject(LoginData.UserInfo.Lv).BaseAttack;
            LoginData.UserInfo.Health = DataManager.UserLevelData.GetObject(LoginData.UserInfo.Lv).BaseHealth;
            LoginData.UserInfo.TiLi = GetTiLiMaxValue();
            if (LoginData.UserInfo.BeautyReceivedTiLi == null) {
                LoginData.UserInfo.BeautyReceivedTiLi = new List<int>();
            }
            if (LoginData.UserInfo.BeautyInfo == null) {
                // Exactly three beauty entries, keyed 1 to 3, each with an empty reward list; the
                // beauty handlers reject ids that are not keys here.
                LoginData.UserInfo.BeautyInfo = new Dictionary<int, BeautyInfo>()
                {
                    {1,new BeautyInfo(){ReceivedRewards = new List<int>()}},
                    {2,new BeautyInfo(){ReceivedRewards = new List<int>()}},
                    {3,new BeautyInfo(){ReceivedRewards = new List<int>()}},
                };
            }
            if (LoginData.UserInfo.ResetCount == null) {
                LoginData.UserInfo.ResetCount = new Dictionary<int, int>();
                // One reset counter per VipRefreshType, starting at the non-VIP AddCount from the
                // refresh table; OnResetNum decrements these and HandleVipRefresh restores them.
                foreach (VipRefreshType type in System.Enum.GetValues(typeof(VipRefreshType)))
                {
                    var dict = DataManager.GetVipRefreshData(type);
                    LoginData.UserInfo.ResetCount.Add((int)type,dict[VipType.NoneVip].AddCount);
                }
            }

            if (LoginData.UserInfo.DrawedGifts == null) {
                LoginData.UserInfo.DrawedGifts = new Dictionary<int, List<int>>();
            }
            if (LoginData.UserInfo.SoldGiftBags == null) {
                LoginData.UserInfo.SoldGiftBags = new List<int>();
            }

            // Zero is read as unset and filled with the daily ShuangXiu allowance from static
            // data.
            if (LoginData.UserInfo.ShuangXiuCnt == 0) {
                LoginData.UserInfo.ShuangXiuCnt = (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY);
            }

            // Stamps the timers and daily markers with the current server time, so the stage,
            // beauty, VIP reset and daily-task checks in the later refresh find today's markers
            // already present. Delta 0 starts the TiLi recovery clock now.
            _setTiLiNotMaxTime(0);
            _setShuangXiuCntNotMaxTime(0);
            _setInitStageFlag();
            _setInitBeautyTime();
            _isFirstLogin = false;
            _setInitResetNum();
            _initWeekLoginRewardTime();
            _setDdilyTaksRefreshTime();

            // Same FBGame stamp as in HandleServerTime, applied here too so a new player gets it
            // during setup.
            if (ServerTime.Instance.syncTimeFlag) {
                if (!LoginData.UserInfo.NetWorkPlayerTags.ContainsKey(PlayerPrefsEnum.FBGame.ToString()) || string.IsNullOrEmpty(LoginData.UserInfo.NetWorkPlayerTags[PlayerPrefsEnum.FBGame.ToString()])) {
                    _setNetWorkPlayerTags(PlayerPrefsEnum.FBGame.ToString(), ServerTime.Instance.GetTime().ToString("yyyy-MM-dd HH:mm:ss"));
                }
            }
        }
        else
        {
            //登陆的时候根据版本做些修正
            VersionCorrectScript.Instance.ServerLoginVersionCorrect(LoginData);

            //记录登陆时候的版本
            _setNetWorkPlayerTags(PlayerPrefsEnum.Version.ToString(), ConfigManager.Instance.Version);
        }
        // These collections are created for every save, new or old, so HandleFashionCorrect and
        // the daily-task reset can use them without null checks.
        if (LoginData.UserInfo.HasFinishDailyTasks == null) 
        {
            LoginData.UserInfo.HasFinishDailyTasks = new List<string>();
        }
        if (LoginData.UserInfo.HasFinishBoxRewardIds == null) 
        {
            LoginData.UserInfo.HasFinishBoxRewardIds = new List<int>();
        }

        if (LoginData.UserInfo.EquipWeapons==null)
        {
            LoginData.UserInfo.EquipWeapons = new Dictionary<byte, int>();
        }
        if (LoginData.UserInfo.Weapons == null)
        {
            LoginData.UserInfo.Weapons = new List<int>();
        }
        if (LoginData.UserInfo.EquipSkins == null)
        {
            LoginData.UserInfo.EquipSkins = new Dictionary<byte, int>();
        }
        if (LoginData.UserInfo.Skins == null)
        {
            LoginData.UserInfo.Skins = new List<int>();
        }

        // Drops equipped weapons and skins that are zero, unowned or meant for another character;
        // it relies on the four collections above being non-null.
        HandleFashionCorrect();

        // Keeps only the highest WuGong id within each group of ids sharing id / 100. For keys
        // 1201, 1203 and 1305, 1201 goes because 1203 is in group 12 and higher, while 1305 is
        // alone in group 13. Ids are copied first because the dictionary cannot be modified while
        // it is enumerated.
        List<int> sameIds = new List<int>();
        List<int> toRemove = new List<int>();
        foreach (var item in LoginData.UserInfo.WuGong)
        {
            sameIds.Add(item.Key);
        }
        foreach (var item in LoginData.UserInfo.WuGong)
        {
            for (int i = 0; i < sameIds.Count; i++)
            {
                if (( sameIds[i] / 100) * 100 == (item.Key / 100) * 100)
                {
                    if (sameIds[i] > item.Key)
                    {
                        if (!toRemove.Contains(item.Key))
                        {
                            toRemove.Add(item.Key);
                        }
                    }
                }
            }
        }
        // Removed ids also leave EquipedWuGong; List.Remove drops only the first matching entry.
        for (int i = 0; i < toRemove.Count; i++)
        {
            LoginData.UserInfo.WuGong.Remove(toRemove[i]);
            if (LoginData.UserInfo.EquipedWuGong.Contains(toRemove[i]))
            {
                LoginData.UserInfo.EquipedWuGong.Remove(toRemove[i]);
            }
        }
        // Clears a later team slot that repeats an earlier non-zero card. With 5, 5, 5 the first
        // test clears slot 2 and the second clears slot 3; zero is an empty slot and never counts
        // as a repeat.
        if (LoginData.UserInfo.CurCard1!=0&&LoginData.UserInfo.CurCard1 == LoginData.UserInfo.CurCard2)
        {
            LoginData.UserInfo.CurCard2 = 0;
        }
        if (LoginData.UserInfo.CurCard1 != 0 && LoginData.UserInfo.CurCard1 == LoginData.UserInfo.CurCard3) {
            LoginData.UserInfo.CurCard3 = 0;
        }
        if (LoginData.UserInfo.CurCard2 != 0 && LoginData.UserInfo.CurCard2 == LoginData.UserInfo.CurCard3) {
            LoginData.UserInfo.CurCard3 = 0;
        }
        // BattleCards is trimmed to cards sitting in a team slot. Values to drop are collected,
        // then each is removed once with List.Remove, so one copy of a repeated card remains: [5,
        // 5, 7] with slots 5, 0, 0 gives cardsToRemove [5, 7] and ends as [5].
        List<int> cardsToRemove = new List<int>();
        if (LoginData.UserInfo.BattleCards != null)
        {
            for (int i = 0; i < LoginData.UserInfo.BattleCards.Count; i++)
            {
                for (int h = 0; h < LoginData.UserInfo.BattleCards.Count; h++)
                {
                    if (i != h && LoginData.UserInfo.BattleCards[i] == LoginData.UserInfo.BattleCards[h] && !cardsToRemove.Contains(LoginData.UserInfo.BattleCards[i]))
                    {
                        cardsToRemove.Add(LoginData.UserInfo.BattleCards[i]);
                    }
                    if (LoginData.UserInfo.CurCard1 != LoginData.UserInfo.BattleCards[i] && LoginData.UserInfo.CurCard2 != LoginData.UserInfo.BattleCards[i] && LoginData.UserInfo.CurCard3 != LoginData.UserInfo.BattleCards[i] && !cardsToRemove.Contains(LoginData.UserInfo.BattleCards[i]))
                    {
                        cardsToRemove.Add(LoginData.UserInfo.BattleCards[i]);
                    }
                }
            }
            for (int i = 0; i < cardsToRemove.Count; i++)
            {
                if (LoginData.UserInfo.BattleCards.Contains(cardsToRemove[i]))
                {
                    LoginData.UserInfo.BattleCards.Remove(cardsToRemove[i]);
                }
            }
        }
        // Runs only when server control data exists. A stored HDMoneyId tag that differs from the
        // current accumulate-charge activity ID marks a new activity: finished charge-type daily
        // tasks are dropped and the tag moves to the new ID. With the tag missing, the else branch
        // runs and the tag is not created here.
        if (ProxyUser.Instance.RecServerControl != null)
        {
            if (ProxyUser.Instance.RecServerControl.AccumulateCharge.ActivityInfo.ID != 0 && LoginData.UserInfo.NetWorkPlayerTags.ContainsKey(PlayerPrefsEnum.HDMoneyId.ToString())
                && LoginData.UserInfo.NetWorkPlayerTags[PlayerPrefsEnum.HDMoneyId.ToString()] != ProxyUser.Instance.RecServerControl.AccumulateCharge.ActivityInfo.ID.ToString())
            {
                //删除过期的充值已领取的活动ID;
                ProxyUser.Instance.NeedClearHuoDongChongZhiMoney = true;
                Debug.LogError("可以清除充值金额");
                if (LoginData.UserInfo.HasFinishDailyTasks!=null)
                {
                    List<string> needDelIds = new List<string>();
                    for (int i=0;i<LoginData.UserInfo.HasFinishDailyTasks.Count;i++)
                    {
                        // Charge tasks are recognised by their key containing the HasCharge type
                        // number followed by an underscore.
                        if (LoginData.UserInfo.HasFinishDailyTasks[i].Contains(((int)DailyTaskLimitType.HasCharge) + "_"))
                        {
                            needDelIds.Add(LoginData.UserInfo.HasFinishDailyTasks[i]);
                        }
                    }
                    for (int i=0;i<needDelIds.Count;i++) 
                    {
                        LoginData.UserInfo.HasFinishDailyTasks.Remove(needDelIds[i]);
                    }
                }
                
                _setNetWorkPlayerTags(PlayerPrefsEnum.HDMoneyId.ToString(), ProxyUser.Instance.RecServerControl.AccumulateCharge.ActivityInfo.ID.ToString());
            }
            else
            {
                ProxyUser.Instance.NeedClearHuoDongChongZhiMoney = false;
            }
        }
        // Uid is set from the request id just before the save, so the stored save carries the id
        // of the latest login.
        LoginData.UserInfo.Uid = reqLogin.UserId.ToString();
        _save(reqLogin.UserId, reqLogin.WebMsgType, LoginData);
        // When server time is synced, this refresh saves and nulls the cache, so _broadcast below
        // sends a freshly reloaded copy; otherwise it sends the cached object saved just above.
        HandleServerTime(true);
        _broadcast(reqLogin, LoginData);
    }

    /// <summary>
    /// Cleans the equipped-fashion maps, keyed by character id with a fashion id as value. An entry
    /// goes when its fashion id is 0, is not in the owned list, or its WeaponData/SkinData row
    /// names a different CharacterId; a missing table row alone keeps it. Keys are collected before
    /// removal, and a key listed twice does no harm because Dictionary.Remove on an absent key just
    /// returns false.
    /// </summary>
    void HandleFashionCorrect()
    {
        List<byte> needDelIds = new List<byte>();
        foreach (var item in LoginData.UserInfo.EquipWeapons)
        {
            if (item.Value == 0)
            {
                needDelIds.Add(item.Key);
                continue;
            }
            if (!LoginData.UserInfo.Weapons.Contains(item.Value))
            {
                needDelIds.Add(item.Key);
            }
            WeaponData weaponData = DataManager.WeaponData.GetObject(item.Value);
            if (weaponData != null && weaponData.CharacterId != item.Key)
            {
                needDelIds.Add(item.Key);
            }
        }
        for (int i = 0; i < needDelIds.Count; i++)
        {
            LoginData.UserInfo.EquipWeapons.Remove(needDelIds[i]);
        }

        needDelIds = new List<byte>();
        foreach (var item in LoginData.UserInfo.EquipSkins)
        {
            if (item.Value == 0)
            {
                needDelIds.Add(item.Key);
                continue;
            }
            if (!LoginData.UserInfo.Skins.Contains(item.Value))
            {
                needDelIds.Add(item.Key);
            }
            SkinData skinData = DataManager.SkinData.GetObject(item.Value);
            if (skinData != null && skinData.CharacterId != item.Key)
            {
                needDelIds.Add(item.Key);
            }
        }
        for (int i = 0; i < needDelIds.Count; i++)
        {
            LoginData.UserInfo.EquipSkins.Remove(needDelIds[i]);
        }

    }
    //根据vip等级确定体力上限
    public int GetTiLiMaxValue() {
        // Only DiamondVip gets MAX_TILI_0; every other VIP type, including none, gets MAX_TILI_1.
        if (LoginData.UserInfo.VipType == VipType.DiamondVip) {
            return Common.MAX_TILI_0;
        }
        else {
            return Common.MAX_TILI_1;
        }
    }
    //根据vip等级确定体力回复时长
    public int GetTiLiRecoverTime() {
        // Same split as GetTiLiMaxValue: DiamondVip recovers at RECOVER_TIME_TIME0 seconds per
        // point, all others at RECOVER_TIME_TIME1.
        if (LoginData.UserInfo.VipType == VipType.DiamondVip) {
            return Common.RECOVER_TIME_TIME0;
        }
        else {
            return Common.RECOVER_TIME_TIME1;
        }
    }
    #region 战力体系
    /// <summary>
    /// Overwrites attack, defence and health only when all three requested values are non-negative;
    /// otherwise nothing changes, yet the reply still goes out with the template's Result, unlike
    /// OnChangeBattlePoint which sets -104.
    /// </summary>
    void OnChangeCombatPower(ReqWebBase msg) {
        ReqAttackDefenceHealth reqAttackDefenceHealth = msg as ReqAttackDefenceHealth;
        RecLogin recLogin = LoginData;
        RecAttackDefenceHealth rec = GetRecWebLocalData(reqAttackDefenceHealth) as RecAttackDefenceHealth;
        if (reqAttackDefenceHealth.Health >= 0 && reqAttackDefenceHealth.Attack >= 0 && reqAttackDefenceHealth.Defence >= 0) {
            recLogin.UserInfo.Health = reqAttackDefenceHealth.Health;
            recLogin.UserInfo.Attack = reqAttackDefenceHealth.Attack;
            recLogin.UserInfo.Defence = reqAttackDefenceHealth.Defence;
            SaveLoginMsg();
        }
        _broadcast(reqAttackDefenceHealth, rec);
    }
    #endregion


    #region 物品消耗体系
    // 物品奖励
    void OnAddItems(ReqWebBase msg) {
        // Grants the requested items through _addItem. Because of ref, the request's Items
        // afterwards holds the merged list with random entries already expanded, and Attach
        // carries the new totals.
        ReqAddItems reqAddItems = msg as ReqAddItems;
        RecAddItems rec = GetRecWebLocalData(reqAddItems) as RecAddItems;
        RecLogin recLogin = LoginData;
        rec.Attach = _addItem(ref reqAddItems.Items);
        SaveLoginMsg();
        _broadcast(reqAddItems, rec);
    }

    void OnAddConsumption(ReqWebBase msg)
    {
        ReqAddConsumption reqAddConsume = msg as ReqAddConsumption;
        RecAddConsumption rec = GetRecWebLocalData(reqAddConsume) as RecAddConsumption;
        RecLogin recLogin = LoginData;
        // Only a positive amount is added; zero or negative yields -112 and leaves the save as it
        // was.
        if (reqAddConsume.Consumption>0)
        {
            int newCnt = recLogin.UserInfo.Consumption + reqAddConsume.Consumption;
            recLogin.UserInfo.Consumption = newCnt;
            SaveLoginMsg();
        }
        else
        {
            rec.Result = -112;
            rec.ErrMsg = "NotValidAddConsumptionNum";
        }
        _broadcast(reqAddConsume, rec);
    }


    #endregion

    #region 抽奖已得奖励记录
    /// <summary>
    /// Records a gift as drawn from one draw pool. Checks run in order: DrawID positive (-114),
    /// GiftId positive (-115), and the gift not yet listed for that pool (-116); a pool seen for
    /// the first time gets a new list.
    /// </summary>
    void OnRecordDraw(ReqWebBase msg) {
        ReqRecordDrawGifts reqRecordDraw = msg as ReqRecordDrawGifts;
        RecRecordDrawGifts rec = GetRecWebLocalData(reqRecordDraw) as RecRecordDrawGifts;
        RecLogin recLogin = LoginData;
        if (reqRecordDraw.DrawID > 0)
        {
            if (reqRecordDraw.GiftId > 0)
            {
                if (recLogin.UserInfo.DrawedGifts.ContainsKey(reqRecordDraw.DrawID) && recLogin.UserInfo.DrawedGifts[reqRecordDraw.DrawID] != null && recLogin.UserInfo.DrawedGifts[reqRecordDraw.DrawID].Contains(reqRecordDraw.GiftId))
                {
                    rec.Result = -116;
                    rec.ErrMsg = "AlreadyRecorded";
                }
                else
                {
                    if (!recLogin.UserInfo.DrawedGifts.ContainsKey(reqRecordDraw.DrawID))
                    {
                        recLogin.UserInfo.DrawedGifts.Add(reqRecordDraw.DrawID, new List<int>() { reqRecordDraw.GiftId });
                    }
                    else 
                    {
                        recLogin.UserInfo.DrawedGifts[reqRecordDraw.DrawID].Add(reqRecordDraw.GiftId);
                    }
                    SaveLoginMsg();
                }
            }
            else
            {
                rec.Result = -115;
                rec.ErrMsg = "NotValidGiftId";
            }
        }
        else
        {
            rec.Result = -114;
            rec.ErrMsg = "NotValidDrawID";
        }
        _broadcast(reqRecordDraw, rec);
    }
    /// <summary>
    /// Forgets every gift drawn from the pool whose id equals lotteryId. Keys are gathered first
    /// because the dictionary cannot change during foreach, and since keys are unique at most one
    /// entry goes. The save is written even when nothing matched.
    /// </summary>
    void OnResetRecordDraw(ReqWebBase msg)
    {
        ReqResetDrawedGifts reqResetDrawedGifts = msg as ReqResetDrawedGifts;
        RecResetDrawedGifts rec = GetRecWebLocalData(reqResetDrawedGifts) as RecResetDrawedGifts;
        RecLogin recLogin = LoginData;

        List<int> keysToDelete = new List<int>();
        foreach (var item in recLogin.UserInfo.DrawedGifts)
        {
            if (reqResetDrawedGifts.lotteryId == item.Key)
            {
                keysToDelete.Add(item.Key);
            }
        }
        for (int i = 0; i < keysToDelete.Count; i++)
        {
            recLogin.UserInfo.DrawedGifts.Remove(keysToDelete[i]);
        }
        SaveLoginMsg();
        _broadcast(reqResetDrawedGifts, rec);
    }
    /// <summary>
    /// Spends one reset of the requested type. A refresh table row must match both that type and
    /// the player's current VIP type, otherwise -121; when several rows match, the last one wins.
    /// </summary>
    void OnResetNum(ReqWebBase msg)
    {
        ReqResetNum reqResetNum = msg as ReqResetNum;
        RecResetNum rec = GetRecWebLocalData(reqResetNum) as RecResetNum;
        RecLogin recLogin = LoginData;

        List<VipRefreshData> CSVResetData = DataManager.VipRefreshData.Objects;
        VipRefreshData refreshData = null;
        for (int i = 0; i < CSVResetData.Count; i++)
        {
            if ((int)CSVResetData[i].VipRefreshType == reqResetNum.ResetType&& CSVResetData[i].VipType == recLogin.UserInfo.VipType)
            {
                refreshData = CSVResetData[i];
            }
        }
        if (refreshData!=null)
        {
            // An existing counter is decremented only if it stays at or above zero, so 1 becomes 0
            // and 0 is refused with -120. Without a counter, one is created at the row's AddCount
            // minus one: AddCount 3 stores 2, AddCount 0 is refused.
            if (recLogin.UserInfo.ResetCount.ContainsKey(reqResetNum.ResetType))
            {
                if (recLogin.UserInfo.ResetCount[reqResetNum.ResetType] - 1 >= 0)
                {
                    recLogin.UserInfo.ResetCount[reqResetNum.ResetType]--;
                }
                else
                {
                    rec.Result = -120;
                    rec.ErrMsg = "AlreadyZero";
                }
            }
            else 
            {
                int newNum = refreshData.AddCount - 1;
                if (newNum >= 0)
                {
                    recLogin.UserInfo.ResetCount.Add(reqResetNum.ResetType, newNum);
                }
                else
                {
                    rec.Result = -120;
                    rec.ErrMsg = "AlreadyZero";
                }
            }
        }
        else
        {
            rec.Result = -121;
            rec.ErrMsg = "NotFoundCSVrow";
        }

        // Saved and answered on every path, including the error ones.
        SaveLoginMsg();
        _broadcast(reqResetNum, rec);
    }
    #endregion

    #region 已购买礼包记录
    /// <summary>
    /// Appends a bought gift bag id; any positive id is accepted and List.Add keeps repeats, which
    /// _refreshSolfGiftBags later removes one by one.
    /// </summary>
    void OnRecordGiftBag(ReqWebBase msg) {
        ReqRecordSoldGiftBags reqRecordGiftBag = msg as ReqRecordSoldGiftBags;
        RecRecordSoldGiftBags rec = GetRecWebLocalData(reqRecordGiftBag) as RecRecordSoldGiftBags;
        if (reqRecordGiftBag.GiftBagId > 0)
        {
            RecLogin recLogin = LoginData;
            recLogin.UserInfo.SoldGiftBags.Add(reqRecordGiftBag.GiftBagId);
            SaveLoginMsg();
        }
        else
        {
            rec.Result = -116001;
            rec.ErrMsg = "InValidGiftBagId";
        }
        _broadcast(reqRecordGiftBag, rec);
    }

    /// <summary>
    /// Charges CostGold (it must be &gt;= 0, else -201, and affordable, else -200) and clears
    /// bought bags whose type is listed in ResetSoldGiftBagsType.
    /// </summary>
    void OnResetGiftBag(ReqWebBase msg) {
        ReqResetSoldGiftBags reqResetGiftBag = msg as ReqResetSoldGiftBags;
        RecResetSoldGiftBags rec = GetRecWebLocalData(reqResetGiftBag) as RecResetSoldGiftBags;
        if (reqResetGiftBag.CostGold >= 0)
        {
            RecLogin recLogin = LoginData;
            if (recLogin.UserInfo.Gold >= reqResetGiftBag.CostGold)
            {
                recLogin.UserInfo.Gold -= reqResetGiftBag.CostGold;
                // needRemoveIds collects the bags to keep: those with a table row whose type is
                // not being reset. It then replaces SoldGiftBags, so ids without a GiftBagData row
                // are dropped too. With [10, 20], bag 10 of type ShopItem, bag 20 of type
                // IntegralShopItem and ShopItem being reset, the list becomes [20].
                List<int> needRemoveIds = new List<int>();
                foreach (var item in recLogin.UserInfo.SoldGiftBags)
                {
                    GiftBagData giftBagData = DataManager.GiftBagData.GetObject(item);
                    if (giftBagData != null && !reqResetGiftBag.ResetSoldGiftBagsType.Contains(giftBagData.GiftBagType))
                    {
                        needRemoveIds.Add(item);
                    }
                }
                recLogin.UserInfo.SoldGiftBags = needRemoveIds;
                // Attach key 1 carries the gold balance, the same key _addItem uses for gold.
                rec.Attach.Add(1, recLogin.UserInfo.Gold);
                SaveLoginMsg();
            }
            else
            {
                rec.Result = -200;
                rec.ErrMsg = "NotEnoughGold";
            }
        }
        else
        {
            rec.Result = -201;
            rec.ErrMsg = "CostGoldNotValid";
        }
        _broadcast(reqResetGiftBag, rec);
    }
    #endregion

    #region 装备升级
    /// <summary>
    /// Raises an owned equipment's level by one. The price is the NeedSilverNumber of the
    /// EquipUpgradeData row for the current level, and a missing row counts as max level (-11004).
    /// For example, level 4 reads row 4 and, with enough Silver, becomes 5 while Silver drops by
    /// that row's price.
    /// </summary>
    void OnEquipUpgradeLevel(ReqWebBase msg) {
        ReqEquipUpgradeLevel reqEquipUpgradeLevel = msg as ReqEquipUpgradeLevel;
        int equipId = reqEquipUpgradeLevel.EquipId;
        RecLogin recLogin = LoginData;
        RecEquipUpgradeLevel rec = GetRecWebLocalData(reqEquipUpgradeLevel) as RecEquipUpgradeLevel;
        if (recLogin.UserInfo.Equip.ContainsKey(equipId))
        {
            int curLevel = recLogin.UserInfo.Equip[equipId];
            int nextLevel = curLevel + 1;
            EquipUpgradeData needItemData = DataManager.EquipUpgradeData.GetObject(curLevel);
            if (needItemData != null)
            {
                int needSilver = needItemData.NeedSilverNumber;
                int mySilver = recLogin.UserInfo.Silver;
                if (mySilver >= needSilver)
                {
                    recLogin.UserInfo.Silver -= needSilver;
                    recLogin.UserInfo.Equip[equipId]++;
                    rec.Attach.Add(2, recLogin.UserInfo.Silver);
                    SaveLoginMsg();
                }
                else
                {
                    rec.Result = -11002;
                    rec.ErrMsg = "NOT Enough Silver !";
                }
            }
            else
            {
                rec.Result = -11004;
                rec.ErrMsg = "Already Max Level !";
            }
        }
        else
        {
            rec.Result = -11005;
            rec.ErrMsg = "Not Valid Equip Id";
            Debug.LogError("In Equip Upgrade Level:invalid equip id get");
        }
        _broadcast(reqEquipUpgradeLevel, rec);
    }
    /// <summary>
    /// Advances equipment to its next grade, which is a separate equip id one higher. Both costs,
    /// UpgradeStepItemId count and StepGoldCost paid in Silver, come from the current id's row,
    /// while the next id's row only has to exist (else -11003).
    /// </summary>
    void OnEquipUpgradeStep(ReqWebBase msg) {
        ReqEquipUpgradeStep reqEquipUpgradeStep = msg as ReqEquipUpgradeStep;
        int equipId = reqEquipUpgradeStep.EquipId;
        RecLogin recLogin = LoginData;
        RecEquipUpgradeStep rec = GetRecWebLocalData(reqEquipUpgradeStep) as RecEquipUpgradeStep;
        if (recLogin.UserInfo.Equip.ContainsKey(equipId))
        {
            // 等级偏移量
            int nextStepOffset = equipId + 1;
            EquipData needItemData = DataManager.EquipData.GetObject(equipId);
            EquipData nextLevelNeedItemData = DataManager.EquipData.GetObject(nextStepOffset);
            if (nextLevelNeedItemData != null)
            {
                //检测物品数量
                if (recLogin.UserInfo.Bag.ContainsKey(needItemData.UpgradeStepItemId) && recLogin.UserInfo.Bag[needItemData.UpgradeStepItemId] >= needItemData.UpgradeStepItemNumber &&
                    // 检测银两是否达到要求
                    recLogin.UserInfo.Silver >= needItemData.StepGoldCost)
                {
                    recLogin.UserInfo.Bag[needItemData.UpgradeStepItemId] -= needItemData.UpgradeStepItemNumber;
                    recLogin.UserInfo.Silver -= needItemData.StepGoldCost;
                    // The level moves with the item: for example key 2101 at level 7 becomes key
                    // 2102 at level 7 and 2101 is removed, after which the map is rebuilt with
                    // entries inserted in ascending key order.
                    recLogin.UserInfo.Equip.Add(nextStepOffset, recLogin.UserInfo.Equip[equipId]);
                    recLogin.UserInfo.Equip.Remove(equipId);
                    // 重新排序
                    recLogin.UserInfo.Equip = recLogin.UserInfo.Equip.OrderBy(o => o.Key).ToDictionary(o => o.Key, p => p.Value);
                    // Attach reports the remaining step items under their item id and Silver under
                    // key 2.
                    rec.Attach.Add(needItemData.UpgradeStepItemId, recLogin.UserInfo.Bag[needItemData.UpgradeStepItemId]);
                    rec.Attach.Add(2, recLogin.UserInfo.Silver);
                    SaveLoginMsg();
                }
                else
                {
                    rec.Result = -11002;
                    rec.ErrMsg = "Not Enough Item";
                }
            }
            else
            {
                rec.Result = -11003;
                rec.ErrMsg = "Already Max Grade !";
            }
        }
        else
        {
            rec.Result = -11005;
            rec.ErrMsg = "Not Valid Equip Id";
            Debug.LogError("In Equip Upgrade Step:invalid equip id get");
        }
        _broadcast(reqEquipUpgradeStep, rec);
    }

    /// <summary>
    /// 装备穿戴时
    /// </summary>
    void OnEquipFashion(ReqWebBase msg) {
        // Equips or unequips a weapon or skin fashion on a character. A non-zero FashionId equal
        // to the character's default fashion is added to the owned list if missing, so the default
        // counts as owned. FashionId 0 or an owned fashion sets the slot, and 0 then removes the
        // slot entirely, so an unequipped character has no entry. Any other id fails with -1.
        ReqEquipFashion reqEquipWeapon = msg as ReqEquipFashion;
        RecEquipWeapon rec = GetRecWebLocalData(reqEquipWeapon) as RecEquipWeapon;
        // Both collections are live references into the cached save, so the edits below change
        // LoginData directly and SaveLoginMsg persists them.
        List<int> itemFashions = GetFashions((ItemType)reqEquipWeapon.ItemType);
        Dictionary<byte, int> itemEquipFashions = GetEquipFashions((ItemType)reqEquipWeapon.ItemType);
        if (reqEquipWeapon.FashionId != 0 && FashionUtil.GetDefaultFashionId(reqEquipWeapon.CardId, (ItemType)reqEquipWeapon.ItemType) == reqEquipWeapon.FashionId && !itemFashions.Contains(reqEquipWeapon.FashionId))
        {
            itemFashions.Add(reqEquipWeapon.FashionId);
        }

        bool opreatRight = true;
        if (itemFashions.Contains(reqEquipWeapon.FashionId) || reqEquipWeapon.FashionId == 0)
        {
            if (itemEquipFashions.ContainsKey(reqEquipWeapon.CardId))
            {
                itemEquipFashions[reqEquipWeapon.CardId] = reqEquipWeapon.FashionId;
            }
            else
            {
                itemEquipFashions.Add(reqEquipWeapon.CardId, reqEquipWeapon.FashionId);
            }
        }
        else
        {
            opreatRight = false;
        }
        if (opreatRight && itemEquipFashions.ContainsKey(reqEquipWeapon.CardId) && itemEquipFashions[reqEquipWeapon.CardId] == 0)
        {
            itemEquipFashions.Remove(reqEquipWeapon.CardId);
        }
        if (!opreatRight)
        {
            rec.Result = -1;
            rec.ErrMsg = "error";
        }
        else
        {
            SaveLoginMsg();
        }

        _broadcast(reqEquipWeapon, rec);
    }

    /// <summary>
    /// 装备获得时
    /// </summary>
    void OnEquipGainWeapon(ReqWebBase msg)
    {
        // Buys a weapon or skin fashion; an id already owned fails with -100. The price comes from
        // WeaponCoin, SkinCoin or Gold according to CostItemType, failing with -200, -400 or -300
        // when short, and any other CostItemType charges nothing. On success the id joins the
        // owned list and the new balance is reported under that currency's ItemType key.
        ReqEquipGainFashion reqLockWeapon = msg as ReqEquipGainFashion;
        RecEquipGainWeapon rec = GetRecWebLocalData(reqLockWeapon) as RecEquipGainWeapon;
        RecLogin recLogin = LoginData;
        List<int> itemFashions = GetFashions((ItemType)reqLockWeapon.ItemType);
        Dictionary<byte, int> itemEquipFashions = GetEquipFashions((ItemType)reqLockWeapon.ItemType);
        int resultCode = 0;
        if (!itemFashions.Contains(reqLockWeapon.FashionId))
        {
            if (reqLockWeapon.CostItemType == (int)ItemType.WeaponCoin)
            {
                if (recLogin.UserInfo.WeaponCoin < reqLockWeapon.CostValue)
                {
                    resultCode = -200;
                }
                else
                {
                    recLogin.UserInfo.WeaponCoin -= reqLockWeapon.CostValue;
                    rec.Attach.Add((int)ItemType.WeaponCoin, recLogin.UserInfo.WeaponCoin);

                }
            }
            else if (reqLockWeapon.CostItemType == (int)ItemType.SkinCoin)
            {
                if (recLogin.UserInfo.SkinCoin < reqLockWeapon.CostValue)
                {
                    resultCode = -400;
                }
                else
                {
                    recLogin.UserInfo.SkinCoin -= reqLockWeapon.CostValue;
                    rec.Attach.Add((int)ItemType.SkinCoin, recLogin.UserInfo.SkinCoin);
                }
            }
            else if (reqLockWeapon.CostItemType == (int)ItemType.Gold)
            {
                if (recLogin.UserInfo.Gold < reqLockWeapon.CostValue)
                {
                    resultCode = -300;
                }
                else
                {
                    recLogin.UserInfo.Gold -= reqLockWeapon.CostValue;
                    rec.Attach.Add((int)ItemType.Gold, recLogin.UserInfo.Gold);
                }
            }
        }
        else
        {
            resultCode = -100;
        }
        if (resultCode != 0)
        {
            rec.Result = resultCode;
            rec.ErrMsg = "error";
        }
        else
        {
            itemFashions.Add(reqLockWeapon.FashionId);
            SaveLoginMsg();
        }

        _broadcast(reqLockWeapon, rec);
    }

    /// <summary>
    /// Returns the live equipped map for weapons or skins, keyed by character id; any other
    /// ItemType gives null.
    /// </summary>
    public Dictionary<byte,int> GetEquipFashions(ItemType itemType)
    {
        if (itemType ==ItemType.Weapon)
        {
            return LoginData.UserInfo.EquipWeapons;
        }
        else if (itemType == ItemType.Skin)
        {
            return LoginData.UserInfo.EquipSkins;
        }
        return null;
    }

    /// <summary>
    /// Returns the live owned list for weapons or skins; any other ItemType gives null.
    /// </summary>
    public List<int> GetFashions(ItemType itemType)
    {
        if (itemType == ItemType.Weapon)
        {
            return LoginData.UserInfo.Weapons;
        }
        else if (itemType == ItemType.Skin)
        {
            return LoginData.UserInfo.Skins;
        }
        return null;
    }
    #endregion

    #region 武功升级
    /// <summary>
    /// Raises the level of an owned WuGong (-1200 otherwise). IsOneKey sets it straight to the
    /// UpgradeLvLimit of its WuGongData row at no cost and records the group id, id / 100, in
    /// WuGongOneKeyMax. Otherwise the price is the current level's WuGongUpgradeData row and the
    /// next level's row must exist: level 5 pays row 5's NeedSilverNumber and needs row 6, else
    /// -1201.
    /// </summary>
    void OnWuGongUpgradeLevel(ReqWebBase msg) {
        ReqWuGongUpgradeLevel reqLogin = msg as ReqWuGongUpgradeLevel;
        RecLogin recLogin = LoginData;
        int wugongId = reqLogin.WuGongId;
        RecWuGongUpgradeLevel rec = GetRecWebLocalData(reqLogin) as RecWuGongUpgradeLevel;
        if (recLogin.UserInfo.WuGong.ContainsKey(wugongId))
        {
            bool isOneKey = reqLogin.IsOneKey;
            if (isOneKey)
            {
                int maxLevel = DataManager.WuGongData.GetObject(wugongId).UpgradeLvLimit;
                recLogin.UserInfo.WuGong[wugongId]= maxLevel;
                int headId = (wugongId / 100);
                if (!recLogin.UserInfo.WuGongOneKeyMax.Contains(headId))
                {
                    recLogin.UserInfo.WuGongOneKeyMax.Add(headId);
                }
                SaveLoginMsg();
            }
            else
            {
                int curLevel = recLogin.UserInfo.WuGong[wugongId];
                int nextLevel = curLevel + 1;
                WuGongUpgradeData needItemData = DataManager.WuGongUpgradeData.GetObject(curLevel);
                WuGongUpgradeData nextInfo = DataManager.WuGongUpgradeData.GetObject(nextLevel);
                if (nextInfo != null)
                {
                    int needSilver = needItemData.NeedSilverNumber;
                    int mySilver = recLogin.UserInfo.Silver;
                    if (mySilver >= needSilver)
                    {
                        recLogin.UserInfo.Silver -= needSilver;
                        recLogin.UserInfo.WuGong[wugongId]++;
                        rec.Attach.Add(2, recLogin.UserInfo.Silver);
                        SaveLoginMsg();
                    }
                    else
                    {
                        rec.Result = -1203;
                        rec.ErrMsg = "NOT Enough Item !";
                    }
                }
                else
                {
                    rec.Result = -1201;
                    rec.ErrMsg = "Already Max Level !";
                }
            }
        }
        else
        {
            rec.Result = -1200;
            rec.ErrMsg = "Not Valid WuGong Id";
        }
        _broadcast(reqLogin, rec);
    }
    /// <summary>
    /// Moves a WuGong to its next grade id, id + 1, while keeping its level; an id the save lacks
    /// is first added at level 1. IsOneKey does this for free, the normal path pays items and
    /// optionally Silver. Both switch the first equipped entry of the same id / 100 group to the
    /// new id.
    /// </summary>
    void OnWuGongUpgradeStep(ReqWebBase msg) {
        ReqWuGongUpgradeStep reqWuGongUpgradeStep = msg as ReqWuGongUpgradeStep;
        int wugongId = reqWuGongUpgradeStep.WuGongId;
        RecLogin recLogin = LoginData;
        RecWugongUpgradeStep rec = GetRecWebLocalData(reqWuGongUpgradeStep) as RecWugongUpgradeStep;
        if (!recLogin.UserInfo.WuGong.ContainsKey(wugongId))
        {
            recLogin.UserInfo.WuGong.Add(wugongId,1);
        }
        if (recLogin.UserInfo.WuGong.ContainsKey(wugongId))
        {
            bool isOneKeyTeJi = reqWuGongUpgradeStep.IsOneKey;
            // One-key on the last grade, where no WuGongData row exists for id + 1, is refused
            // with -1202.
            if (isOneKeyTeJi && DataManager.WuGongData.GetObject(wugongId + 1) == null)
            {
                rec.Result = -1202;
                rec.ErrMsg = "Already Max Grade !";
            }
            else if (isOneKeyTeJi)
            {
                // One-key moves the skill to the next id; the last step is refused above.
                int nextId = wugongId;
                if (DataManager.WuGongData.GetObject(nextId + 1)!=null)
                {
                    nextId++;
                }
                int headId = nextId / 100;
                //将武功修改轨迹
                recLogin.UserInfo.WuGong.Add(nextId, recLogin.UserInfo.WuGong[wugongId]);
                recLogin.UserInfo.WuGong.Remove(wugongId);
                // Groups are compared as id / 100 * 100, so an equipped 1203 matches the new id
                // 1204 and is replaced; the loop stops at the first match.
                for (int i=0;i<recLogin.UserInfo.EquipedWuGong.Count;i++)
                {
                    if (recLogin.UserInfo.EquipedWuGong[i] /100*100 == (nextId / 100) * 100)
                    {
                        recLogin.UserInfo.EquipedWuGong[i] = nextId;
                        break;
                    }
                }
                SaveLoginMsg();
            }
            else
            {
                // The item id to pay comes from the current grade's row (UpgradeStepItemId2), but
                // both amounts come from the next grade's row: UpgradeStepItemNumber2 items and,
                // with CostMoney set, UpgradeStepItemNumber1 Silver. Without CostMoney the Silver
                // test is skipped and no Silver is taken.
                int nextStepOffset = wugongId + 1;
                WuGongData needItemData = DataManager.WuGongData.GetObject(wugongId);
                WuGongData nextLevelNeedItemData = DataManager.WuGongData.GetObject(nextStepOffset);

                if (nextLevelNeedItemData != null)
                {
                    //检测物品数量
                    if (recLogin.UserInfo.Bag.ContainsKey(needItemData.UpgradeStepItemId2) && recLogin.UserInfo.Bag[needItemData.UpgradeStepItemId2] >= nextLevelNeedItemData.UpgradeStepItemNumber2)
                    {
                        if (!reqWuGongUpgradeStep.CostMoney||
                        // 检测金额是否达到要求
                        recLogin.UserInfo.Silver >= nextLevelNeedItemData.UpgradeStepItemNumber1)
                        {
                            recLogin.UserInfo.Bag[needItemData.UpgradeStepItemId2] -= nextLevelNeedItemData.UpgradeStepItemNumber2;
                            if (reqWuGongUpgradeStep.CostMoney)
                            {
                                recLogin.UserInfo.Silver -= nextLevelNeedItemData.UpgradeStepItemNumber1;
                            }
                            // Indexer assignment copies the level to the new id, overwriting an
                            // existing entry where Add would throw.
                            recLogin.UserInfo.WuGong[nextStepOffset] = recLogin.UserInfo.WuGong[wugongId];
                            int headId = (nextStepOffset / 100);
                            if (recLogin.UserInfo.WuGongOneKeyMax==null)
                            {
                                recLogin.UserInfo.WuGongOneKeyMax = new List<int>();
                            }
                            for (int i = 0; i < recLogin.UserInfo.EquipedWuGong.Count; i++)
                            {
                                if (recLogin.UserInfo.EquipedWuGong[i] /100*100 == (nextStepOffset / 100) * 100)
                                {
                                    recLogin.UserInfo.EquipedWuGong[i] = nextStepOffset;
                                    break;
                                }
                            }
                            recLogin.UserInfo.WuGong.Remove(wugongId);
                            rec.Attach.Add(needItemData.UpgradeStepItemId2, recLogin.UserInfo.Bag[needItemData.UpgradeStepItemId2]);
                            if (reqWuGongUpgradeStep.CostMoney)
                            {
                                rec.Attach.Add(2, recLogin.UserInfo.Silver);
                            }
                            SaveLoginMsg();
                        }
                        else
                        {
                            rec.Result = -1203;
                            rec.ErrMsg = "Not Enough Item";
                        }
                    }
                    else
                    {
                        rec.Result = -1203;
                        rec.ErrMsg = "Not Enough Item";
                    }
                }
                else
                {
                    rec.Result = -1202;
                    rec.ErrMsg = "Already Max Grade !";
                }
            }
        }
        else
        {
            rec.Result = -1200;
            rec.ErrMsg = "Not Valid WuGong Id";
            Debug.LogError("In Equip Upgrade Step:invalid WuGong id get");
        }
        _broadcast(reqWuGongUpgradeStep, rec);
    }

    /// <summary>
    /// Equips by appending the id or unequips by removing its first occurrence; ids are not checked
    /// against owned WuGong and appending does not skip repeats.
    /// </summary>
    void OnChangeWuGong(ReqWebBase msg)
    {
        ReqChangeWuGong reqChangeWuGong = msg as ReqChangeWuGong;
        int wuGongId = reqChangeWuGong.WuGongId;
        bool isEquip = reqChangeWuGong.IsEquip;
        RecLogin recLogin = LoginData;
        RecChangeWuGong rec = GetRecWebLocalData(reqChangeWuGong) as RecChangeWuGong;
        if (isEquip)
        {
            recLogin.UserInfo.EquipedWuGong.Add(wuGongId);
        }
        else
        {
            recLogin.UserInfo.EquipedWuGong.Remove(wuGongId);
        }
        
        SaveLoginMsg();
        _broadcast(reqChangeWuGong, rec);
    }
    #endregion

    #region 卡牌穿戴体系
    /// <summary>
    /// Adds or removes a card in BattleCards, keeping each card at most once; ownership is not
    /// checked, and OnLogin later drops any card not in a team slot.
    /// </summary>
    void OnChangeBattleCards(ReqWebBase msg) {
        ReqChangeBattleCards reqChangeBattleCards = msg as ReqChangeBattleCards;
        byte cardId = reqChangeBattleCards.CardId;
        bool isEquip = reqChangeBattleCards.IsEquip;
        RecLogin recLogin = LoginData;
        RecChangeBattleCards rec = GetRecWebLocalData(reqChangeBattleCards) as RecChangeBattleCards;
        if (isEquip)
        {
            if (!recLogin.UserInfo.BattleCards.Contains(cardId))
            {
                recLogin.UserInfo.BattleCards.Add(cardId);
            }
        }
        else
        {
            if (recLogin.UserInfo.BattleCards.Contains(cardId))
            {
                recLogin.UserInfo.BattleCards.Remove(cardId);
            }
        }
        SaveLoginMsg();
        _broadcast(reqChangeBattleCards, rec);
    }
    #endregion

    #region 卡牌升星体系
    /// <summary>
    /// Raises a card's star, adding an unknown card at star 0 first. The fragment price for the
    /// current star comes from _getCardUpgradeStarItems, and fragments sit in Bag under the card's
    /// own id. A price of 0 marks max star (-1301).
    /// </summary>
    void OnCardUpgradeStar(ReqWebBase msg) {
        ReqCardUpgradeStar reqCardUpgradeStar = msg as ReqCardUpgradeStar;
        byte cardId = reqCardUpgradeStar.CardId;
        RecLogin recLogin = LoginData;
        RecCardUpgradeStar rec = GetRecWebLocalData(reqCardUpgradeStar) as RecCardUpgradeStar;
        if (!recLogin.UserInfo.Cards.ContainsKey(cardId))
        {
            recLogin.UserInfo.Cards.Add(cardId, 0);
        }
        int needItemsCount = _getCardUpgradeStarItems(cardId, recLogin.UserInfo.Cards[cardId]);
        if (needItemsCount != 0)
        {
            // && binds tighter than ||, so Free alone passes the test; the free path deducts
            // nothing and adds no Attach entry.
            if (recLogin.UserInfo.Bag.ContainsKey(cardId) && recLogin.UserInfo.Bag[cardId] >= needItemsCount || reqCardUpgradeStar.Free)
            {
                if (!reqCardUpgradeStar.Free)
                {
                    recLogin.UserInfo.Bag[cardId] -= needItemsCount;
                    rec.Attach.Add(cardId, recLogin.UserInfo.Bag[cardId]);
                }
                // AppointCardStar 0 means one step up; any other value sets the star directly,
                // whatever the current star is.
                if (reqCardUpgradeStar.AppointCardStar==0)
                {
                    recLogin.UserInfo.Cards[cardId]++;
                }
                else
                {
                    recLogin.UserInfo.Cards[cardId] = reqCardUpgradeStar.AppointCardStar;
                }
                SaveLoginMsg();
            }
            else
            {
                rec.Result = -1300;
                rec.ErrMsg = "not enough item";
            }
        }
        else
        {
            rec.Result = -1301;
            rec.ErrMsg = "Already max star";
        }
        _broadcast(reqCardUpgradeStar, rec);
    }

    /// <summary>
    /// 获得卡牌升级所需物品数量
    /// </summary>
    /// <param name="CardId"></param>
    /// <param name="CurStar"></param>
    /// <returns></returns>
    int _getCardUpgradeStarItems(byte CardId, int CurStar) {
        // Reads CardFragMentNum, a ';'-separated list indexed by current star. With "10;20;0",
        // star 0 costs 10, star 1 costs 20 and star 2 gives 0, which callers treat as max star.
        // int.Parse throws on a non-numeric entry, and a star at or past the entry count makes the
        // index throw.
        CardData cardData = DataManager.CardData.GetObject((int)CardId);
        string[] needItemsStr = cardData.CardFragMentNum.Split(';');
        return (int.Parse(needItemsStr[CurStar]));
    }
    #endregion

    #region 战斗小队更换人物
    /// <summary>
    /// Replaces all three team slots as sent; repeated and stale cards are only cleaned up on the
    /// next OnLogin.
    /// </summary>
    void OnChangeCharacter(ReqWebBase msg) {
        ReqSingleChangeMember reqSingleChangeMember = msg as ReqSingleChangeMember;
        RecLogin recLogin = LoginData;
        RecSingleChangeMember rec = GetRecWebLocalData(reqSingleChangeMember) as RecSingleChangeMember;
        recLogin.UserInfo.CurCard1 = reqSingleChangeMember.CurCard1;
        recLogin.UserInfo.CurCard2 = reqSingleChangeMember.CurCard2;
        recLogin.UserInfo.CurCard3 = reqSingleChangeMember.CurCard3;
        SaveLoginMsg();
        _broadcast(reqSingleChangeMember, rec);
    }
    #endregion

    #region 速战通关奖励
    /// <summary>
    /// Sweeps a level Count times. The TiLi cost is the level's CostTiLi times Count, so CostTiLi 6
    /// with Count 3 needs 18; short of that the reply is -107.
    /// </summary>
    void OnPassLevel(ReqWebBase msg) {
        ReqPassLevel reqLogin = msg as ReqPassLevel;
        RecLogin recLogin = LoginData;
        RecPassLevel rec = GetRecWebLocalData(reqLogin) as RecPassLevel;

        int tiliOrigin = recLogin.UserInfo.TiLi;
        int needTili = DataManager.NewLevelData.GetObject(reqLogin.LevelId).CostTiLi * reqLogin.Count;

        if (recLogin.UserInfo.TiLi >= needTili)
        {
            //扣除体力
            ProxyUser.Instance.ReqUseTiLi(needTili);
            // Reloads the reference after ReqUseTiLi: if that call reaches SaveLoginMsg the cached
            // object is replaced, and edits made to the old one would not be saved.
            recLogin = LoginData;
            if (recLogin.UserInfo.Stage.ContainsKey(reqLogin.LevelId))
            {
                // Stored star conditions are replaced only by a list at least as long, so a
                // shorter list never overwrites a longer one.
                if (recLogin.UserInfo.Stage[reqLogin.LevelId].StarConditionType.Count <= reqLogin.StarConditionType.Count)
                {
                    recLogin.UserInfo.Stage[reqLogin.LevelId].StarConditionType = reqLogin.StarConditionType;
                }
            }
            else
            {
                StageInfo stageInfo = new StageInfo();
                stageInfo.StarConditionType = reqLogin.StarConditionType;
                recLogin.UserInfo.Stage.Add(reqLogin.LevelId, stageInfo);
            }
            // PassCount grows by Count; _loginRefreshDataHndler zeroes it on each new calendar day
            // and OnResetStageNum zeroes one stage for gold.
            recLogin.UserInfo.Stage[reqLogin.LevelId].PassCount += reqLogin.Count;
            rec.Attach = _addItem(ref reqLogin.Items);
            // The gold cost is clamped at zero rather than refused, and the new balance goes under
            // Attach key 1.
            if (reqLogin.CostGold > 0)
            {
                recLogin.UserInfo.Gold -= reqLogin.CostGold;
                if (recLogin.UserInfo.Gold < 0)
                {
                    recLogin.UserInfo.Gold = 0;
                }
                rec.Attach.Add(1, recLogin.UserInfo.Gold);
            }
            if (needTili > 0)
            {
                rec.Attach.Add(4, recLogin.UserInfo.TiLi);
            }
        }
        else
        {
            rec.Result = -107;
            rec.ErrMsg = "Not Enough TiLi!";
        }
        // Written on both paths; on the -107 path nothing was changed.
        SaveLoginMsg();
        _broadcast(reqLogin, rec);
    }

    /// <summary>
    /// Uses up one daily attempt of a resource level type. An existing entry for the type is
    /// decremented, floored at 0, and stamped with the current time; a type seen for the first time
    /// is added at the full RESOURCE_LEVEL_LIMIT_COUNT with no decrement.
    /// </summary>
    void OnPassResource(ReqWebBase msg)
    {
        ReqPassResource reqPass = msg as ReqPassResource;
        RecPassResource rec = GetRecWebLocalData(reqPass) as RecPassResource;
        RecResourceLevelInfo recR = _getResourceLevelInfo();

        int type = (int)reqPass.type;

        bool have = false;
        for (int i = 0; i < recR.info.Count; i++)
        {
            if (recR.info[i].type == type)
            {
                have = true;
                recR.info[i].leftnum--;
                recR.info[i].leftnum = recR.info[i].leftnum < 0 ? 0 : recR.info[i].leftnum;
                recR.info[i].lasttime = GetTime();
            }
        }
        if (!have)
        {
            RescouceLevelInfo li = new RescouceLevelInfo();
            li.lasttime = GetTime();
            li.leftnum = (int)Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_LIMIT_COUNT);
            li.type = type;
            recR.info.Add(li);
        }

        // The resource data goes into the tags first, then SaveLoginMsg persists it together with
        // the rest of the save.
        _saveResource(msg.UserId, WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO, recR);
        SaveLoginMsg();
        _broadcast(reqPass, rec);
    }

    /// <summary>
    /// Returns the resource attempts, refilling any entry whose lasttime falls on an earlier
    /// calendar date than now: a lasttime of 23:59 yesterday with a call at 00:01 today is
    /// refilled. The refill only enters the cached save's tags and reaches PlayerPrefs at the next
    /// SaveLoginMsg.
    /// </summary>
    void OnResourceLevelInfo(ReqWebBase msg)
    {
        ReqResourceLevelInfo req = msg as ReqResourceLevelInfo;
        _reqResource = req;
        RecResourceLevelInfo rec = _getResourceLevelInfo();

        bool needSave = false;
       
        for(int i=0;i<rec.info.Count;i++)
        {
            // lasttime is written by GetTime in yyyy-MM-dd HH:mm:ss form, which Convert.ToDateTime
            // parses back; only the .Date parts are compared.
            if (System.DateTime.Compare(System.Convert.ToDateTime(rec.info[i].lasttime).Date,System.Convert.ToDateTime(GetTime()).Date) < 0)
            {
                rec.info[i].leftnum = (int)Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_LIMIT_COUNT);
                needSave = true;
            }
        }
        if (needSave)
        {
            _saveResource(msg.UserId, WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO, rec);
        }
        _broadcast(req, rec);
    }
    #endregion

    #region 重置关卡次数
    /// <summary>
    /// Pays gold to zero one stage's pass count. The gold test is strictly greater than, so 50 gold
    /// against a cost of 50 fails with -200; an unknown stage id fails with -1043 without charging.
    /// </summary>
    void OnResetStageNum(ReqWebBase msg) {
        ReqResetStageNum reqResetStageNum = msg as ReqResetStageNum;
        RecResetStageNum rec = GetRecWebLocalData(reqResetStageNum) as RecResetStageNum;
        RecLogin recLogin = LoginData;
        if (recLogin.UserInfo.Gold > reqResetStageNum.CostGold)
        {
            if (recLogin.UserInfo.Stage.ContainsKey(reqResetStageNum.StageId))
            {
                recLogin.UserInfo.Stage[reqResetStageNum.StageId].PassCount = 0;
                recLogin.UserInfo.Gold -= reqResetStageNum.CostGold;
                rec.Attach.Add(1, recLogin.UserInfo.Gold);
                SaveLoginMsg();
            }else
            {
                rec.Result = -1043;
                rec.ErrMsg = "InvalidStageId";
            }
        }
        else
        {
            rec.Result = -200;
            rec.ErrMsg = "NotEnoughGold";
        }
        _broadcast(reqResetStageNum, rec);
    }
    #endregion

    #region 战力修正

    /// <summary>
    /// Same update as OnChangeCombatPower, except that a negative value is reported as -104 instead
    /// of being skipped silently.
    /// </summary>
    void OnChangeBattlePoint(ReqWebBase msg) {
        ReqAttackDefenceHealth reqLogin = msg as ReqAttackDefenceHealth;
        RecLogin recLogin = LoginData;
        RecAttackDefenceHealth rec = GetRecWebLocalData(reqLogin) as RecAttackDefenceHealth;
        if (reqLogin.Attack < 0 || reqLogin.Defence < 0 || reqLogin.Health < 0)
        {
            rec.Result = -104;
            rec.ErrMsg = "Invalid Attacg/Healty/Defence Data";
        }
        else
        {
            recLogin.UserInfo.Attack = reqLogin.Attack;
            recLogin.UserInfo.Defence = reqLogin.Defence;
            recLogin.UserInfo.Health = reqLogin.Health;
            SaveLoginMsg();
        }
        _broadcast(reqLogin, rec);
    }
    #endregion

    #region 体力相关
    /// <summary>
    /// Spends TiLi after checking the amount is non-negative (-108) and available (-107).
    /// </summary>
    void OnUseTiLi(ReqWebBase msg) {
        ReqUseTiLi reqUseTiLi = msg as ReqUseTiLi;
        RecLogin recLogin = LoginData;
        RecUseTiLi rec = GetRecWebLocalData(reqUseTiLi) as RecUseTiLi;

        if (reqUseTiLi.TiLi >= 0)
        {
            if (recLogin.UserInfo.TiLi >= reqUseTiLi.TiLi)
            {
                int originTili = recLogin.UserInfo.TiLi;
                recLogin.UserInfo.TiLi -= reqUseTiLi.TiLi;
                rec.Attach.Add(4, recLogin.UserInfo.TiLi);
                // The recovery clock starts only when this spend takes TiLi from at or above max
                // to below it: with max 100, spending 6 from 100 leaves 94 and stamps now. Already
                // below max, the old stamp stays, so accumulated recovery time is kept.
                if (recLogin.UserInfo.TiLi < GetTiLiMaxValue() && originTili >= GetTiLiMaxValue()) {
                    recLogin.UserInfo.RecoveryTime = GetTiLiRecoverTime();
                    _setTiLiNotMaxTime(0);
                }
                SaveLoginMsg();
            }
            else
            {
                rec.Result = -107;
                rec.ErrMsg = "Not Enough TiLi!";
            }
        }
        else
        {
            rec.Result = -108;
            rec.ErrMsg = "非法的体力值";
        }
        _broadcast(reqUseTiLi, rec);
    }
    #endregion

    /// <summary>
    /// Applies every time-based reset in order and saves once at the end: TiLi regeneration, stage
    /// pass counts and beauty data on a new calendar day, VIP reset counters, then the week login
    /// flag and daily tasks on the 05:00 boundary. The calendar checks compare date strings, so
    /// they fire once per server date.
    /// </summary>
    void _loginRefreshDataHndler() {
        //刷新体力
        _refreshTiLi();
        //刷新关卡
        DateTime now = ServerTime.Instance.GetTime();
        StageRefreshInfo lastResetInfo = _getStageRefreshFlag();
        // When no usable stage record comes back, an empty one is used, so the date check below
        // treats the day as new.
        if (lastResetInfo == null || lastResetInfo.StageCountResetFlag == null) {
            lastResetInfo = new StageRefreshInfo();
            lastResetInfo.StageCountResetFlag = new List<string>();
        }
        // The list holds a single date, that of the last reset; a missing today clears it, stores
        // today and zeroes PassCount on every stage.
        if (!lastResetInfo.StageCountResetFlag.Contains(now.ToString("yyyy-MM-dd")))
        {
            lastResetInfo.StageCountResetFlag.Clear();
            lastResetInfo.StageCountResetFlag.Add(now.ToString("yyyy-MM-dd"));
            _setStageRefreshFlag(lastResetInfo);
            foreach (var item in LoginData.UserInfo.Stage)
            {
                item.Value.PassCount = 0;
            }
        }
        //刷新双修
        string lastBeautyRefreshTime = _getBeautyRefreshTime();
        // Beauty reset: ShuangXiu uses back to the daily allowance, claimed TiLi indices emptied,
        // each beauty's Happiness and claimed rewards cleared, then LoveT stamped with today.
        if (!now.ToString("yyyy-MM-dd").Equals(lastBeautyRefreshTime)) {
            LoginData.UserInfo.ShuangXiuCnt = (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY);
            LoginData.UserInfo.BeautyReceivedTiLi.Clear();
            foreach (var item in LoginData.UserInfo.BeautyInfo) {
                item.Value.Happiness = 0;
                item.Value.ReceivedRewards.Clear();
            }
            _setInitBeautyTime();
        }

        //刷新refresh
        HandleVipRefresh();

        //刷新日常活动数据
        _refreshWeekLoginRewardTime();
        _refreshDailyTask();
        SaveLoginMsg();
    }
    /// <summary>
    /// Builds the current reward-day key: the date, moved back a day before 05:00, followed by
    /// 05:00:00, so at 03:00 the key names the previous day and at 06:00 the same day. When it
    /// differs from the stored WeekRT, the week login reward becomes claimable again.
    /// </summary>
    void _refreshWeekLoginRewardTime() {
        string lastRT = _getWeekLoginRewardTime();
        var now = ServerTime.Instance.GetTime();
        if (now.Hour<5)
        {
            now = now.AddDays(-1);
        }
        var weekRewardNeedType = now.ToString("yyyy-MM-dd") + " 05:00:00";
        if (!weekRewardNeedType.Equals(lastRT))
        {
            LoginData.UserInfo.WeekLoginHasReward = false;
        }
    }
    /// <summary>
    /// Resets daily task progress when the 05:00 reward-day key differs from the stored DTaskT:
    /// claimed boxes, finished task ids, finished daily and routine keys, ActiveValue and the daily
    /// statistic tags are cleared, and DTaskT is restamped.
    /// </summary>
    void _refreshDailyTask() {
        string lastRT = _getDailyTaskRefreshTime();
        var now = ServerTime.Instance.GetTime();
        if (now.Hour < 5)
        {
            now = now.AddDays(-1);
        }
        var weekRewardNeedType = now.ToString("yyyy-MM-dd") + " 05:00:00";
        if (!weekRewardNeedType.Equals(lastRT))
        {
            LoginData.UserInfo.HasFinishBoxRewardIds.Clear();
            ClearHasFinishDailyTaskIds();
            ClearHasFinishDailyTasks();
            LoginData.UserInfo.ActiveValue = 0;
            _setDdilyTaksRefreshTime();
            //清理每日统计数据
            ClearStatisticsByEveryDay();
        }

        //设置判断月卡
        DateTime dtold;
        dtold = new DateTime();
        // lastRT was read before restamping, so the gap to the new key counts missed reward days.
        // A stored key three days back at 05:00 gives 3 days, and a month card with 10 days left
        // drops to 7, floored at 0. An unparsable stamp or a gap under a day leaves it alone.
        if (DateTime.TryParse(lastRT, out dtold))
        {

            DateTime dtnew = DateTime.Parse(weekRewardNeedType);
            TimeSpan dtspan = dtnew - dtold;
            if (dtspan.TotalDays >= 1 && LoginData.UserInfo.MonthCardRemindTime > 0)
            {
                LoginData.UserInfo.MonthCardRemindTime -= (int)dtspan.TotalDays;
                if (LoginData.UserInfo.MonthCardRemindTime < 0)
                {
                    LoginData.UserInfo.MonthCardRemindTime = 0;
                }
            }
        }
    }

    /// <summary>
    /// 清理每日统计数据
    /// </summary>
    public void ClearStatisticsByEveryDay()
    {
        // Deletes statistic tags whose key contains the DVal name and whose second '_'-separated
        // number is a MeiRiTask or RiChangTask daily task. Keys that don't parse to at least two
        // numbers, or name no known task, stay. Keys are gathered before removal because the tag
        // dictionary is being enumerated.
        List<string> ids = new List<string>();
        foreach(var p in LoginData.UserInfo.NetWorkPlayerTags)
        {
            if(p.Key.Contains(PlayerPrefsEnum.DVal.ToString()))
            {
                _tempIntArrays = Util.GetIntArrayFromString(p.Key, '_');
                if (_tempIntArrays == null || _tempIntArrays.Length <= 1)
                {
                    continue;
                }
                DailyTaskData dailyTask = DataManager.GetOneDailyTaskData(_tempIntArrays[1]);
                if (dailyTask == null)
                {
                    continue;
                }
                if (dailyTask.DailyTaskType == DailyTaskType.MeiRiTask || dailyTask.DailyTaskType == DailyTaskType.RiChangTask)
                {
                    ids.Add(p.Key);
                }
            }
        }
        for(int i =0;i<ids.Count;i++)
        {
            LoginData.UserInfo.NetWorkPlayerTags.Remove(ids[i]);
        }
    }

    /// <summary>
    /// Clears bought-bag records for the shop tied to a refresh type: ShopItemRefresh clears
    /// ShopItem bags, JiFenShopItemRefresh clears IntegralShopItem bags, other types clear nothing.
    /// A repeated id is queued once per occurrence, so List.Remove takes every copy out.
    /// </summary>
    void _refreshSolfGiftBags(VipRefreshType vipRefreshType)
    {
        List<int> delGif = new List<int>();
        if (vipRefreshType == VipRefreshType.ShopItemRefresh)
        {
            for (int i = 0;i< LoginData.UserInfo.SoldGiftBags.Count;i++)
            {
                GiftBagData giftBagData = DataManager.GiftBagData.GetObject(LoginData.UserInfo.SoldGiftBags[i]);
                if (giftBagData!=null&&giftBagData.GiftBagType == GiftBagType.ShopItem)
                {
                    delGif.Add(LoginData.UserInfo.SoldGiftBags[i]);
                }
            }
        }
        else if (vipRefreshType == VipRefreshType.JiFenShopItemRefresh)
        {
            for (int i = 0; i < LoginData.UserInfo.SoldGiftBags.Count; i++)
            {
                GiftBagData giftBagData = DataManager.GiftBagData.GetObject(LoginData.UserInfo.SoldGiftBags[i]);
                if (giftBagData != null && giftBagData.GiftBagType == GiftBagType.IntegralShopItem)
                {
                    delGif.Add(LoginData.UserInfo.SoldGiftBags[i]);
                }
            }
        }
        for (int i=0;i< delGif.Count;i++)
        {
            LoginData.UserInfo.SoldGiftBags.Remove(delGif[i]);
        }
    }
    /// <summary>
    /// Restores each reset counter when its refresh marker changes. The marker is today's date
    /// joined to the table's RefreshTime for this type and the current VIP type, compared by plain
    /// equality, so it rolls over at the first check on a new server date or when the VIP type maps
    /// to another RefreshTime. A rollover sets the count to AddCount (0 without a row), clears the
    /// matching shop records and raises NeedRandomDaoJuShop.
    /// </summary>
    void HandleVipRefresh()
    {
        Dictionary<int, int> tempRefresh = new Dictionary<int, int>();
        foreach ( var info in LoginData.UserInfo.ResetCount)
        {
            string todayFixedRefreshTime = _getTodayFixedRefreshTime(info.Key, (int)LoginData.UserInfo.VipType);
            string lastRefreshTime = _getLastRefreshTime(info.Key);

            if (!lastRefreshTime.Equals(todayFixedRefreshTime))
            {
                tempRefresh.Add(info.Key,_getRefreshMaxNum(info.Key, (int)LoginData.UserInfo.VipType));
                _refreshSolfGiftBags((VipRefreshType)info.Key);
                _setTodayFixedRefreshTime(info.Key, (int)LoginData.UserInfo.VipType);

                NeedRandomDaoJuShop = true;
            }
            else
            {
                tempRefresh.Add(info.Key, info.Value);
            }
        }

        // The counts are built in a separate dictionary so ResetCount is not modified while it is
        // enumerated.
        LoginData.UserInfo.ResetCount = new Dictionary<int, int>(tempRefresh);
    }

    /// <summary>
    /// Credits TiLi regenerated since the TiLiT stamp, one point per GetTiLiRecoverTime seconds,
    /// capped at the VIP maximum. A missing stamp reads as tick 0, so the elapsed time is huge and
    /// TiLi fills to max. Nothing runs when TiLi is already at or above max.
    /// </summary>
    void _refreshTiLi() {


        if (LoginData.UserInfo.TiLi < GetTiLiMaxValue())
        {
            DateTime now = ServerTime.Instance.GetTime();
            //记录体力未满的时刻
            DateTime lastRecord = _getTiLiNotMaxTime();
            //当前时间与记录时刻的时间差
            var span = now - lastRecord;
            //时间差的总秒数
            double ts = span.TotalSeconds;
            // A stamp in the future counts as zero elapsed time.
            if (ts < 0)
            {
                ts = 0;
            }
            // With a 300-second period and 720 seconds elapsed: 2 points recovered, 120 seconds of
            // progress kept, and 180 seconds left until the next point.
            int TimeRecover = (int)(ts / GetTiLiRecoverTime());//计算回复的体力数
            double SurplusTime = GetTiLiRecoverTime() - (ts % GetTiLiRecoverTime());
            LoginData.UserInfo.TiLi += TimeRecover;
            if (LoginData.UserInfo.TiLi < GetTiLiMaxValue())
            {
                // Restamping to now minus the leftover seconds keeps partial progress; with
                // nothing recovered the old stamp is left as it is.
                if (TimeRecover > 0) {
                    _setTiLiNotMaxTime(ts % GetTiLiRecoverTime());
                }
                LoginData.UserInfo.RecoveryTime = SurplusTime;
            }
            else
            {
                // Reaching max clamps the value, restamps to now and stores -1 as RecoveryTime
                // instead of a countdown.
                LoginData.UserInfo.TiLi = GetTiLiMaxValue();
                _setTiLiNotMaxTime(0);
                LoginData.UserInfo.RecoveryTime = -1;
            }
        }
    }

    /// <summary>
    /// Adds TiLi, which must be positive (-108). IsAutoAdd is the timed regeneration: refused at or
    /// above max (-109), otherwise added with the clock restarted. A bought addition checks
    /// CostGold (&gt;= 0, else -201; affordable, else -200), may push TiLi above max, and restarts
    /// the clock on reaching max. The TiLi total is attached and the save written on every path
    /// past the first check.
    /// </summary>
    void OnAddTiLi(ReqWebBase msg) {
        ReqAddTiLi reqAddTiLi = msg as ReqAddTiLi;
        RecAddTiLi rec = GetRecWebLocalData(reqAddTiLi) as RecAddTiLi;
        if (reqAddTiLi.TiLi > 0)
        {
            RecLogin recLogin = LoginData;
            if (reqAddTiLi.IsAutoAdd && recLogin.UserInfo.TiLi >= GetTiLiMaxValue()) {
                rec.Result = -109;
                rec.ErrMsg = "Already Max TiLi";
            }
            else if (reqAddTiLi.IsAutoAdd) {
                if (recLogin.UserInfo.TiLi < GetTiLiMaxValue()) {
                    recLogin.UserInfo.TiLi += reqAddTiLi.TiLi;
                    recLogin.UserInfo.RecoveryTime = GetTiLiRecoverTime();
                    _setTiLiNotMaxTime(0);
                }
            }
            else if (!reqAddTiLi.IsAutoAdd)
            {
                if (reqAddTiLi.CostGold >= 0)
                {
                    if (recLogin.UserInfo.Gold >= reqAddTiLi.CostGold)
                    {
                        recLogin.UserInfo.TiLi += reqAddTiLi.TiLi;
                        if (recLogin.UserInfo.TiLi >= GetTiLiMaxValue()) {
                            recLogin.UserInfo.RecoveryTime = GetTiLiRecoverTime();
                            _setTiLiNotMaxTime(0);
                        }
                        recLogin.UserInfo.Gold -= reqAddTiLi.CostGold;
                        rec.Attach.Add(1, recLogin.UserInfo.Gold);
                    }
                    else
                    {
                        rec.Result = -200;
                    }
                }
                else
                {
                    rec.Result = -201;
                }

            }
            rec.Attach.Add(4, recLogin.UserInfo.TiLi);

            SaveLoginMsg();
        }
        else
        {
            rec.Result = -108;
            rec.ErrMsg = "Not valid value";
        }
        _broadcast(reqAddTiLi, rec);
    }
    /// <summary>
    /// Stores the TiLi recovery stamp as DateTime ticks of now minus DeltaSeconds, so 120 stamps
    /// two minutes in the past; _getTiLiNotMaxTime parses it back.
    /// </summary>
    void _setTiLiNotMaxTime(double DeltaSeconds) {
        DateTime now = ServerTime.Instance.GetTime();
        now = now.AddSeconds(-DeltaSeconds);
        string key = PlayerPrefsEnum.TiLiT.ToString();
        string value = now.Ticks.ToString();
        _setNetWorkPlayerTags(key, value);
    }
    /// <summary>
    /// Stores the ShuangXiu recovery stamp under SXTime in yyyy-MM-dd HH:mm:ss form for
    /// _getShuangXiuCntNotMaxTime to parse.
    /// </summary>
    void _setShuangXiuCntNotMaxTime(int DeltaSeconds) {
        DateTime now = ServerTime.Instance.GetTime();
        now.AddSeconds(-DeltaSeconds);
        _setNetWorkPlayerTags(PlayerPrefsEnum.SXTime.ToString(), now.ToString("yyyy-MM-dd HH:mm:ss"));
    }
    /// <summary>
    /// Returns false when the tag is missing or unparsable, leaving result at DateTime.MinValue.
    /// </summary>
    bool _getShuangXiuCntNotMaxTime(out System.DateTime result) {
        return System.DateTime.TryParse(PlayerPrefsUtil.GetString(PlayerPrefsEnum.SXTime.ToString(), string.Empty, false, LoginData), out result);
    }
    /// <summary>
    /// Marks today as already reset for stage counts, so the first refresh after setup does not
    /// zero PassCount again.
    /// </summary>
    void _setInitStageFlag() {
        StageRefreshInfo s = new StageRefreshInfo();
        DateTime now = ServerTime.Instance.GetTime();
        s.StageCountResetFlag.Add(now.ToString("yyyy-MM-dd"));
        _setNetWorkPlayerTags(PlayerPrefsEnum.StageRefreshInfo.ToString(), JsonConvert.SerializeObject(s));
    }
    void _setInitBeautyTime() {
        DateTime now = ServerTime.Instance.GetTime();
        _setNetWorkPlayerTags(PlayerPrefsEnum.LoveT.ToString(), now.ToString("yyyy-MM-dd"));
    }
    /// <summary>
    /// The stored value ends in 00:00:00, while every reward-day key built by
    /// _refreshWeekLoginRewardTime ends in 05:00:00, so the first refresh after setup clears
    /// WeekLoginHasReward.
    /// </summary>
    void _initWeekLoginRewardTime() {
        DateTime now = ServerTime.Instance.GetTime();
        now.AddDays(-2);
        _setNetWorkPlayerTags(PlayerPrefsEnum.WeekRT.ToString(), now.ToString("yyyy-MM-dd") + " 00:00:00");
    }
    /// <summary>
    /// Stamps WeekRT with the current 05:00 reward-day key after a claim, so
    /// _refreshWeekLoginRewardTime sees no change until the next 05:00.
    /// </summary>
    void _setWeekLoginRewardTime() {

        DateTime now = ServerTime.Instance.GetTime();
        if (now.Hour < 5)
        {
            now = now.AddDays(-1);
        }
        _setNetWorkPlayerTags(PlayerPrefsEnum.WeekRT.ToString(), now.ToString("yyyy-MM-dd") + " 05:00:00");
    }
    private string _getWeekLoginRewardTime() {
        return PlayerPrefsUtil.GetString(PlayerPrefsEnum.WeekRT.ToString(), string.Empty, false, LoginData);
    }
    /// <summary>
    /// Stamps DTaskT with the current 05:00 reward-day key, the value _refreshDailyTask compares
    /// against.
    /// </summary>
    private void _setDdilyTaksRefreshTime() {

        DateTime now = ServerTime.Instance.GetTime();
        if (now.Hour < 5)
        {
            now = now.AddDays(-1);
        }
        _setNetWorkPlayerTags(PlayerPrefsEnum.DTaskT.ToString(), now.ToString("yyyy-MM-dd") + " 05:00:00");
    }
    private string _getDailyTaskRefreshTime() {
        return PlayerPrefsUtil.GetString(PlayerPrefsEnum.DTaskT.ToString(), string.Empty, false, LoginData);
    }

    /// <summary>
    /// Stamps a refresh marker for every row of the VIP refresh table. The tag key carries only the
    /// refresh type, so rows of different VIP types overwrite each other and the last row in table
    /// order for each type wins.
    /// </summary>
    void _setInitResetNum() {
        List<VipRefreshData> CSVResetData = DataManager.VipRefreshData.Objects;
        for (int i = 0; i < CSVResetData.Count; i++)
        {
            _setTodayFixedRefreshTime((int)CSVResetData[i].VipRefreshType, (int)CSVResetData[i].VipType);
        }
    }

    /// <summary>
    /// The tag key is the VIPResetRefreshInfo name with the refresh type number appended.
    /// </summary>
    private string _getLastRefreshTime(int VipRefreshType) {
        return PlayerPrefsUtil.GetString(PlayerPrefsEnum.VIPResetRefreshInfo.ToString() + VipRefreshType, string.Empty, false, LoginData);
    }
    private void _setTodayFixedRefreshTime(int VipRefreshType, int viptype) {

        _setNetWorkPlayerTags(PlayerPrefsEnum.VIPResetRefreshInfo.ToString() + VipRefreshType, _getTodayFixedRefreshTime(VipRefreshType, viptype));
    }

    /// <summary>
    /// Takes the first row matching both type and VIP type and joins today's date to its
    /// RefreshTime text as is. Without a row it returns null, which never equals a stored marker,
    /// so HandleVipRefresh then resets at every check.
    /// </summary>
    private string _getTodayFixedRefreshTime(int VipRefreshType, int viptype)
    {
        DateTime now = ServerTime.Instance.GetTime();
        List<VipRefreshData> CSVResetData = DataManager.VipRefreshData.Objects;
        for (int i = 0; i < CSVResetData.Count; i++)
        {
            if (VipRefreshType == (int)CSVResetData[i].VipRefreshType&&viptype==(int)CSVResetData[i].VipType)
            {
                return (now.ToString("yyyy-MM-dd") + CSVResetData[i].RefreshTime);
            }
        }
        return null;
    }

    /// <summary>
    /// AddCount of the first row matching both type and VIP type, or 0 when none does.
    /// </summary>
    private int _getRefreshMaxNum(int VipRefreshType, int viptype)
    {
        List<VipRefreshData> CSVResetData = DataManager.VipRefreshData.Objects;
        for (int i = 0; i < CSVResetData.Count; i++)
        {
            if (VipRefreshType == (int)CSVResetData[i].VipRefreshType && viptype == (int)CSVResetData[i].VipType)
            {
                return (CSVResetData[i].AddCount);
            }
        }
        return 0;
    }
    private string _getBeautyRefreshTime() {
        return PlayerPrefsUtil.GetString(PlayerPrefsEnum.LoveT.ToString(), string.Empty, false, LoginData);
    }
    /// <summary>
    /// Reads the StageRefreshInfo JSON from the tags; the caller handles a null result.
    /// </summary>
    private StageRefreshInfo _getStageRefreshFlag() {
        StageRefreshInfo s = JsonConvert.DeserializeObject<StageRefreshInfo>(PlayerPrefsUtil.GetString(PlayerPrefsEnum.StageRefreshInfo.ToString(), string.Empty, false, LoginData));
        return s;
    }
    private void _setStageRefreshFlag(StageRefreshInfo info) {
        _setNetWorkPlayerTags(PlayerPrefsEnum.StageRefreshInfo.ToString(), JsonConvert.SerializeObject(info));
    }
    /// <summary>
    /// The default "0" turns a missing stamp into DateTime(0), the earliest possible time.
    /// </summary>
    private DateTime _getTiLiNotMaxTime() {
        long ticks = long.Parse(PlayerPrefsUtil.GetString(PlayerPrefsEnum.TiLiT.ToString(), "0", false, LoginData));
        DateTime result = new DateTime(ticks);
        return result;
    }
    /// <summary>
    /// Upserts a tag in the cached save, creating the dictionary if needed. Nothing reaches
    /// PlayerPrefs here; callers rely on a later SaveLoginMsg.
    /// </summary>
    private void _setNetWorkPlayerTags(string Key, string Value)
    {
        if (LoginData.UserInfo.NetWorkPlayerTags == null)
        {
            LoginData.UserInfo.NetWorkPlayerTags = new Dictionary<string, string>();
        }
        if (LoginData.UserInfo.NetWorkPlayerTags.ContainsKey(Key))
        {
            LoginData.UserInfo.NetWorkPlayerTags[Key] = Value;
        }
        else
        {
            LoginData.UserInfo.NetWorkPlayerTags.Add(Key, Value);
        }
    }

    /// <summary>
    /// Spends Count ShuangXiu uses on one beauty. Checks: beauty exists (-1400), Count positive
    /// (-1401), Count within remaining uses (-1407). Happiness grows by Count times the beauty's
    /// AddHappinessWhenMajor, and the RewardsWhenMajor items are granted Count times over.
    /// </summary>
    void OnShuangXiu(ReqWebBase msg) {
        ReqBeautyShuangxiu reqBeautyShuangxiu = msg as ReqBeautyShuangxiu;
        RecBeautyShuangxiu rec = GetRecWebLocalData(reqBeautyShuangxiu) as RecBeautyShuangxiu;
        RecLogin recLogin = LoginData;
        if (recLogin.UserInfo.BeautyInfo.ContainsKey(reqBeautyShuangxiu.BeautyId))
        {
            if (reqBeautyShuangxiu.Count>0)
            {
                if (reqBeautyShuangxiu.Count <= recLogin.UserInfo.ShuangXiuCnt)
                {
                    int origin = recLogin.UserInfo.ShuangXiuCnt;
                    recLogin.UserInfo.ShuangXiuCnt -= reqBeautyShuangxiu.Count;
                    recLogin.UserInfo.BeautyInfo[reqBeautyShuangxiu.BeautyId].Happiness += reqBeautyShuangxiu.Count * DataManager.LoveData.GetObject(reqBeautyShuangxiu.BeautyId).AddHappinessWhenMajor;
                    // The ShuangXiu recovery stamp is set only when this spend drops the count
                    // from the daily allowance or more to below it.
                    if (origin >= (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY) && recLogin.UserInfo.ShuangXiuCnt < (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY)) {
                        _setShuangXiuCntNotMaxTime(0);
                    }
                    string lastBeautyReward = DataManager.LoveData.GetObject(reqBeautyShuangxiu.BeautyId).RewardsWhenMajor;
                    Dictionary<int, int> rewards = ChangeToDictionary(Common.GetRewardItemsByStr(lastBeautyReward));
                    // Reward ids are copied out so the amounts can be multiplied without changing
                    // the dictionary during its own enumeration; an item worth 2 with Count 3
                    // grants 6.
                    List<int> rewardIds = new List<int>();
                    foreach (var item in rewards)
                    {
                        rewardIds.Add(item.Key);
                    }

                    for (int i=0;i< rewardIds.Count;i++)
                    {
                        rewards[rewardIds[i]] *= reqBeautyShuangxiu.Count;
                    }
                    rec.Attach = _addItem(ref rewards);
                    SaveLoginMsg();
                }
                else
                {
                    rec.Result = -1407;
                    rec.ErrMsg = "NotEngoughShuangXiuNum";
                }
            }
            else
            {
                rec.Result = -1401;
                rec.ErrMsg = "NotValidCount";
            }
        }
        else {
            rec.Result = -1400;
            rec.ErrMsg = "NotValidBeautyId";
        }
        _broadcast(reqBeautyShuangxiu, rec);
    }

    /// <summary>
    /// Gives a gift to a beauty: Coin is paid from Silver and Liking is added. Checks in order:
    /// beauty exists (-1400), Coin non-negative (-1402), Silver covers it (-1403), Liking positive
    /// (-1404); Silver is taken only once all pass.
    /// </summary>
    void OnBeautyGiven(ReqWebBase msg) {
        ReqBeautyGive reqBeautyGive = msg as ReqBeautyGive;
        RecBeautyGive rec = GetRecWebLocalData(reqBeautyGive) as RecBeautyGive;
        RecLogin recLogin = LoginData;
        if (recLogin.UserInfo.BeautyInfo.ContainsKey(reqBeautyGive.BeautyId))
        {
            if (reqBeautyGive.Coin>=0)
            {
                if (recLogin.UserInfo.Silver >= reqBeautyGive.Coin)
                {
                    if (reqBeautyGive.Liking > 0)
                    {
                        recLogin.UserInfo.Silver -= reqBeautyGive.Coin;
                        rec.Attach.Add(2, recLogin.UserInfo.Silver);
                        recLogin.UserInfo.BeautyInfo[reqBeautyGive.BeautyId].Liking += reqBeautyGive.Liking;
                        SaveLoginMsg();
                    }
                    else
                    {
                        rec.Result = -1404;
                        rec.ErrMsg = "NotValidLiking";
                    }
                }
                else
                {
                    rec.Result = -1403;
                    rec.ErrMsg = "NotEnoughCoin";
                }
            }
            else
            {
                rec.Result = -1402;
                rec.ErrMsg = "NotValidCoinNumber";
            }
        }
        else
        {
            rec.Result = -1400;
            rec.ErrMsg = "NotValidBeautyId";
        }
        _broadcast(reqBeautyGive, rec);
    }
    /// <summary>
    /// Grants a beauty's happiness award once per award id, using the Rewards string of its
    /// HappinessData row; a repeat claim fails with -1406.
    /// </summary>
    void OnBeautyReceiveAward(ReqWebBase msg) {
        ReqBeautyReceiveHappinessAward reqBeautyReceiveHappinessAward = msg as ReqBeautyReceiveHappinessAward;
        RecBeautyReceiveHappinessAward rec = GetRecWebLocalData(reqBeautyReceiveHappinessAward) as RecBeautyReceiveHappinessAward;
        RecLogin recLogin = LoginData;
        if (recLogin.UserInfo.BeautyInfo.ContainsKey(reqBeautyReceiveHappinessAward.BeautyId))
        {
            if (!recLogin.UserInfo.BeautyInfo[reqBeautyReceiveHappinessAward.BeautyId].ReceivedRewards.Contains(reqBeautyReceiveHappinessAward.AwardId))
            {
                string awardRT = DataManager.HappinessData.GetObject(reqBeautyReceiveHappinessAward.AwardId).Rewards;
                Dictionary<int, int> rewards = ChangeToDictionary(Common.GetRewardItemsByStr(awardRT));
                rec.Attach = _addItem(ref rewards);
                recLogin.UserInfo.BeautyInfo[reqBeautyReceiveHappinessAward.BeautyId].ReceivedRewards.Add(reqBeautyReceiveHappinessAward.AwardId);
                SaveLoginMsg();
            }
            else
            {
                rec.Result = -1406;
                rec.ErrMsg = "AlreadyReceiveHappinessAward";
            }
        }
        else
        {
            rec.Result = -1400;
            rec.ErrMsg = "NotValidBeautyId";
        }
        _broadcast(reqBeautyReceiveHappinessAward, rec);
    }
    /// <summary>
    /// Claims a TiLi gift by index once per day, as the claimed list is cleared in the daily beauty
    /// reset. TiLi must be positive (-108), the gold price non-negative (-201) and affordable
    /// (-200), and the index unclaimed (-1405). The added TiLi may exceed the maximum.
    /// </summary>
    void OnBeautyReceiveTiLi(ReqWebBase msg) {
        ReqBeautyReciiveTiLi reqBeautyReciiveTiLi = msg as ReqBeautyReciiveTiLi;
        RecBeautyReciiveTiLi rec = GetRecWebLocalData(reqBeautyReciiveTiLi) as RecBeautyReciiveTiLi;
        RecLogin recLogin = LoginData;
        if (reqBeautyReciiveTiLi.TiLi > 0)
        {
            if (reqBeautyReciiveTiLi.Gold >= 0)
            {
                if (recLogin.UserInfo.Gold >= reqBeautyReciiveTiLi.Gold)
                {
                    if (!recLogin.UserInfo.BeautyReceivedTiLi.Contains(reqBeautyReciiveTiLi.Index))
                    {
                        recLogin.UserInfo.Gold -= reqBeautyReciiveTiLi.Gold;
                        rec.Attach.Add(1, recLogin.UserInfo.Gold);
                        recLogin.UserInfo.TiLi += reqBeautyReciiveTiLi.TiLi;
                        rec.Attach.Add(4, recLogin.UserInfo.TiLi);
                        recLogin.UserInfo.BeautyReceivedTiLi.Add(reqBeautyReciiveTiLi.Index);
                        SaveLoginMsg();
                    }
                    else
                    {
                        rec.Result = -1405;
                        rec.ErrMsg = "AlreadyReceiveTiLi";
                    }
                }
                else
                {
                    rec.Result = -200;
                    rec.ErrMsg = "NotEnoughGold";
                }
            }
            else {
                rec.Result = -201;
                rec.ErrMsg = "CostGoldNotValid";
            }
        }
        else
        {
            rec.Result = -108;
            rec.ErrMsg = "NotValidTiLi";
        }
        _broadcast(reqBeautyReciiveTiLi, rec);
    }
    /// <summary>
    /// Adds uses without passing the daily allowance: AddNumber must be positive (-1408), the count
    /// below the allowance (-1409), and the sum within it (-1410). With an allowance of 5, 3 + 2 is
    /// accepted and 3 + 3 refused.
    /// </summary>
    void OnAddShuangXiuCnt(ReqWebBase msg) {
        ReqBeautyAddShuangXiuCnt reqBeautyAddShuangXiuCnt = msg as ReqBeautyAddShuangXiuCnt;
        RecBeautyAddShuangXiuCnt rec = GetRecWebLocalData(reqBeautyAddShuangXiuCnt) as RecBeautyAddShuangXiuCnt;
        if (reqBeautyAddShuangXiuCnt.AddNumber > 0)
        {
            RecLogin recLogin = LoginData;
            if (recLogin.UserInfo.ShuangXiuCnt < (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY)) {
                if (recLogin.UserInfo.ShuangXiuCnt + reqBeautyAddShuangXiuCnt.AddNumber <= (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY)) {
                    recLogin.UserInfo.ShuangXiuCnt += reqBeautyAddShuangXiuCnt.AddNumber;
                    SaveLoginMsg();
                }
                else {
                    rec.Result = -1410;
                    rec.ErrMsg = "AddNumberCauseOverFlow";
                }
            }
            else
            {
                rec.Result = -1409;
                rec.ErrMsg = "AlreadyMaxShuangXiuCnt";
            }
        }
        else
        {
            rec.Result = -1408;
            rec.ErrMsg = "NotValidShuangXiuCnt";
        }
        _broadcast(reqBeautyAddShuangXiuCnt, rec);
    }
    /// <summary>
    /// Pays CostGold to refill ShuangXiu uses to the daily allowance, with the same -201 and -200
    /// checks as the other gold costs.
    /// </summary>
    void OnResetShuangXiuCnt(ReqWebBase msg) {
        ReqResetShuangXiuCnt reqResetShuangXiuCnt = msg as ReqResetShuangXiuCnt;
        RecResetShuangXiuCnt rec = GetRecWebLocalData(reqResetShuangXiuCnt) as RecResetShuangXiuCnt;
        if (reqResetShuangXiuCnt.CostGold >= 0)
        {
            RecLogin recLogin = LoginData;
            if (recLogin.UserInfo.Gold >= reqResetShuangXiuCnt.CostGold)
            {
                recLogin.UserInfo.Gold -= reqResetShuangXiuCnt.CostGold;
                recLogin.UserInfo.ShuangXiuCnt = (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY);
                rec.Attach.Add(1, recLogin.UserInfo.Gold);
                SaveLoginMsg();
            }
            else
            {
                rec.Result = -200;
                rec.ErrMsg = "NotEnoughGold";
            }
        }
        else
        {
            rec.Result = -201;
            rec.ErrMsg = "CostGoldNotValid";
        }
        _broadcast(reqResetShuangXiuCnt, rec);
    }

    /// <summary>
    /// Regenerates ShuangXiu uses from the SXTime stamp, one per MAJOR_COUNT_RECOVERY_TIME seconds,
    /// capped at the daily allowance. With a 600-second period and 1500 seconds elapsed, 2 uses
    /// return and 300 seconds remain; those 300 are stored as ShuangXiuRecoveryTime and the stamp
    /// is rewritten. At the cap, ShuangXiuRecoveryTime becomes -1.
    /// </summary>
    void _refreshShuangXiuCnt() {
        if (LoginData.UserInfo.ShuangXiuCnt < (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY)) {
            DateTime now = ServerTime.Instance.GetTime();
            DateTime lastRecord;
            _getShuangXiuCntNotMaxTime(out lastRecord);
            //当前时间与记录时刻的时间差
            var span = now - lastRecord;
            //时间差的总秒数
            int seconds = (int)span.TotalSeconds;
            //计算回复的双修数
            int AddShuangXiuCnt = seconds / (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_RECOVERY_TIME);
            //计算回复后的剩余秒数
            int SurplusTimes = seconds % (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_RECOVERY_TIME);

            LoginData.UserInfo.ShuangXiuCnt += AddShuangXiuCnt;
            if (LoginData.UserInfo.ShuangXiuCnt < (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY))
            {
                _setShuangXiuCntNotMaxTime(SurplusTimes);
                LoginData.UserInfo.ShuangXiuRecoveryTime = SurplusTimes;
            }
            else {
                LoginData.UserInfo.ShuangXiuCnt = (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY);
                LoginData.UserInfo.ShuangXiuRecoveryTime = -1;
            }

        }
    }
    #region addItem
    /// <summary>
    /// 获得物品返回结果
    /// </summary>
    /// <param name="items"></param>
    /// <returns></returns>
    Dictionary<int, int> _addItem(ref Dictionary<int, int> items) {
        //服务器返回数据
        Dictionary<int, int> AttachBack = new Dictionary<int, int>() { { -1, 0 } };

        //参与操作的物品
        Dictionary<int, int> ItemToOperate = new Dictionary<int, int>();

        // Merges the input into one amount per id before touching the save. A negative key is a
        // special id that Common.RandomItem expands into concrete items, with the key's value
        // passed along; amounts for the same id from any source are summed. The merged dictionary
        // replaces the caller's through ref.
        foreach (var item in items) {
            if (item.Key < 0) {
                Dictionary<int ,int> tempdaoJu=Common.RandomItem((ItemIdSpecialType)item.Key, item.Value);
                foreach (var itemm in tempdaoJu) {
                    if (!ItemToOperate.ContainsKey(itemm.Key)) {
                        ItemToOperate.Add(itemm.Key, 0);
                    }
                    ItemToOperate[itemm.Key] += itemm.Value;
                }
                continue;
            }
            if (!ItemToOperate.ContainsKey(item.Key)) {
                ItemToOperate.Add(item.Key, 0);
            }
            ItemToOperate[item.Key] += item.Value;
        }
        items = ItemToOperate;

        // Currencies, stats and coins go into their UserInfo fields and anything else into Bag.
        // Attach starts with -1 mapped to 0, then records each new total under a fixed key: 1
        // gold, 2 silver, 4 TiLi, 5 exp, 6 ActiveValue, 14 weapon coin, 15 skin coin, or the item
        // id for bag items.
        foreach (var item in ItemToOperate)
        {
            switch ((ItemType)item.Key)
            {
                case ItemType.Gold:
                    LoginData.UserInfo.Gold += item.Value;
                    AttachBack.Add(1, LoginData.UserInfo.Gold);
                    break;
                case ItemType.Silver:
                    LoginData.UserInfo.Silver += item.Value;
                    AttachBack.Add(2, LoginData.UserInfo.Silver);
                    break;
                case ItemType.PhysicalValues:
                    LoginData.UserInfo.TiLi += item.Value;
                    AttachBack.Add(4, LoginData.UserInfo.TiLi);
                    break;
                case ItemType.Exp:
                    LoginData.UserInfo.Exp += item.Value;
                    AttachBack.Add(5, LoginData.UserInfo.Exp);
                    break;
                case ItemType.ActiveValue:
                    LoginData.UserInfo.ActiveValue += item.Value;
                    AttachBack.Add(6, LoginData.UserInfo.ActiveValue);
                    break;
                // A VIP item only upgrades: SilverVIP needs VipType below 1, GoldVIP below 2,
                // DiamondVIP below 3, so this switch never lowers a VIP. Each upgrade resets VIP
                // refresh data and reports the item amount under 7, 8 or 12.
                case ItemType.SilverVIP:
                    if ((int)LoginData.UserInfo.VipType < 1)
                    {
                        LoginData.UserInfo.VipType = VipType.SilverVip;
                        Common.ResetAllVipRefreshData(LoginData);
                        AttachBack.Add(7, item.Value);
                    }
                    break;
                case ItemType.GoldVIP:
                    if ((int)LoginData.UserInfo.VipType < 2)
                    {
                        LoginData.UserInfo.VipType = VipType.GoldVip;
                        Common.ResetAllVipRefreshData(LoginData);
                        AttachBack.Add(8, item.Value);
                    }
                    break;
                case ItemType.DiamondVIP:
                    if ((int)LoginData.UserInfo.VipType < 3)
                    {
                        LoginData.UserInfo.VipType = VipType.DiamondVip;
                        Common.ResetAllVipRefreshData(LoginData);
                        AttachBack.Add(12, item.Value);
                    }
                    break;
                // A month card adds MONTH_CARD_DAY days whatever its amount; the remaining days go
                // under key 13.
                case ItemType.MonthCard:
                    LoginData.UserInfo.MonthCardRemindTime += Common.MONTH_CARD_DAY;
                    AttachBack.Add(13, LoginData.UserInfo.MonthCardRemindTime);
                    break;
                case ItemType.WeaponCoin:
                    LoginData.UserInfo.WeaponCoin += item.Value;
                    AttachBack.Add(14, LoginData.UserInfo.WeaponCoin);
                    break;
                case ItemType.SkinCoin:
                    LoginData.UserInfo.SkinCoin += item.Value;
                    AttachBack.Add(15, LoginData.UserInfo.SkinCoin);
                    break;
                default:
                    // Id 3 is skipped: it is neither stored in Bag nor reported.
                    if (item.Key == 3)
                    {
                        break;
                    }
                    if (LoginData.UserInfo.Bag.ContainsKey(item.Key))
                    {
                        LoginData.UserInfo.Bag[item.Key] += item.Value;
                    }
                    else {
                        LoginData.UserInfo.Bag.Add(item.Key, item.Value);
                    }
                    AttachBack.Add(item.Key, LoginData.UserInfo.Bag[item.Key]);
                    break;
            }
        }
        return AttachBack;
    }

    /// <summary>
    /// Checks every entry against the save before a deduction; a null save or any shortfall returns
    /// false. PhysicalValues, VIP and month-card ids have no case here and, like negative ids, are
    /// checked against Bag.
    /// </summary>
    bool _itemsEnough(Dictionary<int, int> Items, RecLogin UserSave) {
        if (UserSave != null)
        {
            foreach (var item in Items)
            {
                switch ((ItemType)item.Key)
                {
                    case ItemType.Gold:
                        if (UserSave.UserInfo.Gold < item.Value)
                        {
                            return false;
                        }
                        break;
                    case ItemType.Silver:
                        if (UserSave.UserInfo.Silver < item.Value)
                        {
                            return false;
                        }
                        break;
                    case ItemType.Exp:
                        if (UserSave.UserInfo.Exp < item.Value)
                        {
                            return false;
                        }
                        break;
                    case ItemType.ActiveValue:
                        if (UserSave.UserInfo.ActiveValue < item.Value)
                        {
                            return false;
                        }
                        break;
                    case ItemType.WeaponCoin:
                        if (UserSave.UserInfo.WeaponCoin < item.Value)
                        {
                            return false;
                        }
                        break;
                    case ItemType.SkinCoin:
                        if (UserSave.UserInfo.SkinCoin < item.Value)
                        {
                            return false;
                        }
                        break;
                    default:
                        if (!UserSave.UserInfo.Bag.ContainsKey(item.Key) || UserSave.UserInfo.Bag[item.Key] < item.Value)
                        {
                            return false;
                        }
                        break;
                }
            }
            return true;
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// 移除物品并返回移除操作结果
    /// </summary>
    /// <param name="items"></param>
    /// <returns></returns>
    Dictionary<int, int> _minusItem(Dictionary<int, int> items) {

        //用于客户端同步
        Dictionary<int , int> AttachBack = new Dictionary<int, int>() { { -1, 0 } };
        // Subtracts each amount with no floor, so callers test _itemsEnough first. A bag id
        // missing from the save is added with a negative count, PhysicalValues lowers TiLi without
        // an Attach entry, negative ids are not expanded, and id 3 is skipped as in _addItem.
        foreach (var item in items)
        {
            switch ((ItemType)item.Key)
            {
                case ItemType.Gold:
                    LoginData.UserInfo.Gold -= item.Value;
                    AttachBack.Add(1, LoginData.UserInfo.Gold);
                    break;
                case ItemType.Silver:
                    LoginData.UserInfo.Silver -= item.Value;
                    AttachBack.Add(2, LoginData.UserInfo.Silver);
                    break;
                case ItemType.PhysicalValues:
                    LoginData.UserInfo.TiLi -= item.Value;
                    break;
                case ItemType.Exp:
                    LoginData.UserInfo.Exp -= item.Value;
                    AttachBack.Add(5, LoginData.UserInfo.Exp);
                    break;
                case ItemType.ActiveValue:
                    LoginData.UserInfo.ActiveValue -= item.Value;
                    AttachBack.Add(6, LoginData.UserInfo.ActiveValue);
                    break;
                case ItemType.WeaponCoin:
                    LoginData.UserInfo.WeaponCoin -= item.Value;
                    AttachBack.Add(14, LoginData.UserInfo.WeaponCoin);
                    break;
                case ItemType.SkinCoin:
                    LoginData.UserInfo.SkinCoin -= item.Value;
                    AttachBack.Add(15, LoginData.UserInfo.SkinCoin);
                    break;
                default:
                    if (item.Key == 3)
                    {
                        break;
                    }
                    if (LoginData.UserInfo.Bag.ContainsKey(item.Key))
                    {
                        LoginData.UserInfo.Bag[item.Key] -= item.Value;
                    }
                    else
                    {
                        LoginData.UserInfo.Bag.Add(item.Key, -item.Value);
                    }
                    AttachBack.Add(item.Key, LoginData.UserInfo.Bag[item.Key]);
                    break;
            }
        }
        return AttachBack;
    }
    #endregion

    #region Get Userdata
    /// <summary>
    /// Deserializes the save through _reqLoginmsgR's message type and makes sure Bag exists, since
    /// _addItem and the upgrade handlers index it directly.
    /// </summary>
    public RecLogin _getUserSave() {
        RecLogin recLogin = GetRecWebLocalData(_reqLoginmsgR) as RecLogin;
        if (recLogin.UserInfo.Bag == null)
        {
            recLogin.UserInfo.Bag = new Dictionary<int, int>();
        }
        return recLogin;
    }
    /// <summary>
    /// Prefers the copy kept in the save's tags by _saveResource, otherwise falls back to the
    /// stored or initial JSON for REQ_RESOURCE_LEVEL_INFO. A request object is built on demand when
    /// none has arrived yet.
    /// </summary>
    RecResourceLevelInfo _getResourceLevelInfo()
    {
        if(_reqResource == null)
        {
            _reqResource = new ReqResourceLevelInfo();
            _reqResource.WebMsgType = WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO;
        }
        if (LoginData.UserInfo.NetWorkPlayerTags!=null && LoginData.UserInfo.NetWorkPlayerTags.ContainsKey(WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO.ToString()))
        {
            return JsonConvert.DeserializeObject<RecResourceLevelInfo>(LoginData.UserInfo.NetWorkPlayerTags[WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO.ToString()]);
        }
        RecResourceLevelInfo rec  = GetRecWebLocalData(_reqResource) as RecResourceLevelInfo;
        return rec;
    }
    #endregion
    /// <summary>
    /// Serialized into the StageRefreshInfo tag; the list holds the date string of the last stage
    /// reset.
    /// </summary>
    class StageRefreshInfo {
        public List<string> StageCountResetFlag = new List<string>();
    }


    /// <summary>
    /// Trades DeductItem for GainItem when every deducted amount is held (-111 otherwise). The two
    /// Attach maps are merged with the gain entries written last, so an id in both reports the
    /// balance after both steps: paying gold and receiving gold leaves the final gold under key 1.
    /// </summary>
    private void OnExchangeItem(ReqWebBase msg) {
        ReqExchangeItem reqExchangeItem = msg as ReqExchangeItem;
        RecExchangeItem rec = GetRecWebLocalData(reqExchangeItem) as RecExchangeItem;
        RecLogin recLogin = LoginData;
        if (_itemsEnough(reqExchangeItem.DeductItem, recLogin))
        {
            Dictionary<int, int> deduct = _minusItem(reqExchangeItem.DeductItem);
            Dictionary<int, int> gain = _addItem(ref reqExchangeItem.GainItem);
            Dictionary<int, int> tempadd = new Dictionary<int, int>();
            foreach (var item in deduct)
            {
                if (!tempadd.ContainsKey(item.Key))
                {
                    tempadd.Add(item.Key, item.Value);
                }
                else
                {
                    tempadd[item.Key] = item.Value;
                }
            }
            foreach (var item in gain)
            {
                if (!tempadd.ContainsKey(item.Key))
                {
                    tempadd.Add(item.Key, item.Value);
                }
                else
                {
                    tempadd[item.Key] = item.Value;
                }
            }

            SaveLoginMsg();
            rec.Attach = tempadd;
        }
        else
        {
            rec.Result = -111;
            rec.ErrMsg = "ExchangeNotEnoughItem";
        }
        _broadcast(reqExchangeItem, rec);
    }
    /// <summary>
    /// Claims the login reward for the current reward day. It is allowed when not yet claimed since
    /// the last 05:00 key and WeekLoginRewardFlag is below WeekRewardDayth (-10001 otherwise). The
    /// flag counts claimed days and, once incremented, selects the WeekLoginAwardData row.
    /// </summary>
    void OnGetWeekDailyReward(ReqWebBase msg)
    {
        ReqGetWeekDailyReward reqGetWeekDailyReward = msg as ReqGetWeekDailyReward;
        RecGetWeekDailyReward rec = GetRecWebLocalData(reqGetWeekDailyReward) as RecGetWeekDailyReward;
        RecLogin recLogin = LoginData;
        if (!recLogin.UserInfo.WeekLoginHasReward && recLogin.UserInfo.WeekLoginRewardFlag < Common.WeekRewardDayth )
        {
            recLogin.UserInfo.WeekLoginRewardFlag++;
            recLogin.UserInfo.WeekLoginHasReward = true;
            WeekLoginAwardData weekLoginAwardData = DataManager.GetWeekLoginAwardData(recLogin.UserInfo.WeekLoginRewardFlag);
            Dictionary<int, int> tempAdd = new Dictionary<int, int>();
            int needRewardCnt1 = weekLoginAwardData.RewardNum1;
            // A matching VIP type adds a bonus, with the first VIP column checked first: AddNum
            // adds the value, AddRate adds the base times the rate truncated to int, so 100 at
            // rate 0.5 gives 150.
            if (recLogin.UserInfo.VipType == weekLoginAwardData.VIPType1)
            {
                if (weekLoginAwardData.VIPRewardAddType1 == VIPRewardAddType.AddNum)
                {
                    needRewardCnt1 += (int)weekLoginAwardData.VIPRewardAddValue1;
                }
                else if (weekLoginAwardData.VIPRewardAddType1 == VIPRewardAddType.AddRate)
                {
                    needRewardCnt1 += (int)(needRewardCnt1 * weekLoginAwardData.VIPRewardAddValue1);
                }
            }else if (recLogin.UserInfo.VipType == weekLoginAwardData.VIPType2)
            {
                if (weekLoginAwardData.VIPRewardAddType2 == VIPRewardAddType.AddNum)
                {
                    needRewardCnt1 += (int)weekLoginAwardData.VIPRewardAddValue2;
                }
                else if (weekLoginAwardData.VIPRewardAddType2 == VIPRewardAddType.AddRate)
                {
                    needRewardCnt1 += (int)(needRewardCnt1 * weekLoginAwardData.VIPRewardAddValue2);
                }
            }
            
            tempAdd.Add(weekLoginAwardData.RewardId1, needRewardCnt1);
            rec.Attach = _addItem(ref tempAdd);
            // After the last day the counter wraps to 0 so the cycle starts over.
            if (recLogin.UserInfo.WeekLoginRewardFlag == Common.WeekRewardDayth)
            {
                recLogin.UserInfo.WeekLoginRewardFlag = 0;
            }
            _setWeekLoginRewardTime();
            SaveLoginMsg();
        }
        else
        {
            rec.Result = -10001;
        }

        _broadcast(reqGetWeekDailyReward, rec);
    }

    /// <summary>
    /// Marks the daily task found by TaskId, achieve type and the two params as finished, using
    /// Common.GetDailyTaskKey as the stored key; a key already present is left alone and no error
    /// code is ever set.
    /// </summary>
    void OnFinishTaskFlag(ReqWebBase msg)
    {
        ReqFinishTaskFlag reqFinishTaskFlag = msg as ReqFinishTaskFlag;
        RecFinishTaskFlag rec = GetRecWebLocalData(reqFinishTaskFlag) as RecFinishTaskFlag;
        RecLogin recLogin = LoginData;
        DailyTaskData needDailyTask = DataManager.GetDailyTaskDataById(
            reqFinishTaskFlag.TaskId,
            (TaskAchieveType)reqFinishTaskFlag.TaskAchieveType,
            reqFinishTaskFlag.Param2,
            reqFinishTaskFlag.Param1);
        if (!recLogin.UserInfo.HasFinishDailyTasks.Contains(Common.GetDailyTaskKey(needDailyTask, true)))
        {
            recLogin.UserInfo.HasFinishDailyTasks.Add(Common.GetDailyTaskKey(needDailyTask, true));
            SaveLoginMsg();
        }
        _broadcast(reqFinishTaskFlag, rec);

    }
    /// <summary>
    /// Records a claimed daily task box id once; the daily task reset empties this list.
    /// </summary>
    void OnFinishDailyTaskBoxFlag(ReqWebBase msg)
    {
        ReqFinishDailyTaskBoxFlag reqFinishTaskFlag = msg as ReqFinishDailyTaskBoxFlag;
        RecFinishDailyTaskBoxFlag rec = GetRecWebLocalData(reqFinishTaskFlag) as RecFinishDailyTaskBoxFlag;
        RecLogin recLogin = LoginData;
        if (!recLogin.UserInfo.HasFinishBoxRewardIds.Contains(reqFinishTaskFlag.BoxId)) {
            recLogin.UserInfo.HasFinishBoxRewardIds.Add(reqFinishTaskFlag.BoxId);
            SaveLoginMsg();
        }
        _broadcast(reqFinishTaskFlag, rec);
    }
    /// <summary>
    /// Replaces the cache with a save delivered by LOAD_USER_SAVE_SUCCESS and persists it; the
    /// cache is then empty and the next read deserializes that save.
    /// </summary>
    void OnLoadUserSaveSuccess(RecLogin recLogin) {
        LoginData = recLogin;
        SaveLoginMsg();
    }
    
    /// <summary>
    /// Upserts one tag from the request into the save, as _setNetWorkPlayerTags does, then persists
    /// it before replying.
    /// </summary>
    void OnSaveUserTags(ReqWebBase msg)
    {
        ReqSaveUserTags reqSaveUserTags = msg as ReqSaveUserTags;
        RecLogin recLogin = LoginData;
        if (recLogin.UserInfo.NetWorkPlayerTags == null)
        {
            recLogin.UserInfo.NetWorkPlayerTags = new Dictionary<string, string>();
        }
        if (recLogin.UserInfo.NetWorkPlayerTags.ContainsKey(reqSaveUserTags.Key))
        {
            recLogin.UserInfo.NetWorkPlayerTags[reqSaveUserTags.Key] = reqSaveUserTags.Value;
        } else {
            recLogin.UserInfo.NetWorkPlayerTags.Add(reqSaveUserTags.Key, reqSaveUserTags.Value);
        }
        RecSaveUserTags rec = GetRecWebLocalData(reqSaveUserTags) as RecSaveUserTags;
        SaveLoginMsg();
        _broadcast(reqSaveUserTags, rec);
    }
    #region 通用
    /// <summary>
    /// Completes a request by passing the response to its OnRequestFinished; every handler ends
    /// here, including on error paths.
    /// </summary>
    protected void _broadcast(ReqWebBase msgR, RecWebBase rec) {
        msgR.OnRequestFinished(rec);
    }
    /// <summary>
    /// Server time as yyyy-MM-dd HH:mm:ss, the format the resource-level entries store and later
    /// parse back.
    /// </summary>
    public static string GetTime() {
        return ServerTime.Instance.GetTime().ToString("yyyy-MM-dd HH:mm:ss");
    }
    #endregion


    

    #region 提供接口
    /// <summary>
    /// 保存登录数据
    /// </summary>
    public void SaveLoginMsg() {
        // Writes the cached save to PlayerPrefs under the login message type, then empties the
        // cache. A RecLogin reference taken before this call is detached from later LoginData
        // reads, so edits through it afterwards are not persisted; handlers that continue after a
        // save re-read LoginData.
        _save(UserId, WEB_MSG_TYPE.REQ_LOGIN_WEB, LoginData);
        LoginData = null;
    }
    /// <summary>
    /// 修改名称和id，为了测试方便
    /// </summary>
    /// <param name="id"></param>
    /// <param name="name"></param>
    public void ModifyIdAndName(int id, string name) {
        // Changes Uid, Name and UserId and writes the save, but unlike SaveLoginMsg it keeps the
        // cached object.
        RecLogin recLogin = LoginData;
        recLogin.UserInfo.Uid = id.ToString();
        recLogin.UserInfo.Name = name;
        UserId = id;
        _save(UserId, WEB_MSG_TYPE.REQ_LOGIN_WEB, recLogin);
    }
    /// <summary>
    /// 在外部给予物品
    /// </summary>
    /// <param name="items"></param>
    public void AddItems(Dictionary<int, int> items) {
        // Grants items from outside a request and saves. The caller's dictionary is left as it
        // was, because only this method's parameter copy is passed by ref; the Attach result is
        // discarded.
        RecLogin recLogin = LoginData;
        Dictionary<int, int> temp = _addItem(ref items);
        SaveLoginMsg();
    }

    public RecResourceLevelInfo GetResourceLevelInfo()
    {
        return _getResourceLevelInfo();
    }
    #endregion


    /// <summary>
    /// Converts reward vectors into id-to-count pairs, x as the id and y as the count, both
    /// truncated to int; a repeated id throws from Dictionary.Add.
    /// </summary>
    public Dictionary<int, int> ChangeToDictionary(List<Vector2> ItemList) {
        Dictionary<int, int> Rewards = new Dictionary<int, int>();
        for (int i = 0; i < ItemList.Count; i++)
        {
            Rewards.Add((int)ItemList[i].x, (int)ItemList[i].y);
        }
        return Rewards;
    }

    /// <summary>
    /// Part of the daily task reset; a null list is left null.
    /// </summary>
    public void ClearHasFinishDailyTaskIds()
    {
        if (LoginData.UserInfo.HasFinishDailyTaskIds!=null)
        {
            LoginData.UserInfo.HasFinishDailyTaskIds.Clear();
        }
    }

    /// <summary>
    /// 清理已完成的每日任务和日常任务
    /// </summary>
    public void ClearHasFinishDailyTasks()
    {
        // Removes the finished keys of every MeiRiTask and RiChangTask row in the daily task
        // table, leaving keys of other task types in place.
        if (LoginData.UserInfo.HasFinishDailyTasks != null)
        {
            for (int i = 0; i < DataManager.DailyTaskData.Objects.Count; i++)
            {
                if (DataManager.DailyTaskData.Objects[i].DailyTaskType == DailyTaskType.MeiRiTask || DataManager.DailyTaskData.Objects[i].DailyTaskType == DailyTaskType.RiChangTask)
                {
                    _tempStr = Common.GetDailyTaskKey(DataManager.DailyTaskData.Objects[i], true);
                    if (LoginData.UserInfo.HasFinishDailyTasks.Contains(_tempStr))
                    {
                        LoginData.UserInfo.HasFinishDailyTasks.Remove(_tempStr);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Scratch key reused by ClearHasFinishDailyTasks for each table row.
    /// </summary>
    string _tempStr;
    #endregion
}
