/*
 * Holds the request senders and reply handlers of ProxyUser for server control, lottery draws,
 * spending, reset counters, gift bags, praise, login and save upload and download. Most Req
 * methods build a request object, store in private fields whatever the reply will need, and call
 * HttpRequest. Each handler that takes a RecWebBase returns on a nonzero Result; otherwise it
 * updates Instance.RecLogin.UserInfo or cached replies and broadcasts an MSG_HUD message. Request
 * context lives in single fields, so a second request of the same kind sent before the reply
 * overwrites it. Some client-only lists are kept in PlayerPrefs as delimited strings. A successful
 * OnUserLogin ends by calling ReqServerControl, whose handler then sets NetworkKey again from
 * UserTag.Pwd.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Newtonsoft.Json;
using UnityEngine;
using Broadcast;

public partial class ProxyUser : ProxyBase
{
    #region ServerControl

    /// <summary>
    /// Applies the server-control reply. It may record a charge statistic and create charge tasks,
    /// announces the reply, sorts HuoDong by PopIndex, and can show a blocking dialog when login is
    /// switched off or the user is blacklisted.
    /// </summary>
    public void OnServerControl(RecWebBase msg)
    {
        // A nonzero Result leaves the previous server-control data and the _hasReqServerControl
        // flag unchanged.
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        _recServerControl = msg as RecServerControl;
        _hasReqServerControl = true;

        //如果充值活动有做更改统计充值次数
        if (RecLogin != null && RecServerControl.AccumulateCharge.ActivityInfo.ID != 0 &&
            PlayerPrefsUtil.GetInt(PlayerPrefsEnum.HDMoneyId.ToString()) != RecServerControl.AccumulateCharge.ActivityInfo.ID)
        {
            // The stored HDMoneyId is written only after the statistic is added. The statistic
            // therefore runs once per new activity ID, not on every server-control reply.
            UserStatistics.AddStatistics(UserStatisticsType.ChongZhi, 0, 0);
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.HDMoneyId.ToString(), Instance.RecServerControl.AccumulateCharge.ActivityInfo.ID);
        }

        //拉到活动创建充值任务
        if (RecServerControl.AccumulateCharge.ActivityInfo.ID != 0)
        {
            TaskManager.Instance.CreateChongZhiTaskDatas();
        }

        // SUCCESS is broadcast only while the Level scene is loaded. SUCCESS2 is broadcast in
        // every scene.
        if (GameRunningData.Instance.GetLoadedLevelName() == SceneName.Level.ToString())
        {
            BroadcastMsg.Instance.Broadcast(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString());
        }
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REC_SERVER_CONTROL_SUCCESS2.ToString());
        // Replaces the key that OnUserLogin set from the login password. This handler runs after
        // login because OnUserLogin ends with ReqServerControl.
        NetworkKey = _recServerControl.UserTag.Pwd;
        HuoDong tmphuodong = null;
        // Swap sort into descending PopIndex order. Any later entry with a higher PopIndex swaps
        // into slot i. Example: PopIndex 1,3,2 becomes 3,1,2 when i is 0, then 3,2,1 when i is 1.
        for (int i = 0; i < RecServerControl.HuoDong.Count; i++)
        {
            for (int j = i; j < RecServerControl.HuoDong.Count; j++)
            {
                if (RecServerControl.HuoDong[i].PopIndex < RecServerControl.HuoDong[j].PopIndex)
                {
                    tmphuodong = RecServerControl.HuoDong[i];

                    RecServerControl.HuoDong[i] = RecServerControl.HuoDong[j];
                    RecServerControl.HuoDong[j] = tmphuodong;
                }
            }
        }
        GameRunningData.Instance.JustGetServerControl = true;

        // These are exclusive branches, so a user is checked against the CouldLogin blacklist only
        // when login is switched on globally. Both branches use the same version-error dialog.
        if (RecServerControl.SwitchControl.CouldLogin == 0)
        {
            GameRunningData.Instance.ShowDialogVersionError(HudDialog.VersionError);
        }
        else if (Instance.IsBlackUser(BlackListType.CouldLogin))
        {
            GameRunningData.Instance.ShowDialogVersionError(TextCommon.BlackListTips[BlackListType.CouldLogin]);
        }

        // With no user id yet, any device-changed flag from the server is cleared.
        if (Instance.UserId <= 0)
        {
            RecServerControl.UserTag.DeviceChanged = 0;
        }

        FashionUtil.SetXianShiHuoDongOpen();
    }

    #endregion

    #region LotteryGift

    /// <summary>
    /// Lottery id, gift id and the weapon flag go into fields because OnRecordDrawGifts reads them
    /// and the request object does not carry them back.
    /// </summary>
    public void ReqRecordDrawGifts(int lotteryId, int giftId, bool isWeapon)
    {
        _reqingLotteryWeapon = isWeapon;
        ReqRecordDrawGifts reqRecordLottoryGift = new ReqRecordDrawGifts();
        _reqingLotteryId = lotteryId;
        _reqingLotteryGiftId = giftId;
        reqRecordLottoryGift.DrawID = lotteryId;
        reqRecordLottoryGift.GiftId = giftId;
        reqRecordLottoryGift.HttpRequest();
    }

    /// <summary>
    /// Records the drawn gift in DrawedGifts[lotteryId] without duplicates and sets CJFlag. When
    /// that lottery's list reaches exactly five gifts, it asks for a reset and, for weapon
    /// lotteries, refreshes and reopens the lottery. It always ends by uploading the save.
    /// </summary>
    public void OnRecordDrawGifts(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        RecRecordDrawGifts recRecordDrawGifts = msg as RecRecordDrawGifts;
        if (!Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(_reqingLotteryId))
        {
            Instance.RecLogin.UserInfo.DrawedGifts[_reqingLotteryId] = new List<int>();
        }

        if (!Instance.RecLogin.UserInfo.DrawedGifts[_reqingLotteryId].Contains(_reqingLotteryGiftId))
        {
            Instance.RecLogin.UserInfo.DrawedGifts[_reqingLotteryId].Add(_reqingLotteryGiftId);
        }
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.CJFlag.ToString(), 1, false);

        BroadcastMsg.Instance.Broadcast(MSG_HUD.RECORD_DRAWGIFT_SUCCESS.ToString(), _reqingLotteryGiftId);

        // Example: four gifts already drawn plus this one gives Count 5. A reset request is sent,
        // and OnResetDrawedGifts later drops the whole entry.
        if (Instance.RecLogin.UserInfo.DrawedGifts != null && Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(_reqingLotteryId) && Instance.RecLogin.UserInfo.DrawedGifts[_reqingLotteryId].Count == 5)
        {
            ReqResetDrawedGifts(_reqingLotteryId);

            if (_reqingLotteryWeapon)
            {
                List<GiftBagData> refreshGiftList = Instance.TriggerRefreshWeaponLottery();
                Instance.OpenHudLotteryByWeaponAndRefresh(refreshGiftList);
            }
        }

        // The upload sends WebServerMonitor.Instance.LoginData and is skipped while UserId is not
        // positive.
        ReqUploadUserSave(null, null);
    }

    public void ReqResetDrawedGifts(int lotteryId)
    {
        // The reply handler uses this field to know which lottery entry to delete.
        _resetDGLotteryId = lotteryId;
        ReqResetDrawedGifts reqResetDrawedGifts = new ReqResetDrawedGifts { lotteryId = lotteryId };
        reqResetDrawedGifts.HttpRequest();
    }

    public void OnResetDrawedGifts(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // Keys to delete are gathered first because removing from a Dictionary while enumerating
        // it with foreach throws InvalidOperationException.
        List<int> listRemove = new List<int>();
        foreach (KeyValuePair<int, List<int>> kvp in RecLogin.UserInfo.DrawedGifts)
        {
            if (_resetDGLotteryId == kvp.Key)
            {
                listRemove.Add(kvp.Key);
            }
        }

        for (int i = 0; i < listRemove.Count; i++)
        {
            RecLogin.UserInfo.DrawedGifts.Remove(listRemove[i]);
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.CLEAR_RECORD_DRAWGIFT_SUCCESS.ToString());
    }
    #endregion

    #region AddConsumption
    public void ReqAddConsumption(int costMoney)
    {
        ReqAddConsumption reqAddConsumption = new ReqAddConsumption();
        reqAddConsumption.Consumption = costMoney;
        // Kept for OnAddConsumption, which adds this amount locally instead of reading a total
        // from the reply.
        _reqingCostMoney = costMoney;
        reqAddConsumption.HttpRequest();
    }

    public void OnAddConsumption(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // The new total is computed from the cached value, not from the server reply.
        int consumption = Instance.RecLogin.UserInfo.Consumption + _reqingCostMoney;

        RecAddConsumption recAddConsumption = msg as RecAddConsumption;
        Instance.RecLogin.UserInfo.Consumption = consumption;

        // Integer division by 100 truncates, so 250 adds 2 to the ChongZhi statistic and 99 adds
        // 0.
        Instance.UserStatistics.AddStatistics(UserStatisticsType.ChongZhi, _reqingCostMoney / 100, 0, TaskAchieveType.Normal, false);
    }
    #endregion

    #region ResetNum
    public void ReqResetNum(VipRefreshType vipRefreshType)
    {
        ReqResetNum reqResetNum = new ReqResetNum();
        reqResetNum.ResetType = (int)vipRefreshType;
        // Stored so OnResetNum knows which ResetCount slot to decrement.
        _reduceRefreshType = vipRefreshType;
        reqResetNum.HttpRequest();
    }

    public void OnResetNum(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // A missing slot is created at 0, so the next check finds nothing to decrement and no
        // broadcast is sent.
        if (!Instance.RecLogin.UserInfo.ResetCount.ContainsKey((int)_reduceRefreshType))
        {
            Instance.RecLogin.UserInfo.ResetCount.Add((int)_reduceRefreshType, 0);
        }

        // The count is decremented only when positive, so this handler never takes it below zero.
        if (Instance.RecLogin.UserInfo.ResetCount[(int)_reduceRefreshType] > 0)
        {
            Instance.RecLogin.UserInfo.ResetCount[(int)_reduceRefreshType] -= 1;

            BroadcastMsg.Instance.Broadcast(MSG_HUD.VIP_REFRESH_REDUCE_COUNT.ToString(), _reduceRefreshType);
        }
    }
    #endregion

    #region ResetStageNum

    public void ReqResetStageNum(int levelId, int costGold, Callback successCallback, Action<int> failedCallback)
    {
        _reqResetStageCostGold = costGold;
        ReqResetStageNum reqResetStageNum = new ReqResetStageNum();
        reqResetStageNum.StageId = levelId;
        reqResetStageNum.CostGold = costGold;
        _reqingResetStageLimitLevelId = levelId;

        // failedCallback is attached only together with a non-null successCallback.
        if (successCallback != null)
        {
            reqResetStageNum.ReqSuccessCallback = successCallback;
            reqResetStageNum.ReqFailedCallback = failedCallback;
        }
        reqResetStageNum.HttpRequest();
    }

    public void OnResetStageNum(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // Stage is indexed by the level id saved in ReqResetStageNum. Zeroing PassCount clears
        // that level's limit.
        Instance.RecLogin.UserInfo.Stage[_reqingResetStageLimitLevelId].PassCount = 0;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.RESET_ELITE_LEVEL_LIMIT.ToString(), _reqingResetStageLimitLevelId);

        // The gold-use analytics event is sent only when the reset actually cost gold.
        if (_reqResetStageCostGold > 0)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Gold_Use, GoldUseChineseType.精英副本重置.ToString(), string.Empty, string.Empty);
        }
    }
    #endregion

    #region ResetShuangXiuCount

    public void ReqResetShuangXiuCnt(int costGold, Callback successCallback, Action<int> failedCallback)
    {
        ReqResetShuangXiuCnt resetShuangXiuCount = new ReqResetShuangXiuCnt();
        resetShuangXiuCount.CostGold = costGold;

        // As with the stage reset, the failure callback is attached only when a success callback
        // is given.
        if (successCallback != null)
        {
            resetShuangXiuCount.ReqSuccessCallback = successCallback;
            resetShuangXiuCount.ReqFailedCallback = failedCallback;
        }
        resetShuangXiuCount.HttpRequest();
    }

    public void OnResetShuangXiuCtn(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // The count is restored to the full MAJOR_COUNT_EVERY_DAY value from static data, not
        // incremented.
        Instance.RecLogin.UserInfo.ShuangXiuCnt = (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.RESET_SHUANGXIU_COUNT_SUCCESS.ToString());
    }
    #endregion

    #region JiFenShaiChallengeCount

    /// <summary>
    /// Changes the JiFenShai challenge count by buyCountValue. With a gold cost, it first calls
    /// ReqExchangeItem with a cost entry of goldCount under key 1 and passes
    /// ReqChangeJiFenShaiChallengeCount as the continuation. Otherwise it sends the change
    /// directly. The amount and callbacks are kept in fields because the continuation takes no
    /// arguments.
    /// </summary>
    public void BuyJiFenShaiChallengeCount(int goldCount = 0, int buyCountValue = 1, Callback successCallback = null, Action<int> failedCallback = null)
    {
        _reqingJiFenShaiChallengeCountValue = buyCountValue;
        _reqingJFSChallSuccessCb = successCallback;
        _reqingJFSChallFailedCb = failedCallback;

        if (goldCount > 0)
        {
            Dictionary<int,int> costDict = new Dictionary<int, int> { { 1, goldCount } };
            ReqExchangeItem(costDict, new Dictionary<int, int>(), 1.0f, false, ReqChangeJiFenShaiChallengeCount, null, true);
        }
        else
        {
            ReqChangeJiFenShaiChallengeCount();
        }
    }

    /// <summary>
    /// Sends the pending amount as BuyNum. It is positive when buying and -1 when
    /// ReqReduceJiFenShaiChallengeCount consumes one. Callbacks are attached only when set.
    /// </summary>
    public void ReqChangeJiFenShaiChallengeCount()
    {
        ReqBuyChallengeNum reqReduceJiFenShaiChallengeCount = new ReqBuyChallengeNum
        {
            BuyNum = _reqingJiFenShaiChallengeCountValue
        };

        if (_reqingJFSChallSuccessCb != null)
        {
            reqReduceJiFenShaiChallengeCount.ReqSuccessCallback = _reqingJFSChallSuccessCb;
        }

        if (_reqingJFSChallFailedCb != null)
        {
            reqReduceJiFenShaiChallengeCount.ReqFailedCallback = _reqingJFSChallFailedCb;
        }

        reqReduceJiFenShaiChallengeCount.HttpRequest();
    }

    public void ReqReduceJiFenShaiChallengeCount(Callback successCallback = null)
    {
        // Reuses the buy path with a negative amount. The reply handler adds this value, so the
        // local count drops by one.
        _reqingJiFenShaiChallengeCountValue = -1;
        _reqingJFSChallSuccessCb = successCallback;

        ReqChangeJiFenShaiChallengeCount();
    }

    public void OnAddJiFenShaiChallengeCount(RecWebBase msg)
    {
        // The success callback field is cleared before the result check, so it is dropped even on
        // failure.
        _reqingJFSChallSuccessCb = null;
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // Example: buying 3 adds 3 to dc, and a reduce adds -1. The pending value is then zeroed.
        RecGetUserIntegralData.info.dc += _reqingJiFenShaiChallengeCountValue;
        _reqingJiFenShaiChallengeCountValue = 0;

        BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_JIFENSHAI_CHALLENGE_COUNT_SUCCESS.ToString());
    }

    #endregion

    #region SoldGiftBags

    public void ReqRecordSoldGiftBags(int giftBagId)
    {
        ReqRecordSoldGiftBags reqRecordSoldGiftBags = new ReqRecordSoldGiftBags();
        reqRecordSoldGiftBags.GiftBagId = giftBagId;
        _reqingGiftBagId = giftBagId;
        reqRecordSoldGiftBags.HttpRequest();
    }

    public void OnRecordSoldGiftBags(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // Sold ids are kept unique, so recording the same bag twice does not grow the list.
        if (!Instance.RecLogin.UserInfo.SoldGiftBags.Contains(_reqingGiftBagId))
        {
            Instance.RecLogin.UserInfo.SoldGiftBags.Add(_reqingGiftBagId);
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.RECORD_SOLD_GIFT_BAGS_SUCCESS.ToString(), _reqingGiftBagId);
    }
    #endregion

    #region ResetSoldGiftBags

    /// <summary>
    /// Asks the server to clear sold-out marks for the given gift-bag types. The request is sent
    /// only if at least one bag of those types is sold and the user has enough gold. Otherwise it
    /// shows a tip or opens the buy-gold panel and returns.
    /// </summary>
    public void ReqResetSoldGiftBags(int costGold, List<GiftBagType> giftBagTypes, Callback successCallback, Action<int> failedCallback)
    {
        // Created before any early return, so the sold-out checks below and OnResetSoldGiftBags
        // can rely on a non-null list.
        if (Instance.RecLogin.UserInfo.SoldGiftBags == null)
        {
            Instance.RecLogin.UserInfo.SoldGiftBags = new List<int>();
        }

        if (giftBagTypes == null || giftBagTypes.Count == 0)
        {
            return;
        }

        bool existSold = false;
        // ShopItem is treated as always having something sold, so no id lookup is done for it.
        if (giftBagTypes.Contains(GiftBagType.ShopItem))
        {//packageShop
            existSold = true;
        }
        else
        {
            // Ids are collected without duplicates across all requested types, then any one of
            // them found in SoldGiftBags sets existSold.
            List<int> checkIds = new List<int>();
            for (int i = 0; i < giftBagTypes.Count; i++)
            {
                List<GiftBagData> giftBagDatas = DataManager.GetGiftBagData(giftBagTypes[i]);
                if (giftBagDatas != null)
                {
                    for (int j = 0; j < giftBagDatas.Count; j++)
                    {
                        if (!checkIds.Contains(giftBagDatas[j].Id))
                        {
                            checkIds.Add(giftBagDatas[j].Id);
                        }
                    }
                }
            }

            for (int i = 0; i < checkIds.Count; i++)
            {
                if (Instance.RecLogin.UserInfo.SoldGiftBags.Contains(checkIds[i]))
                {
                    existSold = true;
                }
            }
        }

        if (!existSold)
        {
            HudTips.Instance.PlayTip("暂未有商品售罄,无需刷新",1);
            return;
        }

        // Example: cost 50 with 30 gold opens the buy panel asking for the shortfall of 20, and no
        // request is sent.
        if (Instance.RecLogin.UserInfo.Gold < costGold)
        {
            HudBuyGoldOrSilver hudBuyGoldOrSilver =
                HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, true) as HudBuyGoldOrSilver;
            hudBuyGoldOrSilver.SetData((int) ItemType.Gold, costGold - Instance.RecLogin.UserInfo.Gold);
            return;
        }

        // The same list instance is stored here and sent in the request. OnResetSoldGiftBags reads
        // it and then clears it, which empties the caller's list too.
        _reqingResetSoldGiftBags = giftBagTypes;
        ReqResetSoldGiftBags reqResetSoldGiftBags = new ReqResetSoldGiftBags();
        reqResetSoldGiftBags.CostGold = costGold;
        reqResetSoldGiftBags.ResetSoldGiftBagsType = _reqingResetSoldGiftBags;

        if (successCallback != null)
        {
            reqResetSoldGiftBags.ReqSuccessCallback = successCallback;
            reqResetSoldGiftBags.ReqFailedCallback = failedCallback;
        }

        reqResetSoldGiftBags.HttpRequest();
    }

    /// <summary>
    /// Rebuilds SoldGiftBags with only the ids whose gift-bag data exists and whose type was not
    /// part of the reset.
    /// </summary>
    public void OnResetSoldGiftBags(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        List<int> client_right = new List<int>();
        foreach (var serverLimit in Instance.RecLogin.UserInfo.SoldGiftBags)
        {
            var limits = DataManager.GiftBagData.GetObject(serverLimit);
            // Ids with no GiftBagData entry are dropped as well, because a null lookup fails the
            // condition.
            if (limits != null && !_reqingResetSoldGiftBags.Contains(limits.GiftBagType))
            {
                client_right.Add(serverLimit);
            }
        }
        Instance.RecLogin.UserInfo.SoldGiftBags = client_right;
        _reqingResetSoldGiftBags.Clear();

        BroadcastMsg.Instance.Broadcast(MSG_HUD.RESET_SOLD_GIFT_BAGS_SUCCESS.ToString());
    }
    #endregion

    #region RandomName
    private void OnRandomName(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        RecRandName recRandName = msg as RecRandName;

        // Replaces the whole cached name list with the server's list.
        RandomNames = recRandName.NameList;

        BroadcastMsg.Instance.Broadcast(MSG_HUD.REQ_RANDOM_NAME_SUCCESS.ToString());
    }
    #endregion

    #region ZhanLiPaiHang

    public void ReqZhanLiRank()
    {
        ReqCombatPowerRankList reqCombatPowerRankList = new ReqCombatPowerRankList();
        reqCombatPowerRankList.HttpRequest();
    }

    public void OnRecCombatPower(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        RecCombatPowerRankList = msg as RecCombatPowerRankList;

        BroadcastMsg.Instance.Broadcast(MSG_HUD.COMBAT_POWER_RANK_SUCCESS.ToString());
    }
    #endregion

    #region Praise
    public void ReqOnPraise(int uid, int popularity)
    {
        // Popularity is set from the caller's value before sending. OnPraise then adds one, so
        // listeners see the target's popularity plus this praise.
        Popularity = popularity;
        _praiseUid = uid;
        ReqCombatPowerParise reqCombatPowerParise = new ReqCombatPowerParise
        {
            TargetUid = uid
        };

        reqCombatPowerParise.HttpRequest();
    }
    public void OnPraise(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        Popularity++;
        // DianZanList is a comma-separated list of praised uids. The first entry has no leading
        // comma, so 12 is stored and then becomes 12,34.
        string strDianzan = PlayerPrefsUtil.GetString(PlayerPrefsEnum.DianZanList.ToString());
        if (strDianzan == string.Empty)
        {
            strDianzan += _praiseUid.ToString();
        }
        else
        {
            strDianzan += "," + _praiseUid.ToString();
        }

        PlayerPrefsUtil.SetString(PlayerPrefsEnum.DianZanList.ToString(), strDianzan);
        // Stores the server day as yyyy-MM-dd, so only the date is kept, not the time.
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.LastDianZanTime.ToString(), ServerTime.Instance.GetTime().ToString("yyyy-MM-dd"));//点讚

        BroadcastMsg.Instance.Broadcast(MSG_HUD.COMBAT_PRAISE_SUCCESS.ToString(), _praiseUid);
        UserStatistics.AddStatistics(UserStatisticsType.PaiHangBangZan, 1, 0, TaskAchieveType.Normal, false);
    }
    #endregion

    #region Gift
    /// <summary>
    /// Reads the semicolon-separated id list from PlayerPrefs. It returns an empty list when
    /// nothing is stored or nothing parses.
    /// </summary>
    public List<int> GetHasBuyGiftBagIds()
    {
        List<int> temp = new List<int>();
        int[] allRecord = Util.GetIntArrayFromString(PlayerPrefsUtil.GetString(PlayerPrefsEnum.HasBuyGiftBagIds.ToString()), ';');
        if (allRecord != null && allRecord.Length > 0)
        {
            temp = KGFUtility.ToDynList(allRecord);
        }

        return temp;
    }

    /// <summary>
    /// Adds the id if new and writes the list back joined by semicolons with no trailing separator,
    /// for example 3;7;9.
    /// </summary>
    public void SetHasBuyGiftBagId(int id)
    {
        List<int> temp = GetHasBuyGiftBagIds();
        if (!temp.Contains(id))
        {
            temp.Add(id);
        }

        string result = string.Empty;
        for (int i = 0; i < temp.Count; i++)
        {
            result += (temp[i].ToString());
            if (i < temp.Count - 1)
            {
                result += ";";
            }
        }

        PlayerPrefsUtil.SetString(PlayerPrefsEnum.HasBuyGiftBagIds.ToString(), result);
    }
    #endregion

    #region UnlockCard
    /// <summary>
    /// Ensures the card has an entry, clearing AttachRewardPop when its value is not positive. A
    /// card at 0 is upgraded when the bag holds enough fragments.
    /// </summary>
    public void HandleUnlockCard(byte id)
    {
        if (!Instance.RecLogin.UserInfo.Cards.ContainsKey(id))
        {
            Instance.RecLogin.UserInfo.Cards.Add(id, 0);
        }
        // After the insert above, ContainsKey is always true, so this reduces to checking whether
        // the card value is at most zero.
        if (!Instance.RecLogin.UserInfo.Cards.ContainsKey(id) || Instance.RecLogin.UserInfo.Cards[id] <= 0)
        {
            GameRunningData.Instance.AttachRewardPop = false;
        }
        if (Instance.RecLogin.UserInfo.Cards[id] == 0)
        {
            // Only the first number of CardFragMentNum is used as the unlock threshold. Example:
            // if it is 10 and Bag holds 12 under this id, ReqCardUpgradeStar is sent.
            int[] temp = Util.GetIntArrayFromString(DataManager.CardData.GetObject((int)id).CardFragMentNum, ';');
            if (Instance.RecLogin.UserInfo.Bag.ContainsKey(id) && Instance.RecLogin.UserInfo.Bag[id] >= temp[0])
            {
                ReqCardUpgradeStar(id, false, true);
            }
        }
    }
    #endregion

    #region WugongUnlock
    /// <summary>
    /// Activates the first step of a WuGong only if no WuGong in the same series is already active
    /// and, when needCost is set, the user has the next step's silver. Otherwise it returns without
    /// sending.
    /// </summary>
    public void HandleUnlockWuGong(int wuGongId, bool needCost = true, bool enterQueue = false)
    {
        // Stored before any early return, so it changes even when no request is sent.
        _handleWuGongEnterQueue = enterQueue;
        WuGongData curWuGongData = DataManager.WuGongData.GetObject(wuGongId);
        WuGongData nextWuGongData = DataManager.GetNextStepWuGongData(curWuGongData);
        // Also returns when GetNextStepWuGongData yields the same object as the current entry.
        if (curWuGongData == null || nextWuGongData == curWuGongData)
        {
            return;
        }

        bool otherWugongActivatedThisSeries = false;//是否这个招式的其他武功基础已经激活
        foreach (KeyValuePair<int, int> kvp in Instance.RecLogin.UserInfo.WuGong)
        {
            // A series is the id divided by 100 with integer division, so 1201 and 1203 both fall
            // in series 12. A nonzero value in any of them, including this id, stops activation.
            if (kvp.Key / 100 == curWuGongData.Id / 100 && Instance.RecLogin.UserInfo.WuGong[kvp.Key] != 0)
            {
                otherWugongActivatedThisSeries = true;
                break;
            }
        }
        if (otherWugongActivatedThisSeries)
        {
            return;
        }

        if (Instance.RecLogin.UserInfo.WuGong.ContainsKey(curWuGongData.Id) && Instance.RecLogin.UserInfo.WuGong[curWuGongData.Id] != 0)
        {
            return;//已激活
        }

        // The silver check uses the next step's UpgradeStepItemNumber1. With needCost false, no
        // check is made and ReqWuGongStep is told not to charge.
        if (needCost && nextWuGongData.UpgradeStepItemNumber1 > Instance.RecLogin.UserInfo.Silver)
        {
            return;//没有铜钱可以增加
        }

        Instance.ReqWuGongStep(wuGongId, false, needCost);
    }
    #endregion

    #region WeekDailyReward
    public void ReqGetWeekDailyReward()
    {
        // The next flag value is computed when the request is sent and applied only on success.
        // Example: flag 2 becomes 3 after the reply.
        _reqingGetWeekDailyRewardFlag = Instance.RecLogin.UserInfo.WeekLoginRewardFlag + 1;
        ReqGetWeekDailyReward reqWeekDailyReward = new ReqGetWeekDailyReward();
        reqWeekDailyReward.HttpRequest();
    }
    public void OnGetWeekDailyReward(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        Instance.RecLogin.UserInfo.WeekLoginRewardFlag = _reqingGetWeekDailyRewardFlag;
        Instance.RecLogin.UserInfo.WeekLoginHasReward = true;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_WEEK_DAILY_REWARD_SUCCESS.ToString(), _reqingGetWeekDailyRewardFlag);
        // The analytics label embeds the day number, such as 第3天 for flag 3.
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Daily_Award, "第" + _reqingGetWeekDailyRewardFlag + "天");
        // Also resets draw gifts for lottery id 101 and uploads the save in the same reply.
        ReqResetDrawedGifts(101);
        ReqUploadUserSave(null, null);
    }
    #endregion

    #region GetServerTime
    public bool HasGetServerTime
    {
        get { return _hasGetServerTime; }
    }

    /// <summary>
    /// Requests server control on every successful time fetch. JustCanPopDailyAward is raised only
    /// on the first success, because the flag is set afterwards.
    /// </summary>
    private void OnGetServerTimeSuccess()
    {
        Instance.ReqServerControl();
        if (!_hasGetServerTime)
        {
            GameRunningData.Instance.JustCanPopDailyAward = true;
        }
        _hasGetServerTime = true;
    }
    #endregion

    #region MailList

    public void ReqMailList()
    {
        ReqMailList mail = new ReqMailList();
        mail.HttpRequest();
    }


    #endregion

    #region Lover

    /// <summary>
    /// Same storage scheme as the gift-bag ids, using the LoverCondition key with semicolon
    /// separators.
    /// </summary>
    public List<int> GetHasJieSuoLovers()
    {
        List<int> temp = new List<int>();
        int[] allRecord = Util.GetIntArrayFromString(PlayerPrefsUtil.GetString(PlayerPrefsEnum.LoverCondition.ToString()), ';');
        if (allRecord != null && allRecord.Length > 0)
        {
            temp = KGFUtility.ToDynList(allRecord);
        }

        return temp;
    }

    public void SetJieSuoLoverId(int id)
    {
        List<int> temp = GetHasJieSuoLovers();
        if (!temp.Contains(id))
        {
            temp.Add(id);
        }

        string result = string.Empty;
        for (int i = 0; i < temp.Count; i++)
        {
            result += (temp[i].ToString());
            if (i < temp.Count - 1)
            {
                result += ";";
            }
        }

        PlayerPrefsUtil.SetString(PlayerPrefsEnum.LoverCondition.ToString(), result);
    }

    #endregion

    /// <summary>
    /// Returns today's gold cost for one more VIP refresh of this type. The cost is 0 before login.
    /// </summary>
    public int GetVipRefreshGoldCost(VipRefreshType vipRefreshType)
    {
        int costGold = 0;
        if(RecLogin == null)
        {
            return costGold;
        }
        // The count and its day are stored in PlayerPrefs under keys combining VipRefreshData, the
        // refresh type and Count or Time. This method reads the count but never increments it.
        int count = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.VipRefreshData.ToString() + vipRefreshType.ToString() + "Count");
        string lateTime = PlayerPrefsUtil.GetString(PlayerPrefsEnum.VipRefreshData.ToString() + vipRefreshType.ToString() + "Time", Common.LongLongTime);
        DateTime lastTime = DateTime.Parse(lateTime);
        // On a new server day, the stored count resets to 0 and today's date is saved.
        if (lastTime.ToString("yyyy-MM-dd") != ServerTime.Instance.GetTime().ToString("yyyy-MM-dd"))
        {
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.VipRefreshData.ToString() + vipRefreshType.ToString() + "Count", 0);
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.VipRefreshData.ToString() + vipRefreshType.ToString() + "Time", ServerTime.Instance.GetTime().ToString("yyyy-MM-dd"));
            count = 0;
        }

        Dictionary<VipType, VipRefreshData> vipRefreshData = DataManager.GetVipRefreshData(vipRefreshType);
        // While count does not exceed the VIP's AddCount, the flat NoFreeCostGold applies. Beyond
        // it, the cost grows linearly: AddCount 2, count 4 and parameters 10;5 give 10 + (4-2-1)*5
        // = 15.
        if (count - vipRefreshData[RecLogin.UserInfo.VipType].AddCount <= 0)
        {
            costGold = vipRefreshData[RecLogin.UserInfo.VipType].NoFreeCostGold;
        }
        else
        {
            float[] temp = Util.GetFloatArrayFromString(vipRefreshData[RecLogin.UserInfo.VipType].NoFreeLateCostGoldParam, ';');
            costGold = (int)(temp[0] + (count - vipRefreshData[RecLogin.UserInfo.VipType].AddCount - 1)*temp[1]);
        }

        // Negative results from the formula are clamped to 0.
        if (costGold <= 0)
        {
            costGold = 0;
        }

        return costGold;
    }

    public void ReqUserLogin(string deviceId, string password, string name, string id, LoginType loginType)
    {
        // Kept for OnUserLogin, which uses it as NetworkKey once login succeeds.
        _loginPassword = password;
        ReqUserLogin userLogin = new ReqUserLogin();

        userLogin.Deviceid = deviceId;
        userLogin.Password = password;
        userLogin.Uid = id;
        userLogin.Name = name;
        userLogin.LoginType = loginType;

        userLogin.ReqSuccessCallback = () =>
        {
            HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
        };

        // The network-failure tip appears only when the failure code is 0. The wait panel is
        // closed in every case.
        userLogin.ReqFailedCallback = (obj) =>
        {
            if(obj == 0)
            {
                HudTips.Instance.PlayTip("切换存档失败,请检查网络");
            }
            HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
        };
        userLogin.HttpRequest();
        // The wait panel opens after the request is sent. Both callbacks and OnUserLogin close it.
        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel);
    }

    /// <summary>
    /// Closes the wait panel, maps known error codes to tips, and on success loads the user save,
    /// stores uid, name and server info, announces the load, and requests server control.
    /// </summary>
    public void OnUserLogin(RecWebBase msg)
    {
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
        if (msg != null && msg.Result != 0)
        {
            if (msg.Result == -166001)
            {
                HudTips.Instance.PlayTip("用户名或密码错误");
            }
            else if (msg.Result == -166002)
            {
                HudTips.Instance.PlayTip("一个存档只能绑定3台设备");
            }
            else if (msg.Result == -166003)
            {
                HudTips.Instance.PlayTip("登录方式错误");
            }
            else
            {
                HudTips.Instance.PlayTip("未知错误:" + msg.Result);
            }
            return;
        }

        RecUserLogin = msg as RecUserLogin;

        if (Instance.RecServerControl != null)
        {
            Instance.RecServerControl.UserTag.DeviceChanged = 0;
        }

        // UserSave is URL-encoded JSON of a RecLogin. int.Parse below throws a FormatException if
        // the Uid is not numeric.
        RecLogin recLoagin = JsonConvert.DeserializeObject<RecLogin>(HttpUtility.UrlDecode(RecUserLogin.UserSave));
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.UserId.ToString(), int.Parse(recLoagin.UserInfo.Uid), true);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.UserName.ToString(), recLoagin.UserInfo.Name, true);
        Instance.UserId = int.Parse(recLoagin.UserInfo.Uid);

        NetworkKey = _loginPassword;

        // ServerId and SName are read through PlayerPrefsUtil with the decoded save passed in,
        // then written to plain PlayerPrefs so the device keeps the server the save belongs to.
        Instance.ServerId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ServerId.ToString(), 0, false, recLoagin);
        Instance.ServerName = PlayerPrefsUtil.GetString(PlayerPrefsEnum.SName.ToString(), string.Empty, false, recLoagin);

        PlayerPrefs.SetInt(PlayerPrefsEnum.ServerId.ToString(), Instance.ServerId);
        PlayerPrefs.SetString(PlayerPrefsEnum.SName.ToString(), Instance.ServerName.ToString());
        BroadcastMsg.Instance.Broadcast(MSG_HUD.LOAD_USER_SAVE_SUCCESS.ToString(), recLoagin);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.LOAD_USER_SAVE_SUCCESS_LATER.ToString());
        HudTips.Instance.PlayTip("欢迎你回来，" + MemoryTools.jiema(recLoagin.UserInfo.Name));

        // Triggers OnServerControl, which replaces the NetworkKey set above with UserTag.Pwd.
        Instance.ReqServerControl();
    }

    public void ReqLoadUserSave(int userId, string key)
    {
        ReqLoadUserSave reqLoadUserSave = new ReqLoadUserSave();
        reqLoadUserSave.UserId = userId;
        reqLoadUserSave.Key = key;
        reqLoadUserSave.HttpRequest();
    }

    /// <summary>
    /// Only the three listed error codes are logged. Other nonzero results return silently.
    /// </summary>
    public void OnLoadUserSave(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            if (msg.Result == -161001)
            {
                Debug.LogError("没找到用户存档");
            }
            else if (msg.Result == -161002)
            {
                Debug.LogError("校验码错误");
            }
            else if (msg.Result == -161003)
            {
                Debug.LogError("超过读取次数");
            }
            return;
        }

        RecLoadUserSave = msg as RecLoadUserSave;
        HudTips.Instance.PlayTip("读取存档成功");

        RecLogin recLogin = JsonConvert.DeserializeObject<RecLogin>(HttpUtility.UrlDecode(RecLoadUserSave.UserSave));

        // Three broadcasts run in order. The decoded save is also sent under the REQ_LOGIN_WEB key
        // typed as RecWebBase, followed by the LATER notice.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.LOAD_USER_SAVE_SUCCESS.ToString(), recLogin);
        BroadcastMsg.Instance.Broadcast<RecWebBase>(WEB_MSG_TYPE.REQ_LOGIN_WEB.ToString(), recLogin);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.LOAD_USER_SAVE_SUCCESS_LATER.ToString());
    }

    /// <summary>
    /// Uploads WebServerMonitor.Instance.LoginData as JSON. It does nothing while UserId is not
    /// positive.
    /// </summary>
    public void ReqUploadUserSave(Callback successCallback = null, Action<int> failedCallback = null, bool tip = false)
    {
        if (Instance.UserId <= 0)
        {
            return;
        }
        // Shared with OnUploadUserSave, so an overlapping upload changes whether the earlier one
        // shows its success tip.
        _reqUploadUserSaveTip = tip;

        ReqUploadUserSave reqUploadUserSave = new ReqUploadUserSave
        {
            ReqSuccessCallback = () =>
            {
                // Each callback is nulled after use, so it runs at most once even if this lambda
                // is invoked again.
                if (successCallback != null)
                {
                    successCallback();
                    successCallback = null;
                }
                HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
            },

            ReqFailedCallback = (obj) =>
            {
                // The failure tip needs both the tip flag and failure code 0.
                if (tip && obj == 0)
                {
                    HudTips.Instance.PlayTip("保存失败,请检查网络");
                }

                if (failedCallback != null)
                {
                    failedCallback(obj);
                    failedCallback = null;
                }
                HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
            },

            UserSave = JsonConvert.SerializeObject(WebServerMonitor.Instance.LoginData)
        };
        reqUploadUserSave.HttpRequest();

        // The wait panel opens only for uploads that show tips, but both callbacks close it
        // regardless.
        if (_reqUploadUserSaveTip)
        {
            HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel);
        }
    }

    public void OnUploadUserSave(RecWebBase msg)
    {
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
        // The upload timer resets on every reply, including error replies.
        UploadUserSaveTiming = 0;
        if (msg != null && msg.Result != 0)
        {
            if (msg.Result == -161001)
            {
                Debug.LogError("上传的存档为空");
            }
            else if (msg.Result == -161002)
            {
                Debug.LogError("服务器保存错误");
            }

            else
            {
                HudTips.Instance.PlayTip("未知错误:" + msg.Result);
            }

            return;
        }

        // The success tip follows the flag of the most recent upload request.
        if (_reqUploadUserSaveTip)
        {
            HudTips.Instance.PlayTip("保存成功");
        }
    }

    public void ReqGetSaveList()
    {
        ReqSaveList rec = new ReqSaveList();
        rec.HttpRequest();
    }
}
