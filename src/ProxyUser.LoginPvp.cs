/*
 * Part of the ProxyUser class that handles the player's login response and PVP data. Request
 * methods build a request object and send it with HttpRequest. The matching On... handlers are
 * registered under WEB_MSG_TYPE names, receive a RecWebBase result, store it on the proxy and
 * broadcast MSG_HUD events so views can refresh. OnLogin is the central step: it fills missing
 * collections in RecLogin.UserInfo, saves user identity to player prefs, seeds UserStatistics from
 * the loaded state and then requests attack/defence/health data. GetCardInfo, NickName and
 * OnRecPVPInfo read RecLogin without a null check, so they assume a successful login has already
 * been handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Broadcast;

public partial class ProxyUser : ProxyBase
{
    /// <summary>
    /// Detaches the handlers this proxy listens to, starting with the statistics helper. Each call
    /// must use the same message name (the enum member's ToString()) and the same payload type as
    /// the registration; otherwise the handler stays attached and keeps firing after the proxy is
    /// torn down.
    /// </summary>
    public override void ReleaseListener()
    {
        _userStatistics.ReleaseListener();

        // Test messages carry raw values (an int, a byte array, a FightTeam) rather than a
        // RecWebBase, so each one is released with its own generic type.
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_TEST.MSG_TEST_USER_ID.ToString(), OnTestUserId);
        BroadcastMsg.Instance.ReleaseListener<byte[]>(MSG_TEST.MSG_TEST_CHAR_ID.ToString(), OnTestCharId);
        BroadcastMsg.Instance.ReleaseListener<FightTeam>(MSG_TEST.MSG_TEST_FIGHT_TEAM.ToString(), OnTestFightTeam);

        // Web responses all share the RecWebBase payload type, and each handler casts it to its
        // concrete response class itself.
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOGIN_WEB.ToString(), OnLogin);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RANK.ToString(), OnRecRank);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_MRT_DATA.ToString(), OnRecMrt);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_INTEGRAL_DATA.ToString(), OnRecIntegral);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_USER_INTEGRAL_DATA.ToString(), OnRecUserIntegralData);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_INTEGRAL_SHOP.ToString(), OnRecResetIntegralShop);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_INTEGRAL_ZHANBAO.ToString(), OnRecIntegralZhanBao);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_PVP_AWARD.ToString(), OnRecPVPAward);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_PVP_INFO.ToString(), OnRecPVPInfo);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_INTEGRAL_RANK_AWARD.ToString(), OnRecIntegralRankAward);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_INTEGRAL_DUANWEI_AWARD.ToString(), OnRecIntegralDuanWeiAward);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_PVP_CHANGE_MEMBER.ToString(), OnPvpChangeMember);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_JIFENSHAI_CHANGE_MEMBER.ToString(), OnJiFenShaiChangeMember);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_BUY_INTEGRAL_ITEM.ToString(), OnBuyIntegralShopItem);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_JIFENSHAI_GET_OPPONENT.ToString(), OnJiFenShaiGetOpponent);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_JIFENSHAI_REFRESH_OPPONENT.ToString(), OnJiFenShaiRefreshOpponent);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_SINGLEGAME_CHANGEMEMBER.ToString(), OnSingleGameChangeMember);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_LEVEL.ToString(), OnEquipUpgradeLevel);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_STEP.ToString(), OnEquipStep);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_LEVEL.ToString(), OnWuGongUpgradeLevel);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_STEP.ToString(), OnWuGongStep);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_START_PVP.ToString(), OnStartPvp);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ATTACK_DEFENCE_HEALTH.ToString(), OnAttackDefenceHealth);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_PASS_LEVEL.ToString(), OnReqPassLevel);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO.ToString(), OnReqResourceLevelInfo);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_PASS_RESOURCE.ToString(), OnPassResource);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CHANGE_WUGONG.ToString(), OnWuGongChange);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CHANGE_BATTLE_CARDS.ToString(), OnChangeBattleCards);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CARD_UPGRADE_STAR.ToString(), OnCardUpgradeStar);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ADD_TILI.ToString(), OnAddTiLi);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_USE_TILI.ToString(), OnUseTiLi);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_BEAUTY_SHUANGXIU.ToString(), OnMajor);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_BEAUTY_GIVE.ToString(), OnLiking);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_TILI.ToString(), OnLoveGetTiLi);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_HAPPINESS_AWARD.ToString(), OnLoveHappinessReward);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_REG_DEVICE.ToString(), OnRegDevice);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_REG_NAME.ToString(), OnRegName);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_EXCHANGE_ITEM.ToString(), OnExchangeItem);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_COMBAT_POWER_RANK_LIST.ToString(), OnRecCombatPower);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_COMBAT_POWER_PRAISE.ToString(), OnPraise);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_SERVER_CONTROL.ToString(), OnServerControl);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RECORD_DRQWED_GIFTS.ToString(), OnRecordDrawGifts);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_DRAWED_GIFTS.ToString(), OnResetDrawedGifts);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ADD_CONSUMPTION.ToString(), OnAddConsumption);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_NUM.ToString(), OnResetNum);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_STAGE_NUM.ToString(), OnResetStageNum);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_STAGE_NUM.ToString(), OnResetShuangXiuCtn);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RECORD_SOLD_GIFTBAGS.ToString(), OnRecordSoldGiftBags);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_SOLD_GIFTBAGS.ToString(), OnResetSoldGiftBags);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_WEEK_DAILY_REWARD.ToString(), OnGetWeekDailyReward);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_BUY_CHANNENGE_NUM.ToString(), OnAddJiFenShaiChallengeCount);
        // Uses the non-generic overload because this HUD event carries no payload.
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_SERVER_TIME_SUCCESS.ToString(), OnGetServerTimeSuccess);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ADD_ITEMS.ToString(), OnAddItems);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_BECOME_VIP.ToString(), OnFinishTaskFlag);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_FINISH_DAILY_TASK_BOX_FLAG.ToString(), OnFinishDailyTaskBoxFlag);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_RAND_NAME.ToString(), OnRandomName);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOAD_USERSAVE.ToString(), OnLoadUserSave);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_SAVE_LIST.ToString(), OnGetSaveList);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_UPLAOD_USERSAVE.ToString(), OnUploadUserSave);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_PICK_CDKEY.ToString(), OnPickCDKey);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_SAVE_USER_TAGS.ToString(), OnSaveUserTags);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_USER_LOGIN.ToString(), OnUserLogin);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_INVITE_AWARD.ToString(), OnGetInviteAward);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_MARK_AS_SKILLED_PLAYER.ToString(), OnMarkAsSkilledPlayer);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_CHANGE_FASHION.ToString(), OnEquipChangeWeapon);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_FASHION.ToString(), OnEquipFashion);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_GAIN_FASHION.ToString(), OnGainFashion);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_REG_SERVER.ToString(), OnGetRegServer);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_MAX_PAY_USER.ToString(), OnMaxPayUser);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_DEFAULT_MAIL.ToString(), OnReqDefaultMail);
    }

    /// <summary>
    /// Clears the equip request-in-progress flags so a new session does not begin with a request
    /// that looks pending, and drops the character id.
    /// </summary>
    public override void End()
    {
        base.End();

        _reqingEquipStep = false;
        _reqingEquipUpgradeLevel = false;
        CharId = null;
    }

    public override void Update()
    {
        base.Update();

        // Adds the seconds elapsed since the last frame. Nothing in this method resets the value.
        UploadUserSaveTiming += UnityEngine.Time.deltaTime;
    }

    /// <summary>
    /// The MSG_TEST handlers overwrite identity and team state directly, without going through the
    /// login response.
    /// </summary>
    private void OnTestUserId(int userId)
    {
        UserId = userId;
    }

    private void OnTestCharId(byte[] charId)
    {
        CharId = charId;
    }

    private void OnTestFightTeam(FightTeam fightTeam)
    {
        FightTeam = fightTeam;
    }

    /// <summary>
    /// Builds a CardInfo for one card from the logged-in user's data. Id 0 means an empty slot and
    /// returns null. A card the user does not own gets star 0 instead of throwing. Weapon and skin
    /// come from the fashion currently chosen for that card. Requires RecLogin to be set.
    /// </summary>
    public CardInfo GetCardInfo(byte cardId)
    {
        if (cardId == 0) { return null; }

        CardInfo info = new CardInfo();
        info.CardId = cardId;
        
        if (RecLogin.UserInfo.Cards.ContainsKey(cardId))
        {
            info.CardStar = RecLogin.UserInfo.Cards[cardId];
        }
        else
        {
            info.CardStar = 0;
        }

        info.WeaponId = GetCurrectFashionId(cardId, ItemType.Weapon);
        info.SkinId = GetCurrectFashionId(cardId, ItemType.Skin);

        return info;
    }

    /// <summary>
    /// Caches the MemoryTools.jiema result for the stored name. It is recomputed only when
    /// RecLogin.UserInfo.Name differs from the raw name seen last time, so repeated reads skip the
    /// conversion.
    /// </summary>
    public string NickName
    {
        get
        {
            if(!_name.Equals(RecLogin.UserInfo.Name))
            {
                _nickName = MemoryTools.jiema(RecLogin.UserInfo.Name);
                _name = RecLogin.UserInfo.Name;
            }
            return _nickName;
        }
    }

    /// <summary>
    /// The response does not come back as a return value; it arrives later through OnLogin.
    /// </summary>
    public void ReqLogin(int userId)
    {
        ReqLogin req = new ReqLogin();
        req.UserId = userId;
        req.HttpRequest();
    }
    private void OnLogin(RecWebBase msg)
    {
        // Any non-zero Result returns before RecLogin is assigned, so a failed login leaves the
        // previous login data in place.
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        RecLogin = msg as RecLogin;
        //init player tags
        if (RecLogin.UserInfo.NetWorkPlayerTags == null)
        {
            // Missing collections are replaced with empty ones here so that later readers can use
            // them without null checks.
            RecLogin.UserInfo.NetWorkPlayerTags = new Dictionary<string, string>();
        }

        // Ensures BeautyInfo has an entry for every configured LoveData id. The liking loop
        // further down indexes BeautyInfo by those ids and would throw KeyNotFoundException
        // without this step.
        foreach (LoveData loveData in DataManager.LoveData.Objects)
        {
            if (!RecLogin.UserInfo.BeautyInfo.ContainsKey(loveData.Id))
            {
                BeautyInfo info = new BeautyInfo();
                info.ReceivedRewards = new List<int>();

                RecLogin.UserInfo.BeautyInfo.Add(loveData.Id, info);
            }
        }
        if (RecLogin.UserInfo.DrawedGifts == null)
        {
            RecLogin.UserInfo.DrawedGifts = new Dictionary<int, List<int>>();
        }
        if (RecLogin.UserInfo.ResetCount == null)
        {
            RecLogin.UserInfo.ResetCount = new Dictionary<int, int>();
        }
        if (RecLogin.UserInfo.SoldGiftBags == null)
        {
            RecLogin.UserInfo.SoldGiftBags = new List<int>();
        }
        // int.Parse throws FormatException if Uid is not a plain integer, and that would abort the
        // rest of the login handling.
        Instance.UserId = int.Parse(RecLogin.UserInfo.Uid);
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.UserId.ToString(), Instance.UserId, true);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.UserName.ToString(), RecLogin.UserInfo.Name, true);
        // Server id and name default to 0 and empty when nothing was saved. Together they decide
        // below whether the registration server list is requested.
        Instance.ServerId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ServerId.ToString(), 0, false, RecLogin);
        Instance.ServerName = PlayerPrefsUtil.GetString(PlayerPrefsEnum.SName.ToString(), string.Empty, false, RecLogin);

        //解锁可探索的妃子
        foreach (KeyValuePair<int, BeautyInfo> keyValuePair in RecLogin.UserInfo.BeautyInfo)
        {
            // A lover becomes active only if it is still inactive, its own unlock condition holds
            // and the love system as a whole is unlocked. Nothing here ever sets a lover back to
            // inactive.
            if (!keyValuePair.Value.IsActive && Common.UnlockLover(keyValuePair.Key))
            {
                if (SystemUtil.IsUnlockSystem(SystemType.LoveSystem))
                {
                    keyValuePair.Value.IsActive = true;
                }
            }
        }
        //监测玩家武功是否有拥有的
        if (RecLogin.UserInfo.WuGongOneKeyMax == null)
        {
            RecLogin.UserInfo.WuGongOneKeyMax = new List<int>();
        }
        if (RecLogin.UserInfo.WuGong == null)
        {
            RecLogin.UserInfo.WuGong = new Dictionary<int, int>();
        }
        if (RecLogin.UserInfo.EquipedWuGong == null)
        {
            RecLogin.UserInfo.EquipedWuGong = new List<int>();
        }
        
        // Each AddStatistics call below passes true as its last argument. They seed task and
        // achievement counters from the state just loaded.
        if (RecLogin.UserInfo.MonthCardRemindTime > 0)
        {
            UserStatistics.AddStatistics(UserStatisticsType.MonthCard, Instance.RecLogin.UserInfo.MonthCardRemindTime,0, TaskAchieveType.Normal, true);
        }
        if (RecLogin.UserInfo.Cards != null && RecLogin.UserInfo.Cards.Count > 0)
        {
            UserStatistics.AddStatistics(UserStatisticsType.GetXiaKe, RecLogin.UserInfo.Cards.Count, 0, TaskAchieveType.Normal, true);
        }

        if (RecLogin.UserInfo.WuGong != null && RecLogin.UserInfo.WuGong.Count > 0)
        {
            UserStatistics.AddStatistics(UserStatisticsType.GetWuGong, RecLogin.UserInfo.WuGong.Count, 0, TaskAchieveType.Normal, true);
        }
        if (NeedClearHuoDongChongZhiMoney)
        {
            // When this flag is set, the ChongZhi statistic is fed a value of 0.
            UserStatistics.AddStatistics(UserStatisticsType.ChongZhi, 0, 0, TaskAchieveType.Normal, true);
        }

        // Integer division sets the chapter range. A max level id of 35 gives 35 / 10 + 1 = 4, so
        // the loop scans chapters 1 to 4 and skips chapters where the count of passed levels is 0.
        int maxChapter = DataManager.GetMaxLevelId(LevelSystemType.AdventureLevel) / 10 + 1;
        for (int i = 1; i < maxChapter + 1; i++ )
        {
            int n = PassLevelCountByChapter(i, true);
            if (n != 0)
            {
                UserStatistics.AddStatistics(UserStatisticsType.PassChapter, n, i,TaskAchieveType.PassChapter, true);
            }
        }
        UserStatistics.AddStatistics(UserStatisticsType.UserLevel, RecLogin.UserInfo.Lv, 0, TaskAchieveType.Normal, true);
        // Counts lovers that are active after the unlock pass above, including those just
        // activated.
        int loverCount = 0;
        foreach (KeyValuePair<int, BeautyInfo> keyValuePair in Instance.RecLogin.UserInfo.BeautyInfo)
        {
            if (keyValuePair.Value.IsActive)
            {
                loverCount++;
            }
        }
        UserStatistics.AddStatistics(UserStatisticsType.UnlockLover, loverCount, 0, TaskAchieveType.Normal, true);

        // For each lover, walks LikingLvData in table order and keeps the id of the last entry
        // whose MinLikingValue is strictly below the lover's liking. With minimums 0, 100 and 300
        // on ids 1, 2 and 3, a liking of 150 gives 2, while a liking of 0 matches nothing and
        // reports 0. This equals the highest level reached only if the table is sorted by rising
        // minimum.
        for (int i = 0; i < DataManager.LoveData.Objects.Count; i++)
        {
            int maxHaoGanLv = 0;
            for (int j = 0; j < DataManager.LikingLvData.Objects.Count; j++)
            {
                if (Instance.RecLogin.UserInfo.BeautyInfo[DataManager.LoveData.Objects[i].Id].Liking > DataManager.LikingLvData.Objects[j].MinLikingValue)
                {
                    maxHaoGanLv = DataManager.LikingLvData.Objects[j].Id;
                }
            }
            UserStatistics.AddStatistics(UserStatisticsType.HaoGanDu, maxHaoGanLv, DataManager.LoveData.Objects[i].Id,TaskAchieveType.LoveId, true);
        }

        // The registration server list is requested only for a known user who has neither a saved
        // server id nor a saved server name.
        if (Instance.UserId > 0 && Instance.ServerId <= 0 && string.IsNullOrEmpty(ServerName))
        {
            ReqGetRegServerList(true);
        }
        // hasLogin is set only after all the state above is prepared. Static data and version
        // correction run next, before LOGIN_SUCCESS and the refresh events go out, so listeners
        // see complete user data.
        hasLogin = true;
        GameStaticData.Load();
        VersionCorrectScript.Instance.VersionCorrect();
        BroadcastMsg.Instance.Broadcast(MSG_HUD.LOGIN_SUCCESS.ToString());
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_EXP.ToString());
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MATERIALS.ToString());
        // Login handling ends by requesting attack/defence/health data.
        ReqAttackDefenceHealth(false, true);
    }

    /// <summary>
    /// Stores the rank response and notifies the PVP rank view. A non-zero Result is dropped
    /// without any tip.
    /// </summary>
    private void OnRecRank(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        this.RecRank = msg as RecRank;
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.BATTLE_PVP_RANK.ToString());
    }

    /// <summary>
    /// Returns how many of an item the user holds, or 0 when not logged in or when the id is
    /// absent. A null Bag is replaced with an empty dictionary as a side effect, so this getter can
    /// change UserInfo.
    /// </summary>
    public int GetPackageItemNumber(int id)
    {
        if (RecLogin == null)
        {
            return 0;
        }
        if (RecLogin.UserInfo.Bag == null)
        {
            RecLogin.UserInfo.Bag = new Dictionary<int, int>();
        }
        if (RecLogin.UserInfo.Bag.ContainsKey(id))
        {
            return RecLogin.UserInfo.Bag[id];
        }
        return 0;
    }

    /// <summary>
    /// Controls whether the next PVP info failure shows a tip. OnRecPVPInfo sets it back to true
    /// after every response it handles.
    /// </summary>
    public bool ReqingPVPInfoErrorTip
    {
        get { return _reqingPVPInfoErrorTip; }
        set { _reqingPVPInfoErrorTip = value; }
    }

    /// <summary>
    /// Pass false to suppress error tips for this one request. The real device id is sent with the
    /// request.
    /// </summary>
    public void ReqPVPInfo(bool errorTip)
    {
        _reqingPVPInfoErrorTip = errorTip;
        ReqPVPInfo req = new ReqPVPInfo();
        req.DeviceId = Common.GetReallyDeviceId();
        req.HttpRequest();
    }

    private void OnRecPVPInfo(RecWebBase msg)
    {
        // On failure, shows a tip chosen by the result code when tips are enabled. -500002 and
        // -500001 each have their own fixed message, and any other code is shown with the raw
        // number appended.
        if (msg != null && msg.Result != 0)
        {
            if (msg.Result == -500002)
            {
                if (_reqingPVPInfoErrorTip)
                {
                    HudTips.Instance.PlayTip("游戏已在另一设备登录", 1, 0, false);
                }
            }
            else if(msg.Result == -500001)
            {
                if (_reqingPVPInfoErrorTip)
                {
                    HudTips.Instance.PlayTip("未找到该用户", 1, 0, false);
                }
            }
            else
            {
                if (_reqingPVPInfoErrorTip)
                {
                    HudTips.Instance.PlayTip("未知错误:" + msg.Result, 1, 0, false);
                }
            }
            // Tips are re-enabled on the failure path and again at the end of the success path, so
            // suppression covers a single response only.
            _reqingPVPInfoErrorTip = true;
            return;
        }
        this.RecPVPInfo = msg as RecPVPInfo;
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.BATTLE_READY_PLAYERDATA.ToString());

        // For each non-empty slot of the server's PVP team, a card the local user lacks (missing,
        // or star 0 or below) is requested with the server's star.
        if (RecPVPInfo.pvpinfo.card1.CardId != 0)
        {
            if (!RecLogin.UserInfo.Cards.ContainsKey(RecPVPInfo.pvpinfo.card1.CardId) 
                || RecLogin.UserInfo.Cards[RecPVPInfo.pvpinfo.card1.CardId]<=0)
            {
                this.ReqGetCard(RecPVPInfo.pvpinfo.card1.CardId, RecPVPInfo.pvpinfo.card1.CardStar, true);
            }
        }
        if (RecPVPInfo.pvpinfo.card2.CardId != 0)
        {
            if (!RecLogin.UserInfo.Cards.ContainsKey(RecPVPInfo.pvpinfo.card2.CardId) || RecLogin.UserInfo.Cards[RecPVPInfo.pvpinfo.card2.CardId] <= 0)
            {
                this.ReqGetCard(RecPVPInfo.pvpinfo.card2.CardId, RecPVPInfo.pvpinfo.card2.CardStar, true);
            }
        }
        if (RecPVPInfo.pvpinfo.card3.CardId != 0)
        {
            if (!RecLogin.UserInfo.Cards.ContainsKey(RecPVPInfo.pvpinfo.card3.CardId) || RecLogin.UserInfo.Cards[RecPVPInfo.pvpinfo.card3.CardId] <= 0)
            {
                this.ReqGetCard(RecPVPInfo.pvpinfo.card3.CardId, RecPVPInfo.pvpinfo.card3.CardStar, true);
            }
        }

        // Each non-empty slot is then compared with the local star, and any mismatch triggers
        // ReqPvpChangeMember with the local stars. For example, if the server has star 3 and the
        // local data has star 4 for slot 1, save becomes true and cardInfo1 carries star 4. Empty
        // slots are sent as a default CardInfo.
        bool save = false;
        CardInfo cardInfo1 = new CardInfo();
        CardInfo cardInfo2 = new CardInfo();
        CardInfo cardInfo3 = new CardInfo();
        if (RecPVPInfo.pvpinfo.card1.CardId != 0)
        {
            if (RecLogin.UserInfo.Cards[RecPVPInfo.pvpinfo.card1.CardId] != RecPVPInfo.pvpinfo.card1.CardStar)
            {
                save = true;
            }
            cardInfo1.CardId = RecPVPInfo.pvpinfo.card1.CardId;
            cardInfo1.CardStar = RecLogin.UserInfo.Cards[RecPVPInfo.pvpinfo.card1.CardId];
        }
        if (RecPVPInfo.pvpinfo.card2.CardId != 0)
        {
            if (RecLogin.UserInfo.Cards[RecPVPInfo.pvpinfo.card2.CardId] != RecPVPInfo.pvpinfo.card2.CardStar)
            {
                save = true;
            }
            cardInfo2.CardId = RecPVPInfo.pvpinfo.card2.CardId;
            cardInfo2.CardStar = RecLogin.UserInfo.Cards[RecPVPInfo.pvpinfo.card2.CardId];
        }
        if (RecPVPInfo.pvpinfo.card3.CardId != 0)
        {
            if (RecLogin.UserInfo.Cards[RecPVPInfo.pvpinfo.card3.CardId] != RecPVPInfo.pvpinfo.card3.CardStar)
            {
                save = true;
            }
            cardInfo3.CardId = RecPVPInfo.pvpinfo.card3.CardId;
            cardInfo3.CardStar = RecLogin.UserInfo.Cards[RecPVPInfo.pvpinfo.card3.CardId];
        }
        if (save)
        {
            this.ReqPvpChangeMember(cardInfo1, cardInfo2, cardInfo3);
        }
        _reqingPVPInfoErrorTip = true;
    }

    /// <summary>
    /// Stores the MRT data and broadcasts PVPMRT_UPDATA. A non-zero Result is ignored.
    /// </summary>
    private void OnRecMrt(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        this.RecGetMrtData = msg as RecGetMrtData;
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.PVPMRT_UPDATA.ToString());
    }

    public void ReqPvpAward(int pvpAwardId)
    {
        // The previous award result is dropped before the new request goes out. The field stays
        // null until something assigns the new result, rather than holding the old award.
        this.RecPVPAward = null;

        ReqPVPAward req = new ReqPVPAward();
        req.PvpAwardId = pvpAwardId;
        req.HttpRequest();
    }
}
