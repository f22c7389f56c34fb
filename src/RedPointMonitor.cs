/*
 * Decides whether the game UI should show a red-dot notice for each feature by checking the
 * player's saved state against static config tables in DataManager. Top-level checks such as
 * WuGongRedPoint, EquipRedPoint or HuoDongRedPoint fan out to per-item checks and return true on
 * the first match, so later checks are skipped. Most per-item checks first call _refreshUserSave
 * to re-read ProxyUser.Instance.RecLogin into the shared static _userSave, and the PVP checks
 * refresh _pvpInfo the same way. Some checks read device prefs or server-control data instead of
 * the save.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public static class RedPointMonitor
{
    /// <summary>
    /// Scratch flag reused by the inner search in WuGongRedPoint; being static, it is shared by
    /// every call.
    /// </summary>
    private static bool _tempBool;
    /// <summary>
    /// Cached login record, set by the static constructor and replaced by _refreshUserSave, so a
    /// check that skips the refresh reads whatever the last refresh stored.
    /// </summary>
    private static RecLogin _userSave;
    /// <summary>
    /// Cached by _refreshPvpInfo; stays null until RecPVPInfo has been received, and keeps its old
    /// value if RecPVPInfo later becomes null.
    /// </summary>
    private static PVPInfo _pvpInfo;
    /// <summary>
    /// Scratch integer holding the last pref count read by ShareRedPoint or HongBao.
    /// </summary>
    private static int _tempp;

    /// <summary>
    /// Runs on first use of the class, so RecLogin is read at that moment; EquipRedPoint and
    /// BeautyRedPoint iterate _userSave without refreshing it first.
    /// </summary>
    static RedPointMonitor()
    {
        _userSave = ProxyUser.Instance.RecLogin;
    }

    /// <summary>
    /// Card IDs come from the card table, not from the owned cards, so an unowned card is checked
    /// at star 0.
    /// </summary>
    public static bool CardRedPoint()
    {
        foreach(var data in DataManager.CardData.Objects)
        {
            if (CardUpgradeStarRedPoint(data.ID))
				return true;
        }
        return false;
    }

    /// <summary>
    /// Checks in order: a free equip slot, then level or step upgrades of owned skills, then
    /// whether a skill group the player doesn't hold yet can take its first step.
    /// </summary>
    public static bool WuGongRedPoint()
    {
        if (WuGongEquipRedPoint())
            return true;

        // _userSave is current here because WuGongEquipRedPoint has just refreshed it.
        foreach (var data in _userSave.UserInfo.WuGong)
        {
            if (WuGongUpgradeLevelRedPoint(data.Key)
                || WuGongUpgradeStepRedPoint(data.Key))
                return true;
        }

        foreach (var pair in DataManager.WuGongDataDict)
        {
            if (pair.Value != null && pair.Value.Count > 0)
            {
                _tempBool = false;
                foreach (var data in _userSave.UserInfo.WuGong)
                {
                    // IDs are grouped by dividing by 100, so entries such as 1201 and 1205 both
                    // give 12 and count as the same skill; a match only counts if its stored level
                    // is above 0.
                    if (pair.Value[0].Id / 100 == data.Key / 100 && data.Value > 0)
                    {
                        _tempBool = true;
                        break;
                    }
                    
                }
                // For a group held at no positive level, the step check on the group's first entry
                // decides whether its costs are already covered.
                if (!_tempBool && WuGongUpgradeStepRedPoint(pair.Value[0].Id))
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Iterates _userSave without refreshing it, so it uses the record cached by the last refresh
    /// or the static constructor.
    /// </summary>
    public static bool EquipRedPoint()
    {
        foreach (var data in _userSave.UserInfo.Equip)
        {
            if (EquipUpgradeLevelRedPoint(data.Key)
                || EquipUpgradeStepRedPoint(data.Key))
                return true;
        }
        return false;
    }

    /// <summary>
    /// True when either the daily or the weekly PVP award has a reached, unclaimed tier.
    /// </summary>
    public static bool PvpRedPoint()
    {
        if (PvpReceiveDailyAward()
             || PvpReceiveWeeklyAward())
            return true;

        return false;
    }

    /// <summary>
    /// True when attempts remain (dc) or some shop item is affordable with metal.
    /// </summary>
    public static bool Rank3v3RedPoint()
    {
        if (Rank3v3LeftNumRedPoint()
             || Rank3v3StoreRedPoint())
            return true;

        return false;
    }

    /// <summary>
    /// Returns false when the save has no beauty info; otherwise scans every happiness reward of
    /// each known lover, then the meal-time stamina rewards.
    /// </summary>
    public static bool BeautyRedPoint()
    {
        if (_userSave.UserInfo.BeautyInfo == null)
            return false;
        foreach (var data in _userSave.UserInfo.BeautyInfo)
        {
            foreach (var happinessData in DataManager.HappinessData.Objects)
            {
                if (happinessData.LoveId == data.Key
                    && BeautyHappinessRedPoint(data.Key, happinessData.Id))
                    return true;
            }
        }
        if (BeautyTiLiTagRedPoint())
            return true;

        return false;
    }

    /// <summary>
    /// Returns false only when a stamina-refresh row matches the player's VipType and the player is
    /// NoneVip or the ResetCount entry under key 2 is present and 0; in every other case, including
    /// when no row matches, it returns true.
    /// </summary>
    public static bool VIPTiLi()
    {
        _refreshUserSave();
        List<VipRefreshData> vipRefreshData = DataManager.VipRefreshData.Objects;
        for (int i = 0; i < vipRefreshData.Count; i++)
        {
            if (vipRefreshData[i].VipRefreshType == VipRefreshType.TiLiRefresh
                && vipRefreshData[i].VipType == _userSave.UserInfo.VipType)
            {
                if (_userSave.UserInfo.VipType == VipType.NoneVip
                    || (_userSave.UserInfo.ResetCount.ContainsKey(2) && _userSave.UserInfo.ResetCount[2] == 0))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Same result as the parameterless ResourceRedPoint: the EXP or the Silver resource level has
    /// attempts left.
    /// </summary>
    public static bool ResourceStage()
    {
        if (ResourceExperience()
            || ResourceCoin())
            return true;
        return false;
    }

    public static bool HuoDongRedPoint()
    {
        // Short-circuits in this order, so later task types and HongBao aren't evaluated once an
        // earlier one is true.
        return DailyTask(DailyTaskType.MeiRiTask)
            || HongBao()
            || DailyTask(DailyTaskType.RiChangTask)
            || DailyTask(DailyTaskType.XinShouTask)
            || DailyTask(DailyTaskType.ChongZhiTask);
    }

    public static bool PaiHangBangRedPoint()
    {
        // The pref holds a comma-separated list; a null parse result gives true. Example: with
        // Common.DianZanCiShu at 5, a stored list of 3 entries gives true and 5 entries gives
        // false.
        string temp = PlayerPrefsUtil.GetString(PlayerPrefsEnum.DianZanList.ToString(), string.Empty, false, null);
        int[] intArray = Util.GetIntArrayFromString(temp, ',');
        if (intArray == null)
            return true;
        if (intArray.Length >= Common.DianZanCiShu)
            return false;
        else
            return true;
    }

    public static bool ShareRedPoint()
    {
		// A missing pref defaults to 0, so the notice shows until InviteAwards holds a positive
		// count.
		_tempp = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.InviteAwards.ToString(), 0, false, null);
        if (_tempp > 0)
            return false;
        else
            return true;
    }

    public static bool WuGongEquipRedPoint()
    {
        _refreshUserSave();
        // False when the equipped list has reached Common.WuGongEquipMaxCount, or has room but
        // already holds at least as many entries as the player owns; e.g. with a max of 4, 2
        // equipped and 3 owned, it returns true.
        if (_userSave.UserInfo.EquipedWuGong.Count == Common.WuGongEquipMaxCount 
            || (_userSave.UserInfo.EquipedWuGong.Count < Common.WuGongEquipMaxCount && _userSave.UserInfo.EquipedWuGong.Count >= _userSave.UserInfo.WuGong.Count))
            return false;
        else
            return true;
    }

    /// <summary>
    /// Requires the skill to be owned at level 1 or more, a next-level upgrade row, enough silver
    /// for the current level's row, and a level below the skill's UpgradeLvLimit. Example: level 3
    /// with limit 5 looks up rows 3 and 4 and compares silver with row 3's NeedSilverNumber.
    /// </summary>
    public static bool WuGongUpgradeLevelRedPoint(int WuGongId)
    {
        _refreshUserSave();
        if (!_userSave.UserInfo.WuGong.ContainsKey(WuGongId))
            return false;
		int wuGongLevel = _userSave.UserInfo.WuGong[WuGongId];
        if (wuGongLevel <= 0)
            return false;
        int nextLevel = wuGongLevel + 1;
        WuGongUpgradeData data = DataManager.WuGongUpgradeData.GetObject(wuGongLevel, false);
        WuGongUpgradeData data2 = DataManager.WuGongUpgradeData.GetObject(nextLevel, false);
        WuGongData wugongData = DataManager.WuGongData.GetObject(WuGongId);
        if (data2 != null && _userSave.UserInfo.Silver >= data.NeedSilverNumber && wuGongLevel < wugongData.UpgradeLvLimit)
            return true;


        return false;
    }

    /// <summary>
    /// A null next step, or DataManager returning the same object, means no further step. Otherwise
    /// the bag must hold UpgradeStepItemNumber2 of UpgradeStepItemId2, and silver must reach
    /// UpgradeStepItemNumber1, both read from the next step's row.
    /// </summary>
    public static bool WuGongUpgradeStepRedPoint(int WuGongId)
    {
        _refreshUserSave();
        WuGongData cwdata = DataManager.WuGongData.GetObject(WuGongId);
        if (cwdata == null)
            return false;
        WuGongData data2 = DataManager.GetNextStepWuGongData(cwdata);
        if (data2 != null && data2 != cwdata
            && _userSave.UserInfo.Bag.ContainsKey(data2.UpgradeStepItemId2) 
            && _userSave.UserInfo.Bag[data2.UpgradeStepItemId2] >= data2.UpgradeStepItemNumber2
            && _userSave.UserInfo.Silver >= data2.UpgradeStepItemNumber1)
            return true;
        return false;
    }

    /// <summary>
    /// The step check only runs when the level check gives false.
    /// </summary>
    public static bool WuGongUpgradeLvAndStepRedPoint(int WuGongId)
    {
        if (WuGongUpgradeLevelRedPoint(WuGongId))
            return true;
        if (WuGongUpgradeStepRedPoint(WuGongId))
            return true;
        return false;
    }

    /// <summary>
    /// CardFragMentNum is a ';'-separated list indexed by the current star; with "10;20;40" and
    /// star 1, the bag must hold 20 under the card ID, and star 3 or more returns false because no
    /// entry remains.
    /// </summary>
    public static bool CardUpgradeStarRedPoint(int CardId)
    {
		// ID 0 returns before any table lookup.
		if (CardId == 0)
			return false;
        _refreshUserSave();

        CardData cdata = DataManager.CardData.GetObject(CardId);
        string[] FragMentNum = cdata.CardFragMentNum.Split(';');
        int star = 0;
        // Owned stars are keyed by the ID cast to byte, while the bag below uses the full int ID.
        if (_userSave.UserInfo.Cards.ContainsKey((byte)CardId))
            star = _userSave.UserInfo.Cards[(byte)CardId];
        int requiredInt = 0;
        if (FragMentNum.Length >= star + 1)
            requiredInt = int.Parse(FragMentNum[star]);
        else
            return false;
        if (_userSave.UserInfo.Bag.ContainsKey(CardId) && _userSave.UserInfo.Bag[CardId] >= requiredInt)
            return true;
        return false;
    }

    /// <summary>
    /// Needs a table row for the next level, enough silver for that row, and an equipment level
    /// below the player's own level; e.g. equipment level 9 at player level 10 checks row 10.
    /// </summary>
    public static bool EquipUpgradeLevelRedPoint(int EquipId)
    {
        _refreshUserSave();
        if (_userSave.UserInfo.Equip.ContainsKey(EquipId))
        {
            int equiplevel = _userSave.UserInfo.Equip[EquipId];
			int nextLevel = equiplevel + 1;
			EquipUpgradeData data = null;
            data = DataManager.EquipUpgradeData.GetObject(nextLevel, false);
            if (data != null && _userSave.UserInfo.Silver >= data.NeedSilverNumber
                && equiplevel < _userSave.UserInfo.Lv)
                return true;
            else
                return false;

        }
        return false;
    }

    public static bool EquipUpgradeStepRedPoint(int EquipId)
    {
        _refreshUserSave();
        // EquipId + 1 is taken as the next step; the cost comes from the current row, and the next
        // row only has to exist.
        int NextId = EquipId + 1;

        EquipData edata = DataManager.EquipData.GetObject(EquipId);
        EquipData edata2 = DataManager.EquipData.GetObject(NextId);
        if (edata2 != null && _userSave.UserInfo.Bag.ContainsKey(edata.UpgradeStepItemId)
            && _userSave.UserInfo.Bag[edata.UpgradeStepItemId] >= edata.UpgradeStepItemNumber
            && _userSave.UserInfo.Silver >= edata.StepGoldCost)
            return true;
        return false;
    }

    /// <summary>
    /// The step check only runs when the level check gives false.
    /// </summary>
    public static bool EquipUpgradeLvAndStepRedPoint(int EquipId)
    {
        if (EquipUpgradeLevelRedPoint(EquipId))
            return true;
        if (EquipUpgradeStepRedPoint(EquipId))
            return true;
        return false;
    }

    /// <summary>
    /// Daily tiers are rows with AwardType 1; a tier qualifies once the daily count dc reaches its
    /// Num and its ID is missing from flag or flagged 0. False while no PVP info has been received.
    /// </summary>
    public static bool PvpReceiveDailyAward()
    {
        _refreshPvpInfo();
        List<PVPAwardsData> datas = DataManager.PVPAwardsData.Objects;
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].AwardType == 1 && _pvpInfo != null && _pvpInfo.dc >= datas[i].Num)
            {
                if (!_pvpInfo.flag.ContainsKey(datas[i].ID) || _pvpInfo.flag[datas[i].ID] == 0)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same rule as the daily check, using AwardType 2 and the weekly count wc.
    /// </summary>
    public static bool PvpReceiveWeeklyAward()
    {
        _refreshPvpInfo();
        List<PVPAwardsData> datas = DataManager.PVPAwardsData.Objects;
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].AwardType == 2 && _pvpInfo != null && _pvpInfo.wc >= datas[i].Num)
            {
                if (!_pvpInfo.flag.ContainsKey(datas[i].ID) || _pvpInfo.flag[datas[i].ID] == 0)
                    return true;
            }
        }
        return false;
    }

    public static bool Rank3v3LeftNumRedPoint()
    {
        return ProxyUser.Instance.RecGetUserIntegralData.info.dc > 0 ? true : false;
    }

    public static bool Rank3v3StoreRedPoint()
    {
        // True if any shop row's Price is at most the metal in the integral data.
        List<ShopData> datas = DataManager.ShopData.Objects;
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].Price <= ProxyUser.Instance.RecGetUserIntegralData.info.metal)
                return true;
        }
        return false;
    }

    public static bool BeautyHappinessLoverRedPoint(int LoveID)
    {
        List<HappinessData> datas = DataManager.HappinessData.Objects;
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].LoveId == LoveID && BeautyHappinessRedPoint(LoveID, datas[i].Id))
                return true;
        }
        return false;
    }

    /// <summary>
    /// False when there is no beauty info, the lover is unknown, the reward ID is already in
    /// ReceivedRewards, or the reward's MinHappiness is 0; otherwise true once Happiness reaches
    /// MinHappiness, e.g. 120 against 100.
    /// </summary>
    public static bool BeautyHappinessRedPoint(int LoveID, int HappinessAwardId)
    {
        _refreshUserSave();
        if(_userSave.UserInfo.BeautyInfo == null
            || !_userSave.UserInfo.BeautyInfo.ContainsKey(LoveID) 
            || _userSave.UserInfo.BeautyInfo[LoveID].ReceivedRewards.Contains(HappinessAwardId)
            || DataManager.HappinessData.GetObject(HappinessAwardId).MinHappiness == 0)
            return false;
        
        if (_userSave.UserInfo.BeautyInfo[LoveID].Happiness >= DataManager.HappinessData.GetObject(HappinessAwardId).MinHappiness)
            return true;
        else
            return false;
    }

    public static bool BeautyTiLiTagRedPoint()
    {
        // Tries each meal type from 0 up to, but not including, NullTile.
        for (int i = 0; i < (int)TiLiReceiveType.NullTile; i++)
        {
            if (BeautyTiLiMealRedPoint(i))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Already-received meal types return false; otherwise the server hour must fall inside that
    /// meal's inclusive start and end hours from static data, e.g. start 11 and end 13 accept 11:00
    /// through 13:59.
    /// </summary>
    public static bool BeautyTiLiMealRedPoint(int ReceiveTiLiType)
    {
        _refreshUserSave();
        DateTime now = ServerTime.Instance.GetTime();
        if (_userSave.UserInfo.BeautyReceivedTiLi.Contains(ReceiveTiLiType))
            return false;
        switch (ReceiveTiLiType)
        {
            case (int)TiLiReceiveType.Breakfast:
                if (now.Hour >= Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_START_TIME_1)
                    && now.Hour <= Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_END_TIME_1)  )
                    return true;
                break;
            case (int)TiLiReceiveType.Lunch:
                if (now.Hour >= Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_START_TIME_2)
                    && now.Hour <= Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_END_TIME_2) )
                    return true;
                break;
            case (int)TiLiReceiveType.Dinner:
                if (now.Hour >= Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_START_TIME_3)
                    && now.Hour <= Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_END_TIME_3) )
                    return true;
                break;
            default:
                return false;
        }
        return false;
    }

    public static bool ResourceRedPoint()
    {
        if (ResourceRedPoint(ResourceLevelType.EXP))
            return true;
        if (ResourceRedPoint(ResourceLevelType.Silver))
            return true;
        return false;
    }

    public static bool ResourceRedPoint(ResourceLevelType leveltype)
    {
        // True if any entry of the requested type in the server resource info has leftnum above 0.
        RecResourceLevelInfo resourceLevelInfo = WebServerMonitor.Instance.GetResourceLevelInfo();
        for (int i = 0; i < resourceLevelInfo.info.Count; i++)
        {
            if (resourceLevelInfo.info[i].type == (int)leveltype && resourceLevelInfo.info[i].leftnum > 0)
                return true;
        }
        return false;
    }

    public static bool ResourceExperience()
    {
        return ResourceRedPoint(ResourceLevelType.EXP);
    }

    public static bool ResourceCoin()
    {
        return ResourceRedPoint(ResourceLevelType.Silver);
    }

    /// <summary>
    /// The XinShouTask and ChongZhiTask types return false early when their show flags are off. A
    /// task counts when it has the given type, PassDate accepts it, its statistic reaches
    /// AchieveValue1, and it isn't finished yet.
    /// </summary>
    public static bool DailyTask(DailyTaskType dailyTaskType)
    {
        if (dailyTaskType == DailyTaskType.XinShouTask)
        {
            if (!Common.ShowXingShouTaskFlag())
                return false;
        }
		if (dailyTaskType == DailyTaskType.ChongZhiTask)
		{
			if(Common.ShowChongZhiTaskFlag() == false)
				return false;
		}

		foreach(var data in DataManager.DailyTaskData.Objects){
			if(data.DailyTaskType == dailyTaskType 
			   && TaskManager.Instance.PassDate(data)
			   && ProxyUser.Instance.UserStatistics.GetStatistics(data) >= data.AchieveValue1
			   && !ProxyUser.Instance.IsFinishDailyTask(data))
				return true;
		}

		// MeiRiTask also counts any activity box whose NeedValue the player's ActiveValue has
		// reached and whose ID isn't in HasFinishBoxRewardIds; this reads RecLogin directly, not
		// _userSave.
		if(dailyTaskType == DailyTaskType.MeiRiTask)
		{
			List<int> rewarded = ProxyUser.Instance.RecLogin.UserInfo.HasFinishBoxRewardIds;
			foreach(var data in DataManager.DailyTaskAchieveValueData.Objects)
			{
				if(!rewarded.Contains(data.Id) && data.NeedValue <= ProxyUser.Instance.RecLogin.UserInfo.ActiveValue)
					return true;
			}
		}

        return false;
    }


    public static bool HongBao()
    {
        // ZCMCount indexes the server's RedPacket list; e.g. with 3 packets and a count of 1,
        // packet 1's Cost is compared with Gold, and a count of 3 returns false.
        _tempp = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ZCMCount.ToString(), 0, false, null);
        if (ProxyUser.Instance.RecServerControl == null)
            return false;
        if (!Common.IsOpenHongBao() || ProxyUser.Instance.RecServerControl.RedPacket.Count <= _tempp)
            return false;
        if (ProxyUser.Instance.RecLogin.UserInfo.Gold < ProxyUser.Instance.RecServerControl.RedPacket[_tempp].Cost)
            return false;
        return true;
    }


    /// <summary>
    /// True only when every entry is covered: Gold, Silver and Exp keys compare with the matching
    /// currency, any other key with the bag count, where a missing bag entry fails. An empty
    /// dictionary gives true; a null _userSave gives false.
    /// </summary>
    private static bool _itemsEnough(Dictionary<int, int> Items)
    {
        if (_userSave != null)
        {
            foreach (var pair in Items)
            {
                switch (pair.Key)
                {
                    case (int)ItemType.Gold:
                        if (_userSave.UserInfo.Gold < pair.Value)
                            return false;
                        break;
                    case (int)ItemType.Silver:
                        if (_userSave.UserInfo.Silver < pair.Value)
                            return false;
                        break;
                    case (int)ItemType.Exp:
                        if (_userSave.UserInfo.Exp < pair.Value)
                            return false;
                        break;
                    default:
                        if (!_userSave.UserInfo.Bag.ContainsKey(pair.Key)
                            || _userSave.UserInfo.Bag[pair.Key] < pair.Value)
                        {
                            return false;
                        }
                        break;
                }
            }
            return true;
        }
        return false;
    }

    private static void _refreshUserSave()
    {
        _userSave = ProxyUser.Instance.RecLogin;
    }

    /// <summary>
    /// Keeps the previous _pvpInfo when no PVP record is present.
    /// </summary>
    private static void _refreshPvpInfo()
    {
        if (ProxyUser.Instance.RecPVPInfo != null)
        {
            _pvpInfo = ProxyUser.Instance.RecPVPInfo.pvpinfo;
        }
    }
}
