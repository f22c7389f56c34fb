/*
 * Client-side handlers for a partial user proxy that pair request builders (Req methods) with
 * response handlers (On methods) covering card star upgrades, stamina (TiLi), lover interactions,
 * item grants, daily tasks, device and nickname registration, the server list, top payers and
 * purchases. Each request method stores what it is asking for in instance fields (the _reqing and
 * reqing fields) before sending an HTTP request, and the On methods read those fields back to
 * update the cached RecLogin.UserInfo. Because each pending value lives in a single field, a
 * second request of the same kind sent before the first response arrives overwrites it. Most
 * handlers treat a null message or a Result of 0 as success, then broadcast MSG_HUD events so HUDs
 * refresh, add task statistics and log analytics events. Purchase flows end in ReqExchangeItem,
 * which applies any discount and doubling before sending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Broadcast;
using UnityEngine;
using DG.Tweening;



public partial class ProxyUser : ProxyBase
{
    /// <summary>
    /// Applies a pending star upgrade using _reqingCardUpgradeStarId, _reqingCardUpgradeStar and
    /// _reqingCardUpgradeNew. A star value of 1 means the card was just obtained. In that case,
    /// when _playFx is set, it shows a model preview (if the CG switch is 1 or the card is in
    /// ManCardIds) or a congratulation tip. Either way, it passes OpenCardCallback only when the
    /// current fight has ended, so the level scene loads after the pop-up.
    /// </summary>
    public void OnCardUpgradeStar(RecWebBase msg)
    {
        // Set before the result check, so the reward pop flag is restored even when the server
        // reports a failure.
        GameRunningData.Instance.AttachRewardPop = true;

        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // Indexer assignment writes the new star into the cached card dictionary and adds the card
        // if it was not there yet.
        Instance.RecLogin.UserInfo.Cards[_reqingCardUpgradeStarId] = _reqingCardUpgradeStar;

        // Called only after the card dictionary holds the new star, so the refreshed values
        // include it.
        ReqAttackDefenceHealth(false, true);

        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDDATE_CARD_STAR.ToString(), _reqingCardUpgradeNew);

        // Looked up once and reused by the tip text and the analytics labels below.
        CharacterData cardData = DataManager.CharacterData.GetObject(_reqingCardUpgradeStarId);

        if (_reqingCardUpgradeStar == 1 && this._playFx)
        {
            if (RecServerControl.SwitchControl.CG == 1 || Common.ManCardIds.Contains(_reqingCardUpgradeStarId))
            {
                HudCardPreview hudCardPreview = HudManager.Instance.OpenHud(HudType.HudCardPreview, true) as HudCardPreview;

                // A null fight mode means no fight is running, so the preview gets no callback and
                // the scene is left as is.
                if (FightManager.Instance.CurFightMode != null)
                {
                         if (FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.Over)
                        {
                            hudCardPreview.StartDownLoad(DataManager.CharacterData.GetObject(_reqingCardUpgradeStarId).ModelName, this.OpenCardCallback);
                        }
                        else
                        {
                            hudCardPreview.StartDownLoad(DataManager.CharacterData.GetObject(_reqingCardUpgradeStarId).ModelName, null);
                        } 
                } 
                else
                {
                        hudCardPreview.StartDownLoad(DataManager.CharacterData.GetObject(_reqingCardUpgradeStarId).ModelName, null);
                }
            }
            else
            {
                if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.Over)
                {
                    HudCongratulate.Instance.PlayTips("解锁新角色[ffff00]:" + Common.GetNameByIp(cardData.Name) + "[-]",true,1f,this.OpenCardCallback);
                }
                else
                {
                    HudCongratulate.Instance.PlayTips("解锁新角色[ffff00]:" + Common.GetNameByIp(cardData.Name) + "[-]",true, 1f, null);
                }

            }
            // Passes the total number of owned cards as the statistic value rather than an
            // increment of one.
            if (this.RecLogin.UserInfo.Cards != null && this.RecLogin.UserInfo.Cards.Count > 0)
            {
                this.UserStatistics.AddStatistics(UserStatisticsType.GetXiaKe, this.RecLogin.UserInfo.Cards.Count,0, TaskAchieveType.Normal, true);
            }
        }

        // The new-card broadcast and analytics run whether or not _playFx allowed the pop-ups
        // above.
        if (_reqingCardUpgradeStar == 1)
        {
            BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_NEW_CARD.ToString(), _reqingCardUpgradeStarId);

            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Role_Get, cardData.Name,string.Empty,string.Empty);

        }
        else if (cardData != null)
        {
            // Any star other than 1 counts as one upgrade; the analytics label joins name, star
            // and the star suffix, e.g. star 3 gives "Name_3星".
            this.UserStatistics.AddStatistics(UserStatisticsType.XiaKeUpgradeStar, 1, 0, TaskAchieveType.Normal, false);
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Role_Upstar, cardData.Name + "_" + _reqingCardUpgradeStar + "星", string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Loads the Level scene only when some other scene is currently loaded, so calling it while
    /// already in Level does nothing.
    /// </summary>
    public void OpenCardCallback()
    {
        if (GameRunningData.Instance.GetLoadedLevelName() != SceneName.Level.ToString())
        {
            HudLoading.Instance.ApplicationLoadLevel(SceneName.Level, false, true);
        }
    }

    /// <summary>
    /// Builds and sends a stamina-add request. failedCallback is attached only together with a
    /// non-null successCallback; with no success callback, the request's own defaults stay in
    /// place.
    /// </summary>
    public void ReqAddTiLi(int _TiLi, bool _IsAutoAdd = false, int costGold = 0, Callback successCallback = null, Action<int> failedCallback = null)
    {
        ReqAddTiLi reqAddTiLi = new ReqAddTiLi();
        reqAddTiLi.IsAutoAdd = _IsAutoAdd;
        reqAddTiLi.TiLi = _TiLi;
        reqAddTiLi.CostGold = costGold;
        if (successCallback != null)
        {
            reqAddTiLi.ReqSuccessCallback = successCallback;
            reqAddTiLi.ReqFailedCallback = failedCallback;
        }
        reqAddTiLi.HttpRequest();
    }
    
    /// <summary>
    /// 请求使用体力接口
    /// </summary>
    /// <param name="_TiLi">_ti li.</param>
    public void ReqUseTiLi(int _TiLi)
    {
        // Zero or negative amounts send nothing and leave the pending fields from any earlier
        // request untouched.
        if (_TiLi <= 0)
        {
            return;
        }

        ReqUseTiLi reqUseTiLi = new ReqUseTiLi();
        // Kept so the response handler and other members can see which amount is in flight.
        _reqingUseTiLi = _TiLi;

        reqUseTiLi.TiLi = _TiLi;

        // Reset first so a true value from an earlier request cannot carry over.
        _reqingToNeedRecover = false;
        // True only when this use drops stamina from at or above the cap to below it. With a cap
        // of 100, TiLi 100 and a use of 6, the result is 94, so the flag is true; with TiLi 120
        // and a use of 10, the result is 110, so it stays false.
        if (this.RecLogin.UserInfo.TiLi >= Common.GetTiLiMaxValue() && this.RecLogin.UserInfo.TiLi - _TiLi < Common.GetTiLiMaxValue())
        {
            _reqingToNeedRecover = true;
        }

        reqUseTiLi.HttpRequest();
    }

    /// <summary>
    /// 使用体力成功
    /// </summary>
    /// <param name="msg">Message.</param>
    public void OnUseTiLi(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // The recovery timer restarts only when stamina first falls under the cap; smaller drops
        // keep the running timer.
        if (_reqingToNeedRecover)
        {
            this.RecLogin.UserInfo.RecoveryTime = Common.GetTiLiRecoverTime();
        }
    }

    /// <summary>
    /// 增加体力
    /// </summary>
    /// <param name="msg">Message.</param>
    private void OnAddTiLi(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // Does not change TiLi itself; while stamina sits at or above the cap, RecoveryTime is
        // pushed to a fresh value.
        if (this.RecLogin.UserInfo.TiLi >= Common.GetTiLiMaxValue())
        {
            this.RecLogin.UserInfo.RecoveryTime = Common.GetTiLiRecoverTime();
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.ADD_TILI_SUCCESS.ToString());
    }

    /// <summary>
    /// Precomputes the expected results from the cached user info instead of reading them from the
    /// response. For example, Happiness 40 with addHappiness 5 stores 45, and ShuangXiuCnt 10 with
    /// count 3 stores 7 remaining. The loveId must exist in BeautyInfo.
    /// </summary>
    public void ReqMajor(int loveId, int count = 1, int addHappiness = 0, bool oneKey = false)
    {
        ReqBeautyShuangxiu reqBeautyShuangxiu = new ReqBeautyShuangxiu();
        reqBeautyShuangxiu.BeautyId = loveId;
        this._reqingMajorCount = count;
        this._reqingMajorOneKey = oneKey;
        reqBeautyShuangxiu.Count = this._reqingMajorCount;
        this.reqingMajorHappiness = Instance.RecLogin.UserInfo.BeautyInfo[reqBeautyShuangxiu.BeautyId].Happiness + addHappiness;
        this.reqingMajorLoveId = reqBeautyShuangxiu.BeautyId;
        this.reqingMajorRemindCount = Instance.RecLogin.UserInfo.ShuangXiuCnt - reqBeautyShuangxiu.Count;
        reqBeautyShuangxiu.HttpRequest();
    }

    public void OnMajor(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // Overwrites the cached count and happiness with the values precomputed at request time.
        Instance.RecLogin.UserInfo.ShuangXiuCnt = this.reqingMajorRemindCount;
        Instance.RecLogin.UserInfo.BeautyInfo[this.reqingMajorLoveId].Happiness = this.reqingMajorHappiness;

        // The broadcast payload is false for a single session and true for any count other than 1.
        if (this._reqingMajorCount == 1)
        {
            BroadcastMsg.Instance.Broadcast<bool>(MSG_HUD.UPDATE_LOVE_MAJOR.ToString(), false);
        }
        else
        {
            BroadcastMsg.Instance.Broadcast<bool>(MSG_HUD.UPDATE_LOVE_MAJOR.ToString(), true);
        }

        this.UserStatistics.AddStatistics(UserStatisticsType.ShuangXiu, this._reqingMajorCount, 0, TaskAchieveType.Normal, false);

        // One-key use is counted once per request, on top of the per-session count above.
        if (this._reqingMajorOneKey)
        {
            this.UserStatistics.AddStatistics(UserStatisticsType.OneKeyShuangXiu, 1, 0, TaskAchieveType.Normal, false);
        }



        LoveData love = DataManager.LoveData.GetObject(this.reqingMajorLoveId);

        if (love != null)
        {
            // Logged only when the lover id is found in the LoveData table, labelled as name plus
            // the new happiness.
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Love_Role, love.Name + "_" + this.reqingMajorHappiness.ToString(), string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Stores the expected total liking, current plus added, e.g. 120 + 30 stores 150. The coin
    /// cost is only sent to the server, not applied locally here.
    /// </summary>
    public void ReqLiking(int loveId, int addLiking, int coinCost)
    {
        ReqBeautyGive reqBeautyGive = new ReqBeautyGive();
        reqBeautyGive.BeautyId = loveId;
        reqBeautyGive.Liking = addLiking;
        reqBeautyGive.Coin = coinCost;
        this.reqingLikingLoveId = reqBeautyGive.BeautyId;
        this.reqingLikingValue = reqBeautyGive.Liking + Instance.RecLogin.UserInfo.BeautyInfo[reqBeautyGive.BeautyId].Liking;
        reqBeautyGive.HttpRequest();
    }

    public void OnLiking(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // The level is the Id of the last LikingLvData row, in table order, whose MinLikingValue
        // is strictly below the liking. With minimums 0, 100 and 200 for ids 1, 2 and 3, a liking
        // of 150 gives 2, 100 gives 1, and 0 gives 0.
        int oldLikingLvl = 0;

        foreach (LikingLvData lvData in DataManager.LikingLvData.Objects)
        {
            if (Instance.RecLogin.UserInfo.BeautyInfo[this.reqingLikingLoveId].Liking > lvData.MinLikingValue)
            {
                oldLikingLvl = lvData.Id;
            }
        }

        // The gain is computed from the old cached liking, so this must stay above the overwrite
        // that follows.
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Love_Gift, (this.reqingLikingValue - Instance.RecLogin.UserInfo.BeautyInfo[this.reqingLikingLoveId].Liking).ToString(), string.Empty,string.Empty);

        Instance.RecLogin.UserInfo.BeautyInfo[this.reqingLikingLoveId].Liking = this.reqingLikingValue;

        // Runs after the liking is stored, so unlock checks that read it see the new value.
        HandleLoverActiveFlag();

        ReqAttackDefenceHealth(false, true);

        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_LOVE_LIKING.ToString());
        this.UserStatistics.AddStatistics(UserStatisticsType.DingQing, 1, 0, TaskAchieveType.Normal, false);

        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.HAS_LIKING.ToString(), 1, false);

        LoveData love = DataManager.LoveData.GetObject(this.reqingLikingLoveId);

        int newLikingLvl = 0;

        // Same scan as above, now on the updated liking, giving the level used for statistics and
        // the level-up check.
        foreach (LikingLvData lvData in DataManager.LikingLvData.Objects)
        {
            if (Instance.RecLogin.UserInfo.BeautyInfo[this.reqingLikingLoveId].Liking > lvData.MinLikingValue)
            {
                newLikingLvl = lvData.Id;
            }
        }

        // Reports the new level keyed by lover id for every LoveData row whose Id matches the
        // pending lover.
        for (int i = 0; i < DataManager.LoveData.Objects.Count; i++)
        {
            if (this.reqingLikingLoveId == DataManager.LoveData.Objects[i].Id)
            {
                this.UserStatistics.AddStatistics(UserStatisticsType.HaoGanDu, newLikingLvl, DataManager.LoveData.Objects[i].Id, TaskAchieveType.LoveId, true);
            }
        }

        // The level-up event fires only when the scan result rose; a gift that stays within a
        // level logs nothing here.
        if (love != null && newLikingLvl > oldLikingLvl)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Love_Favorite, love.Name + "_" + newLikingLvl.ToString(), string.Empty, string.Empty);
        }
    }


    /// <summary>
    /// Marks each inactive lover as active once the love system is unlocked and Common.UnlockLover
    /// passes, broadcasting each newly active id. It then reports the total number of active
    /// lovers; lockCount holds that active count despite its name.
    /// </summary>
    public void HandleLoverActiveFlag()
    {
        foreach (var item in Instance.RecLogin.UserInfo.BeautyInfo)
        {
            if (!item.Value.IsActive && SystemUtil.IsUnlockSystem(SystemType.LoveSystem) && Common.UnlockLover(item.Key))
            {
                item.Value.IsActive = true;
                BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.UNLOCK_SHUANGXIU_LOVER.ToString(), item.Key);
            }
        }

        int lockCount = 0;
        foreach (var item in Instance.RecLogin.UserInfo.BeautyInfo)
        {
            if (item.Value.IsActive)
            {
                lockCount += 1;
            }
        }

        this.UserStatistics.AddStatistics(UserStatisticsType.UnlockLover, lockCount, 0, TaskAchieveType.Normal, true);

    }

    /// <summary>
    /// 请求领取体力
    /// </summary>
    /// <param name="index"></param>
    public void ReqLoveGetTiLi(int index, int goldCost, int addTiLi)
    {
        // The gold cost is stored separately so the response can log gold use only for paid
        // claims.
        this._reqingGetTiLiGoldCost = goldCost;

        ReqBeautyReciiveTiLi req = new ReqBeautyReciiveTiLi();
        req.Index = index;
        req.Gold = goldCost;
        req.TiLi = addTiLi;
        this._reqingGetTiLiIndex = req.Index;
        req.HttpRequest();
    }

    public void OnLoveGetTiLi(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // The contains check keeps the received-index list free of duplicates if the same index
        // succeeds twice.
        if (!Instance.RecLogin.UserInfo.BeautyReceivedTiLi.Contains(this._reqingGetTiLiIndex))
        {
            Instance.RecLogin.UserInfo.BeautyReceivedTiLi.Add(this._reqingGetTiLiIndex);
        }

        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Power_Get, _reqingGetTiLiIndex.ToString(), string.Empty, string.Empty);

        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_LOVE_TILI.ToString());

        // A cost of 0 means a free claim, so no gold-use event is logged.
        if (_reqingGetTiLiGoldCost > 0)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Gold_Use, GoldUseChineseType.体力补领.ToString(), string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// 请求领取幸福度奖励
    /// </summary>
    /// <param name="beautyId"></param>
    /// <param name="awardId"></param>
    public void ReqRecLoveHappinessReward(int beautyId, int awardId)
    {
        // Both ids are stored because the response must find the lover entry and then mark the
        // award inside it.
        ReqBeautyReceiveHappinessAward request = new ReqBeautyReceiveHappinessAward();
        request.AwardId = awardId;
        request.BeautyId = beautyId;
        this.reqingHappinessAwardId = request.AwardId;
        this.reqingHappinessAwardLoveId = request.BeautyId;
        request.HttpRequest();
    }

    /// <summary>
    /// 领取幸福度奖励回调
    /// </summary>
    /// <param name="msg"></param>
    public void OnLoveHappinessReward(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // Adds the award id to that lover's received list only once, so repeated responses do not
        // duplicate it.
        if (!Instance.RecLogin.UserInfo.BeautyInfo[this.reqingHappinessAwardLoveId].ReceivedRewards.Contains(this.reqingHappinessAwardId))
        {
            Instance.RecLogin.UserInfo.BeautyInfo[this.reqingHappinessAwardLoveId].ReceivedRewards.Add(this.reqingHappinessAwardId);
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.LOVE_GET_HAPINESS_REWARD_SUCCESS.ToString());
    }

    /// <summary>
    /// The ref parameter receives req.Items after HttpRequest returns, so the caller's variable
    /// ends up pointing at whatever dictionary the request object holds then.
    /// </summary>
    public void ReqAddItems(ref Dictionary<int, int> items)
    {
        ReqAddItems req = new ReqAddItems();
        req.Items = items;
        req.HttpRequest();
        items = req.Items;
    }

    public void OnAddItems(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.ADD_ITEMS_SUCCESS.ToString());
    }

    /// <summary>
    /// 完成每日任务
    /// </summary>
    /// <param name="dailyTaskData"></param>
    public void ReqFinishTaskFlag(DailyTaskData dailyTaskData)
    {
        // The whole task record is kept because the response handler needs its id, type and both
        // achieve values.
        this._reqingFinishTaskData = dailyTaskData;

        

        ReqFinishTaskFlag reqFinishTask = new ReqFinishTaskFlag();
        reqFinishTask.TaskId = dailyTaskData.Id;
        reqFinishTask.TaskAchieveType = (int)dailyTaskData.TaskAchieveType;
        reqFinishTask.Param1 = dailyTaskData.AchieveValue1;
        reqFinishTask.Param2 = dailyTaskData.AchieveValue2;
        reqFinishTask.HttpRequest();
    }

    /// <summary>
    /// 完成每日任务回调
    /// </summary>
    /// <param name="msg"></param>
    public void OnFinishTaskFlag(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // Re-resolves the task from the tables; note the argument order passes AchieveValue2
        // before AchieveValue1.
        DailyTaskData taskData = DataManager.GetDailyTaskDataById(this._reqingFinishTaskData.Id, this._reqingFinishTaskData.TaskAchieveType, this._reqingFinishTaskData.AchieveValue2,this._reqingFinishTaskData.AchieveValue1);

        // Finished tasks are tracked by the key from Common.GetDailyTaskKey, added only if absent.
        if (!this.RecLogin.UserInfo.HasFinishDailyTasks.Contains(Common.GetDailyTaskKey(taskData)))
        {
            this.RecLogin.UserInfo.HasFinishDailyTasks.Add(Common.GetDailyTaskKey(taskData));
        }

        BroadcastMsg.Instance.Broadcast<DailyTaskData>(MSG_HUD.FINISH_TASK_FLAG.ToString(), taskData);

        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Active_Task, TaskManager.Instance.GetDailyTaskTitle(taskData), string.Empty, string.Empty);
    }

    /// <summary>
    /// 完成每日任务宝箱
    /// </summary>
    /// <param name="boxId"></param>
    public void ReqFinishDailyTaskBoxFlag(int boxId)
    {
        // Stored so the response handler can record and broadcast the same box id.
        this._reqingFinishDailyTaskBoxId = boxId;

        ReqFinishDailyTaskBoxFlag req = new ReqFinishDailyTaskBoxFlag();
        req.BoxId = this._reqingFinishDailyTaskBoxId;
        req.HttpRequest();
    }

    /// <summary>
    /// 完成每日任务宝箱回调
    /// </summary>
    /// <param name="msg"></param>
    public void OnFinishDailyTaskBoxFlag(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // The box id is added only once to the finished list.
        if (!this.RecLogin.UserInfo.HasFinishBoxRewardIds.Contains(this._reqingFinishDailyTaskBoxId))
        {
            this.RecLogin.UserInfo.HasFinishBoxRewardIds.Add(this._reqingFinishDailyTaskBoxId);
        }

        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.FINISH_DAILY_TASK_BOX_FLAG.ToString(), this._reqingFinishDailyTaskBoxId);

        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Active_Award, _reqingFinishDailyTaskBoxId.ToString(), string.Empty, string.Empty);
    }

#region 初始化
    /// <summary>
    /// 请求注册新设备
    /// </summary>
    public void ReqRegDevice(Callback callback)
    {
        // Sends a device registration with the device id, opens the wait panel and keeps the
        // callback for the response handlers to run once. It also asks for the server list if none
        // has been cached yet.
        ReqRegDevice req = new ReqRegDevice();
        req.DeviceId = Common.DeviceId();
        req.HttpRequest();

        req.ReqFailedCallback = Common.RequestFailedCallback;
        _reqDeviceCallback = callback;

        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel);

        if (ProxyUser.Instance.RecServerList == null)
        {
            ProxyUser.Instance.ReqGetRegServerList();
        }
    }

    /// <summary>
    /// 请求注册新设备回调
    /// </summary>
    /// <param name="msg"></param>
    public void OnRegDevice(RecWebBase msg)
    {
        // Unlike other handlers, a successful response is expected to be a RecRegDevice carrying
        // Uid, Key and Name.
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        RecRegDevice req = msg as RecRegDevice;

        // The Uid string is parsed as an int; a non-numeric value makes int.Parse throw a
        // FormatException.
        int _uid = int.Parse(req.Uid);
        this.RecLogin.UserInfo.Uid = _uid.ToString();
        this.UserId = _uid;
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.UserId.ToString(), _uid, true);

        DeviceId = Common.DeviceId();
        NetworkKey = req.Key;

        // A non-empty name means the device already has a nickname: login finishes here and the
        // stored callback runs once and is cleared. Otherwise IsReqName is set to FALSE, the
        // name-creation HUD opens and the callback is kept for OnRegName.
        if (!string.IsNullOrEmpty(req.Name))
        {
            this.RecLogin.UserInfo.Name = MemoryTools.bianma(req.Name);
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.UserName.ToString(), MemoryTools.bianma(req.Name), true);
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.IsReqName.ToString(), "TRUE", false);
            BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());

            WebServerMonitor.Instance.ModifyIdAndName(ProxyUser.Instance.UserId,ProxyUser.Instance.RecLogin.UserInfo.Name);


            HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);

            if (_reqDeviceCallback != null)
            {
                _reqDeviceCallback();
                _reqDeviceCallback = null;
            }

            
        }
        else//玩家未注册昵称
        {
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.IsReqName.ToString(), "FALSE", false);
            HudManager.Instance.OpenHud(HudType.HudCreateName);


            HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
        }
    }
    

    /// <summary>
    /// 请求注册昵称回调
    /// </summary>
    /// <param name="msg"></param>
    public void OnRegName(RecWebBase msg)
    {
        // The wait panel closes before the result check, so it disappears on failure too. A Result
        // of -10 shows the "name exists" tip; any other non-zero result shows the
        // illegal-characters tip.
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
        RecRegName req = msg as RecRegName;

        

        if (msg.Result == -10)
        {
            HudTips.Instance.PlayTip("该昵称已存在");
            return;
        }
        else if (msg.Result != 0)
        {
            HudTips.Instance.PlayTip("含有非法字符");
            return;
        }

        // On success, identity and network key come from this response, overwriting anything set
        // by device registration.
        this.RecLogin.UserInfo.Uid = req.Uid;
        UserId = int.Parse(req.Uid);
        NetworkKey = req.Key;
        
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.UserId.ToString(), UserId, true);

        this.RecLogin.UserInfo.Name = MemoryTools.bianma(req.Name);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.UserName.ToString(), MemoryTools.bianma(req.Name), true);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.IsReqName.ToString(), "TRUE", false);
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.ServerId.ToString(),ProxyUser.Instance.ServerId, true);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.SName.ToString(), this.ServerName, false);

        Debug.LogError("注册成功: 服务器Id : " + ProxyUser.Instance.ServerId);

        // Runs the callback left pending by ReqRegDevice and clears it so it cannot run twice.
        if (_reqDeviceCallback != null)
        {
            _reqDeviceCallback();
            _reqDeviceCallback = null;
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());

        WebServerMonitor.Instance.ModifyIdAndName(ProxyUser.Instance.UserId, ProxyUser.Instance.RecLogin.UserInfo.Name);
     

        BroadcastMsg.Instance.Broadcast(MSG_HUD.REG_DEVICE_NAME_SUCCESS.ToString());

        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.User_Regist, this.UserId.ToString(), this.NickName,string.Empty);
		CollectInfoManager.instance.SetAccountName();

        if (ProxyUser.Instance.RecServerControl.SwitchControl.GenDefaultMail != 0)
        {
            ReqDefaultMail req2 = new ReqDefaultMail();
            req2.HasCopyRight = ConfigManager.Instance.HaveIp ? 1 : 0;
            req2.HttpRequest();
        }

        // Shows the registration-complete HUD when SaveBtn is positive, otherwise a greeting tip
        // with the nickname.
        if (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.SaveBtn > 0)
        {
            HudManager.Instance.OpenHud(HudType.HudRegistComplete, false);
        }
        else
        {
            HudTips.Instance.PlayTip(ProxyUser.Instance.NickName + ", 一起开始新的冒险吧");
        }

        // Uploads the save right after registration with no callbacks.
        this.ReqUploadUserSave(null, null);
    }


    /// <summary>
    /// Unlike the other handlers, a null message counts as failure here, and an empty mail list
    /// sends no broadcast.
    /// </summary>
    public void OnReqDefaultMail(RecWebBase msg)
    {
        if (msg == null || msg.Result != 0)
        {
            return;
        }

        RecDefaultMailL req = msg as RecDefaultMailL;

        if (req.Mail == null || req.Mail.Count == 0)
        {
            return;
        }

        RecMailList tempMail = new RecMailList();
        tempMail.Mail = req.Mail;
        BroadcastMsg.Instance.Broadcast<List<MailBean>>(MSG_HUD.REFRESH_MAIL.ToString(), tempMail.Mail);
    }
#endregion

    #region 请求服务器列表

    /// <summary>
    /// 请求服务器列表
    /// 只在初始化的时候调用
    /// </summary>
    public void ReqGetRegServerList(bool oldUser = false)
    {
        // Remembered so the response handler knows whether to pick a server name for an old user.
        this._getServerLstOldUser = oldUser;

        ReqGetRegServerList req = new ReqGetRegServerList();
        req.HttpRequest();
    }

    public void OnGetRegServer(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // The cached list is replaced by the response, then reordered in place below.
        this.RecServerList = msg as RecGetRegSeverList;

        // Cleared so a repeated response rebuilds the id map instead of adding the same ids again.
        this.RecServerIdDict.Clear();



        if (this._getServerLstOldUser)
        {
            // Old users get the name of the last entry in the received list, saved to prefs.
            ProxyUser.Instance.ServerName = this.RecServerList.serverlist[this.RecServerList.serverlist.Count - 1].name;
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.SName.ToString(), ProxyUser.Instance.ServerName, true);
        }

        // Numbers servers from the end of the list: for [A, B, C], C maps to 1, B to 2 and A to 3.
        int realServerId = 0;

        for (int i = this.RecServerList.serverlist.Count - 1; i >= 0; i--)
        {

            realServerId++;

            this.RecServerIdDict.Add(this.RecServerList.serverlist[i].id, realServerId);
        }


        // The first server with status 1 is moved to the front. The numbering above was built
        // before this move, so it is unaffected.
        RegServerInfo maintance = null;

        for (int i = 0; i < this.RecServerList.serverlist.Count; i++)
        {
            if (this.RecServerList.serverlist[i].status == 1)
            {
                maintance = this.RecServerList.serverlist[i];
                break;
            }
                
        }

        if (maintance != null)
        {
            this.RecServerList.serverlist.Remove(maintance);
            this.RecServerList.serverlist.Insert(0, maintance);
        }


        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_SERVER_LIST_SUCCESS.ToString());



    }
    #endregion

    #region 请求最高充值玩家列表
    /// <summary>
    /// Splits the rank-to-name dictionary into two parallel lists, then sorts both by rank
    /// ascending, swapping both lists together so they stay aligned. For ranks 3, 1, 2 with names
    /// c, a, b, the result is 1, 2, 3 with a, b, c. A null MaxPayUser leaves the previous lists as
    /// they were.
    /// </summary>
    public void OnMaxPayUser(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        RecMaxPayUser req = msg as RecMaxPayUser;

        if (req.MaxPayUser == null)
        {
            return;
        }

        this.MaxPayUserList = new List<string>();
        this._maxPayUserMingCiList = new List<int>();

        foreach (var item in req.MaxPayUser)
        {
            this._maxPayUserMingCiList.Add(item.Key);
            this.MaxPayUserList.Add(item.Value);
        }
        string tempS = string.Empty;
        int tempI = 0;
        for (int i = 0; i < this._maxPayUserMingCiList.Count; i++)
        {
            for (int j = i; j < this._maxPayUserMingCiList.Count; j++)
            {
                if (this._maxPayUserMingCiList[i] > this._maxPayUserMingCiList[j])
                {
                    tempI = this._maxPayUserMingCiList[i];
                    this._maxPayUserMingCiList[i] = this._maxPayUserMingCiList[j];
                    this._maxPayUserMingCiList[j] = tempI;

                    tempS = this.MaxPayUserList[i];
                    this.MaxPayUserList[i] = this.MaxPayUserList[j];
                    this.MaxPayUserList[j] = tempS;
                }
            }
        }
        BroadcastMsg.Instance.Broadcast(MSG_HUD.ON_MAX_PAY_USER.ToString());
    }
    #endregion

    #region 绝技
    /// <summary>
    /// Returns the first WuGongData in table order that is both equipped and uses the given skill
    /// id, or null when none match or login data is missing.
    /// </summary>
    public WuGongData GetEquipedWuGongDataBySkillId(int skillId)
    {
        if (Instance.RecLogin == null)
        {
            return null;
        }
        for (int i = 0; i < DataManager.WuGongData.Objects.Count; i++)
        {
            if (Instance.RecLogin.UserInfo.EquipedWuGong.Contains(DataManager.WuGongData.Objects[i].Id) && DataManager.WuGongData.Objects[i].SkillId == skillId)
            {
                return DataManager.WuGongData.Objects[i];
            }  
        }
        return null;
    }
    #endregion

    /// <summary>
    /// bool.Parse accepts the stored "TRUE" and "FALSE" case-insensitively and defaults to "FALSE";
    /// any other stored text would throw a FormatException.
    /// </summary>
    public bool IsReqName()
    {
        return bool.Parse(PlayerPrefsUtil.GetString(PlayerPrefsEnum.IsReqName.ToString(),"FALSE"));
    }

    /// <summary>
    /// Exposes _hasReqServerControl; it is not set by any code in this file.
    /// </summary>
    public bool HasReqServerControl
    {
        get {  return this._hasReqServerControl;}
    }

    /// <summary>
    /// 请求服务器控制接口
    /// </summary>
    public void ReqServerControl()
    {
        // Marks the user as an old-version user (1) when the CurCorrectVersion key is empty or
        // missing. It reads UnityEngine.PlayerPrefs directly, not PlayerPrefsUtil.
        ReqServerControl req = new ReqServerControl();
        req.Channel = CallJavaManager.Instance.GetTDAppChannel();
        req.DeviceId = Common.GetReallyDeviceId();
        string veryOldVersion = UnityEngine.PlayerPrefs.GetString(PlayerPrefsEnum2.CurCorrectVersion.ToString(), string.Empty);
        if (veryOldVersion == string.Empty)
        {
            req.IsOldVersionUser = 1;
        }
        else
        {
            req.IsOldVersionUser = 0;
        }
        req.ReqFailedCallback = this.ReqServerControlFail;
        req.HttpRequest();
    }

    //获取服务器控制信息失败
    public void ReqServerControlFail(int result)
    {
        // The failure result code is ignored; listeners only learn that the control request
        // failed.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REC_SERVER_CONTROL_FAILED.ToString());
    }

    /// <summary>
    /// 获取服务器控制信息
    /// </summary>
    public RecServerControl RecServerControl
    {
        // Lazily creates an empty RecServerControl, so readers get an object even before any
        // response. If the setter stores null, the next read creates a new empty one.
        get
        {
            if (this._recServerControl == null)
            {
                this._recServerControl = new RecServerControl();
            }
            return  this._recServerControl;
        }
        set { _recServerControl = value; }
    }

    /// <summary>
    /// Reports the price, truncated to int, as consumption and turns each RmbRewards entry into a
    /// gain (x as item id, y as count). Any character-fragment reward whose card is not owned with
    /// a value above 0 clears AttachRewardPop in the loop. It then sends the exchange with the
    /// stored discount, doubling and callback.
    /// </summary>
    public void BuyByRmbSuccess(BuyData payItem)
    {
        GameRunningData.Instance.AttachRewardPop = true;

        this.ReqAddConsumption((int)payItem.Price);

        Dictionary<int, int> deductItem = new Dictionary<int, int>();

        Dictionary<int, int> gainItem = new Dictionary<int, int>();

        for (int i = 0; i < RmbRewards.Count; i++)
        {
            // Dictionary.Add throws if RmbRewards lists the same item id twice.
            gainItem.Add((int)RmbRewards[i].x, (int)RmbRewards[i].y);

            if (Common.GetItemType((int)RmbRewards[i].x) == ItemType.CharacterFlagment)
            {
                if (Instance.RecLogin.UserInfo.Cards.ContainsKey((byte)RmbRewards[i].x))
                {
                    if (Instance.RecLogin.UserInfo.Cards[(byte)RmbRewards[i].x] > 0)
                    {
                        continue;
                    }
                }
                GameRunningData.Instance.AttachRewardPop = false;
            }
        }

        this.ReqExchangeItem(deductItem, gainItem, this.RmbDiscount, this.RmbDoubleRate, this.RmbSuccessCallback, null, true);

        // The one-shot purchase settings are reset after being handed to the exchange, so the next
        // purchase starts from defaults.
        this.RmbSuccessCallback = null;

        this.RmbDiscount = 1;

        this.RmbDoubleRate = false;

        BroadcastMsg.Instance.Broadcast(MSG_HUD.BUY_BY_RMB_SUCCESS.ToString());

        this.ReqUploadUserSave(null,null);
    }

    /// <summary>
    /// Resets the same one-shot purchase settings as the success path so a failed purchase cannot
    /// leak them into the next one.
    /// </summary>
    public void BuyByRmbFailed(BuyData payItem)
    {
        GameRunningData.Instance.AttachRewardPop = true;

        HudTips.Instance.PlayTip("购买失败,请重新购买");

        this.RmbSuccessCallback = null;

        this.RmbDiscount = 1;

        this.RmbDoubleRate = false;
    }

    #region 兑换奖励 deductItem gainItem
    /// <summary>
    /// 请求组合兑换奖励
    /// </summary>
    /// <param name="deductItem"></param>
    /// <param name="gainItem"></param>
    public void ReqExchangeItem(Dictionary<int, int> deductItem, Dictionary<int, int> gainItem, float discount = 1, bool doubleRate = false, Callback successCallback = null, Action<int> failedCallback = null, bool attachPop = true)
    {
        // Null dictionaries become empty ones. A discount applies only when 0 ≤ discount < 1 and
        // truncates each cost, e.g. 0.8 × 25 gives 20 and 0.7 × 5 gives 3; any other value leaves
        // costs unchanged. doubleRate doubles each gain, e.g. 10 becomes 20.
        GameRunningData.Instance.AttachRewardPop = attachPop;

        ReqExchangeItem req = new ReqExchangeItem();
        req.DeductItem = deductItem;
        req.GainItem = gainItem;
        if (req.DeductItem == null)
        {
            req.DeductItem = new Dictionary<int, int>();
        }
        if (req.GainItem == null)
        {
            req.GainItem = new Dictionary<int, int>();
        }

        Dictionary<int, int> tempDeductItem = new Dictionary<int, int>();

        if (discount >= 0 && discount < 1)
        {
            foreach (var item in req.DeductItem)
            {
                tempDeductItem.Add(item.Key, (int)(item.Value * discount));
            }
        }
        else
        {
            // Without a discount, the caller's own dictionary object is sent as is, not a copy.
            tempDeductItem = req.DeductItem;
        }

        Dictionary<int, int> tempGainItem = new Dictionary<int, int>();
        if (doubleRate)
        {
            foreach (var item in req.GainItem)
            {
                tempGainItem.Add(item.Key, item.Value * 2);
            }
        }
        else
        {
            tempGainItem = req.GainItem;
        }

        req.DeductItem = tempDeductItem;
        req.GainItem = tempGainItem;
        
        // Callbacks overwrite the request's defaults only when supplied, so null leaves whatever
        // the request object already holds.
        if (successCallback != null)
        {
            req.ReqSuccessCallback = successCallback;
        }
        if (failedCallback != null)
        {
            req.ReqFailedCallback = failedCallback;
        }

        req.HttpRequest();
    }

    public void OnExchangeItem(RecWebBase msg)
    {
        // Restores the reward pop flag before the result check, so it is reset after both success
        // and failure.
        GameRunningData.Instance.AttachRewardPop = true;

        if (msg != null && msg.Result != 0)
        {
            return;
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString());
    }

    #endregion
}
