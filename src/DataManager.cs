/*
 * Serves the game's configuration tables. Each table is read once from CSV text and kept in a
 * static field until it is replaced. On first read, every table property checks
 * ConfigManager.Instance.UseLocalData: when it is set, the text comes from a TextAsset under
 * Resources "Data/"; otherwise the same-named asset is loaded from the Data asset bundle through
 * AssetBundleManager. The text is then parsed into a CsvData keyed by a named column. Lookup
 * methods scan a table's Objects list, or a filtered list cached from it, to find rows by type, id
 * or score range. Attack/defence factors and level spawners are reparsed on every call. Derived
 * groupings such as the paragraph, shop, award and WuGong lists are built once and never rebuilt.
 */
using System;
using System.Net.Cache;
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public static class DataManager
{
    /// <summary>
    /// Pattern shared by every table property: the backing field starts null, the first get fills
    /// it, and later gets return that same CsvData instance. Nothing here locks, so the null check
    /// and assignment assume a single reading thread. The key column here is "FromId" rather than
    /// "Id", as it is for the other two upgrade tables.
    /// </summary>
    static CsvData<WeaponUpgrades> _weaponUpgrades = null;
    /// <summary>
    /// Gets the weapon upgrades.
    /// </summary>
    /// <value>The weapon upgrades.</value>
    public static CsvData<WeaponUpgrades> WeaponUpgrades
    {
        get
        {
            if (_weaponUpgrades == null)
            {
                // The flag is consulted only while a table is still null, so changing UseLocalData
                // afterwards does not reload tables that were already parsed.
                if (ConfigManager.Instance.UseLocalData)
                {
                    // Local mode loads by Resources path "Data/<name>"; the bundle branch below
                    // uses the bare asset name with AssetType.Data.
                    _weaponUpgrades = new CsvData<WeaponUpgrades>(Resources.Load<TextAsset>("Data/WeaponUpgrades").text, "FromId", 3);
                }
                else
                {
                    // In bundle mode the getter calls AssetBundleManager.Load without opening the
                    // Data bundle itself, so a first read depends on that bundle being open at
                    // that moment. GetAttackDefenceFactor and GetLevelSpawners call UnLoad on it
                    // after their own reads.
                    _weaponUpgrades = new CsvData<WeaponUpgrades>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "WeaponUpgrades").text, "FromId", 3);
                }
            }
            return _weaponUpgrades;
        }
    }

    /// <summary>
    /// Same lazy load as WeaponUpgrades, also keyed by "FromId", reading the HeroUpgrades asset
    /// from whichever source is active.
    /// </summary>
    static CsvData<HeroUpgrades> _heroUpgrades = null;
    /// <summary>
    /// Gets the hero upgrades.
    /// </summary>
    /// <value>The hero upgrades.</value>
    public static CsvData<HeroUpgrades> HeroUpgrades
    {
        get
        {
            if (_heroUpgrades == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _heroUpgrades = new CsvData<HeroUpgrades>(Resources.Load<TextAsset>("Data/HeroUpgrades").text, "FromId", 3);
                }
                else
                {
                    _heroUpgrades = new CsvData<HeroUpgrades>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "HeroUpgrades").text, "FromId", 3);
                }
            }
            return _heroUpgrades;
        }
    }

    static CsvData<MechUpgrades> _mechUpgrades = null;
    /// <summary>
    /// Gets the mech upgrades.
    /// </summary>
    /// <value>The mech upgrades.</value>
    public static CsvData<MechUpgrades> MechUpgrades
    {
        get
        {
            if (_mechUpgrades == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _mechUpgrades = new CsvData<MechUpgrades>(Resources.Load<TextAsset>("Data/MechUpgrades").text, "FromId", 3);
                }
                else
                {
                    _mechUpgrades = new CsvData<MechUpgrades>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "MechUpgrades").text, "FromId", 3);
                }
            }
            return _mechUpgrades;
        }
    }

    /// <summary>
    /// Keyed by "Id". The asset read is HeroData even though the property is Heroes, so renaming
    /// the property does not change which asset loads.
    /// </summary>
    static CsvData<HeroData> _heroes = null;
    /// <summary>
    /// Gets the heros.
    /// </summary>
    /// <value>The heros.</value>
    public static CsvData<HeroData> Heroes
    {
        get
        {
            if (_heroes == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _heroes = new CsvData<HeroData>(Resources.Load<TextAsset>("Data/HeroData").text, "Id", 3);
                }
                else
                {
                    _heroes = new CsvData<HeroData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "HeroData").text, "Id", 3);
                }
            }
            return _heroes;
        }
    }

    static CsvData<HeroSkillData> _heroSkillData = null;
    /// <summary>
    /// Gets the hero skill data.
    /// </summary>
    /// <value>The hero skill data.</value>
    public static CsvData<HeroSkillData> HeroSkillData
    {
        get
        {
            if (_heroSkillData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _heroSkillData = new CsvData<HeroSkillData>(Resources.Load<TextAsset>("Data/HeroSkillData").text, "Id", 3);
                }
                else
                {
                    _heroSkillData = new CsvData<HeroSkillData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "HeroSkillData").text, "Id", 3);
                }
            }
            return _heroSkillData;
        }
    }

    static CsvData<MechData> _mechs = null;
    /// <summary>
    /// Gets the mechs.
    /// </summary>
    /// <value>The mechs.</value>
    public static CsvData<MechData> Mechs
    {
        get
        {
            if (_mechs == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _mechs = new CsvData<MechData>(Resources.Load<TextAsset>("Data/MechData").text, "Id", 3);
                }
                else
                {
                    _mechs = new CsvData<MechData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "MechData").text, "Id", 3);
                }
            }
            return _mechs;
        }
    }


    //玩家名
    static CsvData<PlayerNameData> _playerNames = null;
    /// <summary>
    /// Gets the player names.
    /// </summary>
    /// <value>The player names.</value>
    public static CsvData<PlayerNameData> PlayerNames
    {
        get
        {
            if (_playerNames == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _playerNames = new CsvData<PlayerNameData>(Resources.Load<TextAsset>("Data/PlayerNameData").text, "Id", 3);
                }
                else
                {
                    _playerNames = new CsvData<PlayerNameData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "PlayerNameData").text, "Id", 3);
                }
            }
            return _playerNames;
        }
    }

    /// <summary>
    /// Builds a name from two rows drawn independently: Name from one and Name2 from another, so
    /// both parts can come from the same row. Integer UnityEngine.Random.Range excludes its upper
    /// bound, so indices run from 0 to Count - 1. With 10 rows, draws of 3 and 7 give
    /// Objects[3].Name + Objects[7].Name2. With no rows, both indices are 0 and the list indexer
    /// throws.
    /// </summary>
    public static string RandomPlayerName()
    {
        int nameIndex = UnityEngine.Random.Range(0, PlayerNames.Objects.Count);
        int name2Index = UnityEngine.Random.Range(0, PlayerNames.Objects.Count);

        string result = PlayerNames.Objects[nameIndex].Name + PlayerNames.Objects[name2Index].Name2;

        return result;
    }

    static CsvData<ZombieData> _zombies = null;
    /// <summary>
    /// Gets the zombies.
    /// </summary>
    /// <value>The zombies.</value>
    public static CsvData<ZombieData> Zombies
    {
        get
        {
            if (_zombies == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _zombies = new CsvData<ZombieData>(Resources.Load<TextAsset>("Data/ZombieData").text, "Id", 3);
                }
                else
                {
                    _zombies = new CsvData<ZombieData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "ZombieData").text, "Id", 3);
                }
            }
            return _zombies;
        }
    }

    static CsvData<StateData> _states = null;
    /// <summary>
    /// Gets the states.
    /// </summary>
    /// <value>The states.</value>
    public static CsvData<StateData> States
    {
        get
        {
            if (_states == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _states = new CsvData<StateData>(Resources.Load<TextAsset>("Data/StateData").text, "Id", 3);
                }
                else
                {
                    _states = new CsvData<StateData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "StateData").text, "Id", 3);
                }
            }
            return _states;
        }
    }

    /// <summary>
    /// Exposed as StatesTriggers and backed by the StateTriggerData asset; code reading it must use
    /// the property name exactly as declared.
    /// </summary>
    static CsvData<StateTriggerData> _stateTriggers = null;
    /// <summary>
    /// Gets the state triggers.
    /// </summary>
    /// <value>The state triggers.</value>
    public static CsvData<StateTriggerData> StatesTriggers
    {
        get
        {
            if (_stateTriggers == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _stateTriggers = new CsvData<StateTriggerData>(Resources.Load<TextAsset>("Data/StateTriggerData").text, "Id", 3);
                }
                else
                {
                    _stateTriggers = new CsvData<StateTriggerData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "StateTriggerData").text, "Id", 3);
                }
            }
            return _stateTriggers;
        }
    }

    static CsvData<ZombieSkillData> _zombieSkills = null;
    /// <summary>
    /// Gets the zombie skills.
    /// </summary>
    /// <value>The zombie skills.</value>
    public static CsvData<ZombieSkillData> ZombieSkills
    {
        get
        {
            if (_zombieSkills == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _zombieSkills = new CsvData<ZombieSkillData>(Resources.Load<TextAsset>("Data/ZombieSkillData").text, "Id", 3);
                }
                else
                {
                    _zombieSkills = new CsvData<ZombieSkillData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "ZombieSkillData").text, "Id", 3);
                }
            }
            return _zombieSkills;
        }
    }

    static CsvData<GloryData> _glorys = null;
    /// <summary>
    /// Gets the glorys.
    /// </summary>
    /// <value>The glorys.</value>
    public static CsvData<GloryData> Glorys
    {
        get
        {
            if (_glorys == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _glorys = new CsvData<GloryData>(Resources.Load<TextAsset>("Data/GloryData").text, "Id", 3);
                }
                else
                {
                    _glorys = new CsvData<GloryData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "GloryData").text, "Id", 3);
                }
            }
            return _glorys;
        }
    }

    /// <summary>
    /// 成就
    /// </summary>
    static CsvData<AchievementData> _achievements = null;
    public static CsvData<AchievementData> Achievements
    {
        get
        {
            if (_achievements == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _achievements = new CsvData<AchievementData>(Resources.Load<TextAsset>("Data/AchievementData").text, "Id", 3);
                }
                else
                {
                    _achievements = new CsvData<AchievementData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "AchievementData").text, "Id", 3);
                }
            }
            return _achievements;
        }
    }

    /// <summary>
    /// 购买
    /// </summary>
    static CsvData<BuyData> _buyData = null;
    /// <summary>
    /// Read by GetBuyDataByID, which filters this table by platform as well as by Id.
    /// </summary>
    public static CsvData<BuyData> BuyData
    {
        get
        {
            if (_buyData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _buyData = new CsvData<BuyData>(Resources.Load<TextAsset>("Data/BuyData").text, "Id", 3);
                }
                else
                {
                    _buyData = new CsvData<BuyData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "BuyData").text, "Id", 3);
                }
            }
            return _buyData;
        }
    }

    /// <summary>
    /// 礼包
    /// </summary>
    static CsvData<GiftBagData> _giftBagData = null;
    /// <summary>
    /// Source for GetGiftBagData. That method rescans every row on each call instead of caching
    /// results per gift bag type.
    /// </summary>
    public static CsvData<GiftBagData> GiftBagData
    {
        get
        {
            if (_giftBagData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _giftBagData = new CsvData<GiftBagData>(Resources.Load<TextAsset>("Data/GiftBagData").text, "Id", 3);
                }
                else
                {
                    _giftBagData = new CsvData<GiftBagData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "GiftBagData").text, "Id", 3);
                }
            }
            return _giftBagData;
        }
    }

    /// <summary>
    /// Returns gift bags of one type in table order, optionally narrowed twice. rewardItems is kept
    /// parallel to giftBagDatas, index for index, because the second filter needs each kept bag's
    /// parsed rewards; any code adding to one list must add to the other. Rewards come from
    /// Common.GetRewardItemsByStr as Vector2 entries whose x is read as an item id.
    /// </summary>
    public static List<GiftBagData> GetGiftBagData(GiftBagType giftBagType, bool onlyContainChar = false, bool onlyNoZhaoMu = false)
    {
        List<GiftBagData> giftBagDatas = new List<GiftBagData>();
        List<List<Vector2>> rewardItems = new List<List<Vector2>>();
        foreach (GiftBagData _giftBagData in GiftBagData.Objects)
        {
            if (_giftBagData.GiftBagType == giftBagType)
            {
                List<Vector2> _rewards = Common.GetRewardItemsByStr(_giftBagData.Reward);
                // With onlyContainChar, a bag survives only if at least one reward's item type is
                // CharacterFlagment; bags whose parsed rewards are null or empty are skipped
                // outright. Example: rewards with x of 1001 and 2001, where only 2001 maps to
                // CharacterFlagment, keep the bag once.
                if (onlyContainChar)
                {
                    if (_rewards == null || _rewards.Count == 0)
                    {
                        continue;
                    }
                    else
                    {
                        for (int i = 0; i < _rewards.Count; i++)
                        {
                            if (Common.GetItemType((int)_rewards[i].x) == ItemType.CharacterFlagment)
                            {
                                rewardItems.Add(_rewards);
                                giftBagDatas.Add(_giftBagData);
                                // The break stops a bag from being added once per qualifying
                                // reward.
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Without the character filter, every bag of the type is kept, whatever
                    // GetRewardItemsByStr returned for it.
                    rewardItems.Add(_rewards);
                    giftBagDatas.Add(_giftBagData);
                }
            }
        }

        // onlyNoZhaoMu drops a bag when the x of its first reward (index 0), cast to byte, is a
        // key in the logged-in user's Cards with a count above zero. Only that first reward is
        // tested, whatever its type. When RecLogin is null, no bag is dropped and every bag passes
        // through.
        if (onlyNoZhaoMu)
        {
            List<GiftBagData> needDatas = new List<GiftBagData>();
            for (int i = 0; i < giftBagDatas.Count; i++)
            {
                if (ProxyUser.Instance.RecLogin != null)
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((byte)rewardItems[i][0].x))
                    {
                        if (ProxyUser.Instance.RecLogin.UserInfo.Cards[(byte)(rewardItems[i][0].x)] > 0)
                        {
                            continue;
                        }
                    }
                }
                needDatas.Add(giftBagDatas[i]);
            }
            giftBagDatas = needDatas;
        }

        return giftBagDatas;
    }

    /// <summary>
    /// 抽卡
    /// </summary>
    static CsvData<LotteryData> _lotteryData = null;
    public static CsvData<LotteryData> LotteryData
    {
        get
        {
            if (_lotteryData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _lotteryData = new CsvData<LotteryData>(Resources.Load<TextAsset>("Data/LotteryData").text, "Id", 3);
                }
                else
                {
                    _lotteryData = new CsvData<LotteryData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "LotteryData").text, "Id", 3);
                }
            }
            return _lotteryData;
        }
    }

    /// <summary>
    /// 根据id获取一组抽卡数据
    /// </summary>
    public static List<LotteryData> GetLotteryData(int lotteryId)
    {
        // Collects every row sharing the group id, in table order. Several rows may share one
        // LotteryId, and an unknown id yields an empty list rather than null.
        List<LotteryData> tempLotteryData = new List<LotteryData>();
        foreach (LotteryData _lotteryData in LotteryData.Objects)
        {
            if (_lotteryData.LotteryId == lotteryId)
            {
                tempLotteryData.Add(_lotteryData);
            }
        }
        return tempLotteryData;
    }

    /// <summary>
    /// Vip刷新
    /// </summary>
    static CsvData<VipRefreshData> _vipRefreshData = null;
    public static CsvData<VipRefreshData> VipRefreshData
    {
        get
        {
            if (_vipRefreshData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _vipRefreshData = new CsvData<VipRefreshData>(Resources.Load<TextAsset>("Data/VipRefreshData").text, "Id", 3);
                }
                else
                {
                    _vipRefreshData = new CsvData<VipRefreshData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "VipRefreshData").text, "Id", 3);
                }
            }
            return _vipRefreshData;
        }
    }

    /// <summary>
    /// 获取相同VipRefreshType不同VipType的VipRefreshData数据
    /// </summary>
    public static Dictionary<VipType, VipRefreshData> GetVipRefreshData(VipRefreshType vipRefreshType)
    {
        // Indexes one refresh type's rows by VipType. Dictionary.Add throws ArgumentException if
        // two rows of the same VipRefreshType share a VipType, so each VipType may appear at most
        // once per refresh type. A refresh type with no rows gives an empty dictionary.
        Dictionary<VipType, VipRefreshData> tempVipRefreshDatas = new Dictionary<VipType, VipRefreshData>();
        foreach (VipRefreshData _vipRefreshData in VipRefreshData.Objects)
        {
            if (_vipRefreshData.VipRefreshType == vipRefreshType)
            {
                tempVipRefreshDatas.Add(_vipRefreshData.VipType, _vipRefreshData);
            }
        }
        return tempVipRefreshDatas;
    }

    /// <summary>
    /// 系统解锁
    /// </summary>
    static CsvData<SystemData> _systemData = null;
    public static CsvData<SystemData> SystemData
    {
        get
        {
            if (_systemData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _systemData = new CsvData<SystemData>(Resources.Load<TextAsset>("Data/SystemData").text, "Id", 3);
                }
                else
                {
                    _systemData = new CsvData<SystemData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "SystemData").text, "Id", 3);
                }
            }
            return _systemData;
        }
    }

    /// <summary>
    /// 根据系统类型获取系统解锁数据
    /// </summary>
    public static SystemData GetSystemData(SystemType systemType)
    {
        // Returns the first row with this SystemType in table order, or null when none exists, so
        // callers must check before reading unlock fields.
        foreach (SystemData _systemData in SystemData.Objects)
        {
            if (_systemData.SystemType == systemType)
            {
                return _systemData;
            }
        }
        return null;
    }

    /// <summary>
    /// 新手引导
    /// </summary>
    static CsvData<GuideData> _guideData = null;
    public static CsvData<GuideData> GuideData
    {
        get
        {
            if (_guideData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _guideData = new CsvData<GuideData>(Resources.Load<TextAsset>("Data/GuideData").text, "Id", 3);
                }
                else
                {
                    _guideData = new CsvData<GuideData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "GuideData").text, "Id", 3);
                }
            }
            return _guideData;
        }
    }

    /// <summary>
    /// 根据引导Id获取所有引导数据
    /// </summary>
    public static List<GuideData> GetGuideDatasByGuideId(int guideId)
    {
        // Returns every step of one guide in CSV row order. The method itself does not sort, so
        // step order is whatever order the table lists.
        List<GuideData> guideDatas = new List<GuideData>();
        foreach (GuideData _guideData in GuideData.Objects)
        {
            if (_guideData.GuideId == guideId)
            {
                guideDatas.Add(_guideData);
            }
        }
        return guideDatas;
    }

    /// <summary>
    /// 聊天
    /// </summary>
    static CsvData<TalkingData> _talkingData = null;
    public static CsvData<TalkingData> TalkingData
    {
        get
        {
            if (_talkingData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _talkingData = new CsvData<TalkingData>(Resources.Load<TextAsset>("Data/TalkingData").text, "Id", 3);
                }
                else
                {
                    _talkingData = new CsvData<TalkingData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "TalkingData").text, "Id", 3);
                }
            }
            return _talkingData;
        }
    }

    public static TalkingData GetTalkingData(TalkingDataEvent type)
    {
        // Matches on the enum member's name via ToString, so the EventName column must spell the
        // TalkingDataEvent member exactly, including case. Renaming an enum member makes this
        // return null for it.
        foreach (TalkingData _talkingData in TalkingData.Objects)
        {
            if (_talkingData.EventName == type.ToString())
            {
                return _talkingData;
            }
        }
        return null;
    }

    static CsvData<LevelData> _levels = null;
    /// <summary>
    /// 普通关卡
    /// </summary>
    /// <value>The levels.</value>
    public static CsvData<LevelData> Levels
    {
        get
        {
            if (_levels == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _levels = new CsvData<LevelData>(Resources.Load<TextAsset>("Data/LevelData").text, "Id", 3);
                }
                else
                {
                    _levels = new CsvData<LevelData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "LevelData").text, "Id", 3);
                }
            }
            return _levels;
        }
    }

    static CsvData<LevelRewardData> _levelRewards = null;
    /// <summary>
    /// Gets the level rewards.
    /// </summary>
    /// <value>The level rewards.</value>
    public static CsvData<LevelRewardData> LevelRewads
    {
        get
        {
            if (_levelRewards == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _levelRewards = new CsvData<LevelRewardData>(Resources.Load<TextAsset>("Data/LevelRewardData").text, "Id", 3);
                }
                else
                {
                    _levelRewards = new CsvData<LevelRewardData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "LevelRewardData").text, "Id", 3);
                }
            }
            return _levelRewards;
        }
    }

    /// <summary>
    /// 每日任务
    /// </summary>
    static CsvData<DailyTaskData> _dailyTaskData = null;
    public static CsvData<DailyTaskData> DailyTaskData
    {
        get
        {
            if (_dailyTaskData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _dailyTaskData = new CsvData<DailyTaskData>(Resources.Load<TextAsset>("Data/DailyTaskData").text, "Id", 3);
                }
                else
                {
                    _dailyTaskData = new CsvData<DailyTaskData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "DailyTaskData").text, "Id", 3);
                }
            }
            return _dailyTaskData;
        }
    }

    /// <summary>
    /// Returns the first row whose Id matches, or null; unlike the list overload of
    /// GetDailyTaskDataById, it stops at the first hit.
    /// </summary>
    public static DailyTaskData GetOneDailyTaskData(int id)
    {
        foreach (DailyTaskData _dailyTaskData in DailyTaskData.Objects)
        {
            if (_dailyTaskData.Id == id)
            {
                return _dailyTaskData;
            }
        }
        return null;
    }
    /// <summary>
    /// 根据id获取每日任务
    /// </summary>
    public static List<DailyTaskData> GetDailyTaskDataById(int id)
    {
        // Gathers every row with this Id instead of stopping at the first. The list holds as many
        // rows as the table repeats that Id, and is empty for an unknown Id.
        List<DailyTaskData> tempDailyTaskData = new List<DailyTaskData>();
        foreach (DailyTaskData _dailyTaskData in DailyTaskData.Objects)
        {
            if (_dailyTaskData.Id == id)
            {
                tempDailyTaskData.Add(_dailyTaskData);
            }
        }
        return tempDailyTaskData;
    }

    /// <summary>
    /// 根据id获取每日任务
    /// </summary>
    public static DailyTaskData GetDailyTaskDataById(int id, TaskAchieveType type, int param2, int param1 = -1)
    {
        // Narrows by Id, achieve type and AchieveValue2, then treats param1 as optional: the
        // default -1 accepts any AchieveValue1, and any other value must match exactly. Example:
        // (5, type, 10) returns the first row with Id 5, that type and AchieveValue2 10; passing
        // param1 3 also requires AchieveValue1 3. Passing -1 explicitly therefore cannot single
        // out rows whose AchieveValue1 is -1.
        foreach (DailyTaskData _dailyTaskData in DailyTaskData.Objects)
        {
            if (_dailyTaskData.Id == id && _dailyTaskData.TaskAchieveType == type && _dailyTaskData.AchieveValue2 == param2)
            {
                if (_dailyTaskData.AchieveValue1 == param1 || param1 == -1)
                {
                    return _dailyTaskData;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 每日任务目标完成为的对应值
    /// </summary>
    static CsvData<DailyTaskAchieveValueData> _dailyTaskAchieveValueData = null;
    public static CsvData<DailyTaskAchieveValueData> DailyTaskAchieveValueData
    {
        get
        {
            if (_dailyTaskAchieveValueData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _dailyTaskAchieveValueData = new CsvData<DailyTaskAchieveValueData>(Resources.Load<TextAsset>("Data/DailyTaskAchieveValueData").text, "Id", 3);
                }
                else
                {
                    _dailyTaskAchieveValueData = new CsvData<DailyTaskAchieveValueData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "DailyTaskAchieveValueData").text, "Id", 3);
                }
            }
            return _dailyTaskAchieveValueData;
        }
    }

    /// <summary>
    /// 全局街景
    /// </summary>
    static CsvData<StreetData> _streetDatas = null;
    public static CsvData<StreetData> StreetDatas
    {
        get
        {
            if (_streetDatas == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _streetDatas = new CsvData<StreetData>(Resources.Load<TextAsset>("Data/StreetData").text, "Id", 3);
                }
                else
                {
                    _streetDatas = new CsvData<StreetData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "StreetData").text, "Id", 3);
                }
            }
            return _streetDatas;
        }
    }
    /// <summary>
    /// 静态街景
    /// </summary>
    static CsvData<StaticStreetData> _staticStreetData = null;
    public static CsvData<StaticStreetData> StaticStreetData
    {
        get
        {
            if (_staticStreetData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _staticStreetData = new CsvData<StaticStreetData>(Resources.Load<TextAsset>("Data/StaticStreetData").text, "Id", 3);
                }
                else
                {
                    _staticStreetData = new CsvData<StaticStreetData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "StaticStreetData").text, "Id", 3);
                }
            }
            return _staticStreetData;
        }
    }

    /// <summary>
    /// Holds the last parsed factor matrix, but GetAttackDefenceFactor overwrites it on every call
    /// instead of reusing it.
    /// </summary>
    static float[][] _attackDefenceFactors = null;
    /// <summary>
    /// Gets the attack defence factor.
    /// </summary>
    /// <returns>The attack defence factor.</returns>
    /// <param name="attackType">Attack type.</param>
    /// <param name="defenceType">Defence type.</param>
    public static float GetAttackDefenceFactor(int attackType, int defenceType)
    {
        // Each call opens the Data bundle from disk, parses the whole factor table into a jagged
        // float array with CsvData<float>.ParseMatrix, and unloads the bundle again; the open and
        // unload run even in local mode. The result is row attackType, column defenceType, so both
        // must be valid zero-based indices or the array access throws IndexOutOfRangeException.
        // Calling this in a loop repeats the disk read and the parse each time.
        AssetBundleManager.CreateAssetBundleFromDisk(AssetType.Data);
        if (ConfigManager.Instance.UseLocalData)
        {
            _attackDefenceFactors = CsvData<float>.ParseMatrix(Resources.Load<TextAsset>("Data/AttackDefenceFactors").text, 1, 3);
        }
        else
        {
            _attackDefenceFactors = CsvData<float>.ParseMatrix(AssetBundleManager.Load<TextAsset>(AssetType.Data, "AttackDefenceFactors").text, 1, 3);
        }
        // UnLoad runs after the text has been read and parsed, so the matrix stays usable; a lazy
        // table getter whose first read comes after this call does so after this UnLoad.
        AssetBundleManager.UnLoad(AssetType.Data);
        return _attackDefenceFactors[attackType][defenceType];
    }

    /// <summary>
    /// Gets the level spawners.
    /// </summary>
    /// <returns>The level spawners.</returns>
    /// <param name="levelID">Level I.</param>
    public static CsvData<LevelSpawnerData> GetLevelSpawners(int levelID)
    {
        // Not cached: each call reads the per-level text and builds a new CsvData keyed by its
        // "Level" column. Level 12 reads Resources "Data/Level/Level12" locally, or asset
        // "Level12" from the bundle. Unlike GetAttackDefenceFactor, the bundle is opened and
        // unloaded only on the bundle path.
        string dataStr = string.Empty;
        if (ConfigManager.Instance.UseLocalData)
        {
            dataStr = Resources.Load<TextAsset>("Data/Level/Level" + levelID).text;
        }
        else
        {
            AssetBundleManager.CreateAssetBundleFromDisk(AssetType.Data);
            dataStr = AssetBundleManager.Load<TextAsset>(AssetType.Data, "Level" + levelID).text;
            AssetBundleManager.UnLoad(AssetType.Data);
        }
        return new CsvData<LevelSpawnerData>(dataStr, "Level", 3);
    }

    public static BuyData GetBuyDataByID(int id)
    {
        // Defaults to 1 when PGIAPManager.sharedInstance is null, so lookups made before that
        // instance exists filter for MobileType 1.
        int mobileType = 1;
        if (PGIAPManager.sharedInstance != null)
        {
            mobileType = (int)PGIAPManager.sharedInstance.MobileType;
        }
        BuyData temp = null;
        // The same Id can appear once per MobileType. The loop returns the first row matching
        // both, or null if the current platform has no row for that Id.
        foreach (BuyData buyData in BuyData.Objects)
        {
            //过滤平台
            if (buyData.MobileType == mobileType && buyData.Id == id)
            {
                temp = buyData;
                break;
            }
        }
        return temp;
    }


    public static Dictionary<int, AIStateData> GetAIStateDatas(int aiId)
    {
        // Collects one AI's states keyed by state Id; Dictionary.Add throws if two rows with the
        // same AIId share an Id. Each access inside the loop goes through the AIStateData
        // property, so a replacement made through its setter is seen on the next call.
        Dictionary<int, AIStateData> stateDatas = new Dictionary<int, AIStateData>();
        for (int i = 0; i < AIStateData.Objects.Count; i++)
        {
            if (AIStateData.Objects[i].AIId == aiId)
            {
                stateDatas.Add(AIStateData.Objects[i].Id, AIStateData.Objects[i]);
            }
        }
        return stateDatas;
    }

    public static int GetMaxAIId()
    {
        // Starts from 0, so an empty table, or one whose AIIds are all zero or negative, returns
        // 0. Otherwise it returns the largest AIId: AIIds 3, 7 and 5 give 7.
        int maxAIId = 0;
        foreach (AIStateData aiStateData in AIStateData.Objects)
        {
            if (aiStateData.AIId > maxAIId)
            {
                maxAIId = aiStateData.AIId;
            }
        }
        return maxAIId;
    }

    public static int GetMaxStateId()
    {
        // Same maximum scan as GetMaxAIId but over the state Id column, again with 0 as the floor.
        int maxStateId = 0;
        foreach (AIStateData aiStateData in AIStateData.Objects)
        {
            if (aiStateData.Id > maxStateId)
            {
                maxStateId = aiStateData.Id;
            }
        }
        return maxStateId;
    }

    public static int GetMaxSpawnerId()
    {
        // Largest spawner Id in CharacterSpawnerData, or 0 for an empty table.
        int maxSpwanerId = 0;
        foreach (CharacterSpawnerData _CharacterSpawnerData in CharacterSpawnerData.Objects)
        {
            if (_CharacterSpawnerData.Id > maxSpwanerId)
            {
                maxSpwanerId = _CharacterSpawnerData.Id;
            }
        }
        return maxSpwanerId;
    }

    /// <summary>
    /// Unlike most tables, SkillData has a public setter. Assigning a CsvData replaces the cached
    /// table, and assigning null makes the next read load it again from the current source.
    /// </summary>
    static CsvData<SkillData> _skillData = null;
    /// <summary>
    /// Gets the skill data.
    /// </summary>
    /// <value>The skill data.</value>
    public static CsvData<SkillData> SkillData
    {
        get
        {
            if (_skillData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _skillData = new CsvData<SkillData>(Resources.Load<TextAsset>("Data/SkillData").text, "Id", 3);
                }
                else
                {
                    _skillData = new CsvData<SkillData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "SkillData").text, "Id", 3);
                }
            }
            return _skillData;
        }
        set
        {
            _skillData = value;
        }
    }

    /// <summary>
    /// The setter swaps the table read by GetAIStateDatas, GetMaxAIId and GetMaxStateId; they see
    /// the new value on their next call because they read the property rather than keeping a copy.
    /// </summary>
    static CsvData<AIStateData> _aiStateData = null;
    /// <summary>
    /// Gets the AI state data.
    /// </summary>
    /// <value>The AI state data.</value>
    public static CsvData<AIStateData> AIStateData
    {
        get
        {
            if (_aiStateData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _aiStateData = new CsvData<AIStateData>(Resources.Load<TextAsset>("Data/AIStateData").text, "Id", 3);
                }
                else
                {
                    _aiStateData = new CsvData<AIStateData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "AIStateData").text, "Id", 3);
                }
            }
            return _aiStateData;
        }
        set
        {
            _aiStateData = value;
        }
    }

    static CsvData<SkillCompData> _skillCompData = null;
    /// <summary>
    /// Gets the skill component data.
    /// </summary>
    /// <value>The skill component data.</value>
    public static CsvData<SkillCompData> SkillCompData
    {
        get
        {
            if (_skillCompData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _skillCompData = new CsvData<SkillCompData>(Resources.Load<TextAsset>("Data/SkillCompData").text, "Id", 3);
                }
                else
                {
                    _skillCompData = new CsvData<SkillCompData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "SkillCompData").text, "Id", 3);
                }
            }
            return _skillCompData;
        }
        set
        {
            _skillCompData = value;
        }
    }

    static CsvData<CharacterData> _characterData = null;
    public static CsvData<CharacterData> CharacterData
    {
        get
        {
            if (_characterData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _characterData = new CsvData<CharacterData>(Resources.Load<TextAsset>("Data/CharacterData").text, "Id", 3);
                }
                else
                {
                    _characterData = new CsvData<CharacterData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "CharacterData").text, "Id", 3);
                }
            }
            return _characterData;
        }
        set
        {
            _characterData = value;
        }
    }

    //装备
    static CsvData<EquipData> _equipData;
    /// <summary>
    /// The field has no explicit null initializer, but static reference fields default to null, so
    /// the lazy check behaves as it does for the other tables.
    /// </summary>
    public static CsvData<EquipData> EquipData
    {
        get
        {
            if (_equipData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _equipData = new CsvData<EquipData>(Resources.Load<TextAsset>("Data/EquipData").text, "Id", 3);
                }
                else
                {
                    _equipData = new CsvData<EquipData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "EquipData").text, "Id", 3);
                }
            }

            return _equipData;
        }
    }

    public static List<EquipData> GetEquipDatasFromType(EquipType equipType)
    {
        // Builds a new list on each call, in table order; an EquipType with no rows gives an empty
        // list.
        List<EquipData> typeDataList = new List<EquipData>();
        foreach (EquipData d in EquipData.Objects)
        {
            if (d.EquipType == equipType)
            {
                typeDataList.Add(d);
            }
        }
        return typeDataList;
    }

    //装备升级
    static CsvData<EquipUpgradeData> _equipUpgradeData;
    public static CsvData<EquipUpgradeData> EquipUpgradeData
    {
        get
        {
            if (_equipUpgradeData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _equipUpgradeData = new CsvData<EquipUpgradeData>(Resources.Load<TextAsset>("Data/EquipUpgradeData").text, "Id", 3);
                }
                else
                {
                    _equipUpgradeData = new CsvData<EquipUpgradeData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "EquipUpgradeData").text, "Id", 3);
                }
            }

            return _equipUpgradeData;
        }
    }

    /// <summary>
    /// 获取装备强化的最大等级（已经满级）
    /// </summary>
    public static int GetMaxEquipLevel()
    {
        // Returns the Id of the last row, so the table must list the highest level last. Rows with
        // Ids 1 to 20 give 20. An empty table makes the index -1 and the indexer throws.
        CsvData<EquipUpgradeData> upgradeData = EquipUpgradeData;
        return upgradeData.Objects[upgradeData.Objects.Count - 1].Id;
    }

    static CsvData<SceneCharacterData> _sceneCharacterData = null;
    /// <summary>
    /// Gets the scene character data.
    /// </summary>
    /// <value>The scene character data.</value>
    public static CsvData<SceneCharacterData> SceneCharacterData
    {
        get
        {
            if (_sceneCharacterData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _sceneCharacterData = new CsvData<SceneCharacterData>(Resources.Load<TextAsset>("Data/SceneCharacterData").text, "Id", 3);
                }
                else
                {
                    _sceneCharacterData = new CsvData<SceneCharacterData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "SceneCharacterData").text, "Id", 3);
                }
            }
            return _sceneCharacterData;
        }
        set
        {
            _sceneCharacterData = value;
        }
    }

    static CsvData<PlotDialogData> _plotDialogData = null;
    /// <summary>
    /// Gets the plot dialog data.
    /// </summary>
    /// <value>The plot dialog data.</value>
    public static CsvData<PlotDialogData> PlotDialogData
    {
        get
        {
            if (_plotDialogData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _plotDialogData = new CsvData<PlotDialogData>(Resources.Load<TextAsset>("Data/PlotDialogData").text, "Id", 3);
                }
                else
                {
                    _plotDialogData = new CsvData<PlotDialogData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "PlotDialogData").text, "Id", 3);
                }
            }
            return _plotDialogData;
        }
    }

    static CsvData<PlotStoryData> _plotStoryData = null;
    /// <summary>
    /// Gets the plot story data.
    /// </summary>
    /// <value>The plot story data.</value>
    public static CsvData<PlotStoryData> PlotStoryData
    {
        get
        {
            if (_plotStoryData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _plotStoryData = new CsvData<PlotStoryData>(Resources.Load<TextAsset>("Data/PlotStoryData").text, "Id", 3);
                }
                else
                {
                    _plotStoryData = new CsvData<PlotStoryData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "PlotStoryData").text, "Id", 3);
                }
            }

            return _plotStoryData;
        }
    }

    static CsvData<PlotDirectorData> _plotDirectorData = null;
    /// <summary>
    /// Gets the plot director data.
    /// </summary>
    /// <value>The plot director data.</value>
    public static CsvData<PlotDirectorData> PlotDirectorData
    {
        get
        {
            if (_plotDirectorData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _plotDirectorData = new CsvData<PlotDirectorData>(Resources.Load<TextAsset>("Data/PlotDirectorData").text, "Id", 3);
                }
                else
                {
                    _plotDirectorData = new CsvData<PlotDirectorData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "PlotDirectorData").text, "Id", 3);
                }
            }
            return _plotDirectorData;
        }
        set
        {
            _plotDirectorData = value;
        }
    }

    /// <summary>
    /// Chooses the table by plotType and returns rows with the given PlotId in table order, upcast
    /// to PlotDataBase so callers can treat the three kinds alike. Null rows are skipped. Any
    /// PlotType other than the three handled cases falls through the switch and returns an empty
    /// list.
    /// </summary>
    public static List<PlotDataBase> GetPlotData(int plotId, PlotType plotType)
    {
        List<PlotDataBase> plotDataList = new List<PlotDataBase>();
        //根据plotType的不同，区分此次播片是哪种plot
        switch (plotType)
        {
            case PlotType.PlotDialog:
                foreach (PlotDialogData data in PlotDialogData.Objects)
                {
                    if (data != null && data.PlotId == plotId)
                    {
                        plotDataList.Add(data);
                    }
                }
                break;
            case PlotType.PlotDirector:
                foreach (PlotDirectorData data in PlotDirectorData.Objects)
                {
                    if (data != null && data.PlotId == plotId)
                    {
                        plotDataList.Add(data);
                    }
                }
                break;
            case PlotType.PlotStory:
                foreach (PlotStoryData data in PlotStoryData.Objects)
                {
                    if (data != null && data.PlotId == plotId)
                    {
                        plotDataList.Add(data);
                    }
                }
                break;
        }
        return plotDataList;
    }

    static CsvData<NewLevelData> _newLevelData = null;
    /// <summary>
    /// 主线关卡相关的配置
    /// </summary>
    /// <value>The new level data.</value>
    public static CsvData<NewLevelData> NewLevelData
    {
        get
        {
            if (_newLevelData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _newLevelData = new CsvData<NewLevelData>(Resources.Load<TextAsset>("Data/NewLevelData").text, "Id", 3);
                }
                else
                {
                    _newLevelData = new CsvData<NewLevelData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "NewLevelData").text, "Id", 3);
                }
            }
            return _newLevelData;
        }
        set
        {
            _newLevelData = value;
        }
    }

    static CsvData<StaticData> _staticData = null;
    public static CsvData<StaticData> StaticData
    {
        get
        {
            if (_staticData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _staticData = new CsvData<StaticData>(Resources.Load<TextAsset>("Data/StaticData").text, "Id", 3);
                }
                else
                {
                    _staticData = new CsvData<StaticData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "StaticData").text, "Id", 3);
                }
            }
            return _staticData;
        }
        set
        {
            _staticData = value;
        }
    }

    static CsvData<WeaponData> _weaponData = null;
    /// <summary>
    /// Also the weapon source for the fashion lookups below, which return its rows typed as
    /// FashionData.
    /// </summary>
    public static CsvData<WeaponData> WeaponData
    {
        get
        {
            if (_weaponData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _weaponData = new CsvData<WeaponData>(Resources.Load<TextAsset>("Data/WeaponData").text, "Id", 3);
                }
                else
                {
                    _weaponData = new CsvData<WeaponData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "WeaponData").text, "Id", 3);
                }
            }
            return _weaponData;
        }
        set
        {
            _weaponData = value;
        }
    }

    static CsvData<SkinData> _skinData = null;
    /// <summary>
    /// Skin counterpart to WeaponData for the fashion lookups; GetFashionDataByItemId searches it
    /// only after WeaponData.
    /// </summary>
    public static CsvData<SkinData> SkinData
    {
        get
        {
            if (_skinData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _skinData = new CsvData<SkinData>(Resources.Load<TextAsset>("Data/SkinData").text, "Id", 3);
                }
                else
                {
                    _skinData = new CsvData<SkinData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "SkinData").text, "Id", 3);
                }
            }
            return _skinData;
        }
        set
        {
            _skinData = value;
        }
    }

    /// <summary>
    /// 根据道具id获取时装时装的数据
    /// </summary>
    /// <returns>The fashion data.</returns>
    /// <param name="itemType">Item type.</param>
    /// <param name="id">Identifier.</param>
    public static FashionData GetFashionDataByFashionId(ItemType itemType, int id)
    {
        // Looks up by the table key through GetObject, then casts to FashionData, which requires
        // WeaponData and SkinData rows to be FashionData instances. Item types other than Weapon
        // and Skin return null without touching either table.
        if (itemType == ItemType.Weapon)
        {
            return (FashionData)WeaponData.GetObject(id);
        }
        else if (itemType == ItemType.Skin)
        {
            return (FashionData)SkinData.GetObject(id);
        }
        return null;
    }

    /// <summary>
    /// 根据道具ItemId获取时装数据
    /// </summary>
    public static FashionData GetFashionDataByItemId(int itemId)
    {
        // Weapons are searched before skins, so an ItemId present in both tables resolves to the
        // weapon row. Null when neither table holds it.
        foreach (WeaponData data in WeaponData.Objects)
        {
            if (data.ItemId == itemId)
            {
                return data;
            }
        }

        foreach (SkinData data in SkinData.Objects)
        {
            if (data.ItemId == itemId)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// 根据类型获取时装列表
    /// </summary>
    public static List<FashionData> GetFashionDatas(ItemType itemType)
    {
        // Copies rows into a fresh list, so adding or removing entries in the result leaves the
        // table unchanged, though the row objects are shared. Other item types yield an empty
        // list.
        List<FashionData> _fashionDatas = new List<FashionData>();
        if (itemType == ItemType.Weapon)
        {
            for (int i = 0; i < WeaponData.Objects.Count; i++)
            {
                _fashionDatas.Add(WeaponData.Objects[i]);
            }
        }
        else if (itemType == ItemType.Skin)
        {
            for (int i = 0; i < SkinData.Objects.Count; i++)
            {
                _fashionDatas.Add(SkinData.Objects[i]);
            }
        }

        return _fashionDatas;
    }

    /// <summary>
    /// 得到一种类型中最大关卡的id
    /// </summary>
    /// <param name="levelSystemType"></param>
    /// <returns></returns>
    public static int GetMaxLevelId(LevelSystemType levelSystemType)
    {
        // -90000 is what the method returns when no row has this LevelSystemType, and callers must
        // treat it as "none found". Otherwise it returns the largest Id of that type: Ids 101, 105
        // and 103 give 105.
        int _maxLevelId = -90000;

        foreach (NewLevelData _newLevelData in NewLevelData.Objects)
        {
            if (_newLevelData.LevelSystemType == levelSystemType)
            {
                if (_newLevelData.Id > _maxLevelId)
                {
                    _maxLevelId = _newLevelData.Id;
                }
            }
        }

        return _maxLevelId;
    }

    /// <summary>
    /// 获取某章所有关卡数据
    /// </summary>
    public static List<NewLevelData> GetLevelDatasByChapter(int chapterId)
    {
        // Returns every level of the chapter in table order, or an empty list for an unknown
        // chapter.
        List<NewLevelData> _newLevelDatas = new List<NewLevelData>();
        foreach (NewLevelData _newLevelData in NewLevelData.Objects)
        {
            if (_newLevelData.ChapterId == chapterId)
            {
                _newLevelDatas.Add(_newLevelData);
            }
        }
        return _newLevelDatas;
    }

    static CsvData<CharacterSpawnerData> _characterSpawnerData = null;
    /// <summary>
    /// Gets the character spawner data.
    /// </summary>
    /// <value>The character spawner data.</value>
    public static CsvData<CharacterSpawnerData> CharacterSpawnerData
    {
        // Besides ordinary reads, GetMaxSpawnerId scans this table; the setter replaces what that
        // scan sees.
        get
        {
            if (_characterSpawnerData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _characterSpawnerData = new CsvData<CharacterSpawnerData>(Resources.Load<TextAsset>("Data/CharacterSpawnerData").text, "Id", 3);
                }
                else
                {
                    _characterSpawnerData = new CsvData<CharacterSpawnerData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "CharacterSpawnerData").text, "Id", 3);
                }
            }
            return _characterSpawnerData;
        }
        set
        {
            _characterSpawnerData = value;
        }
    }


    /// <summary>
    /// 根据英雄配置Id信息获取英雄形象信息
    /// </summary>
    /// <returns>The scene character data.</returns>
    /// <param name="characterId">Character identifier.</param>
    public static SceneCharacterData GetSceneCharacterData(byte characterId, CharacterType characterType, int level = 1)
    {
        // CharacterId, CharacterType and Level must all match. level defaults to 1, so calls that
        // omit it get the level-1 entry. Returns the first match, or null.
        foreach (SceneCharacterData data in SceneCharacterData.Objects)
        {
            if (data.CharacterId == characterId && data.CharacterType == characterType && data.Level == level)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// 等级
    /// </summary>
    private static CsvData<UserLevelData> _userLevelData = null;
    public static CsvData<UserLevelData> UserLevelData
    {
        get
        {
            if (_userLevelData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    // This table and several below pass "ID" in capitals as the key column name,
                    // where most tables pass "Id". Because the name is given per table, copying
                    // another getter for a new table means checking which spelling that table
                    // uses.
                    _userLevelData = new CsvData<UserLevelData>(Resources.Load<TextAsset>("Data/UserLevelData").text, "ID", 3);
                }
                else
                {
                    _userLevelData = new CsvData<UserLevelData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "UserLevelData").text, "ID", 3);
                }
            }
            return _userLevelData;
        }
    }

    /// <summary>
    /// 每日任务所需积分
    /// </summary>
    private static CsvData<CostData> _costData = null;
    public static CsvData<CostData> CostData
    {
        get
        {
            if (_costData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _costData = new CsvData<CostData>(Resources.Load<TextAsset>("Data/CostData").text, "ID", 3);
                }
                else
                {
                    _costData = new CsvData<CostData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "CostData").text, "ID", 3);
                }
            }
            return _costData;
        }
    }

    private static CsvData<NetworkData> _networkData = null;
    /// <summary>
    /// PVP配置
    /// </summary>
    public static CsvData<NetworkData> NetworkData
    {
        get
        {
            if (_networkData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _networkData = new CsvData<NetworkData>(Resources.Load<TextAsset>("Data/NetworkData").text, "Id", 3);
                }
                else
                {
                    _networkData = new CsvData<NetworkData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "NetworkData").text, "Id", 3);
                }
            }
            return _networkData;
        }
    }

    /// <summary>
    /// PVP奖励
    /// </summary>
    private static CsvData<PVPAwardsData> _PVPAwardsData = null;
    /// <summary>
    /// Split later into the cached PVPDailyAward and PVPWeekAward lists by AwardType.
    /// </summary>
    public static CsvData<PVPAwardsData> PVPAwardsData
    {
        get
        {
            if (_PVPAwardsData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _PVPAwardsData = new CsvData<PVPAwardsData>(Resources.Load<TextAsset>("Data/PVPAwardsData").text, "ID", 3);
                }
                else
                {
                    _PVPAwardsData = new CsvData<PVPAwardsData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "PVPAwardsData").text, "ID", 3);
                }
            }
            return _PVPAwardsData;
        }
    }

    /// <summary>
    /// PVP赛季说明
    /// </summary>
    private static CsvData<PVPSeasonInstructionData> _PVPSeasonInstructionData = null;
    public static CsvData<PVPSeasonInstructionData> PVPSeasonInstructionData
    {
        get
        {
            if (_PVPSeasonInstructionData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _PVPSeasonInstructionData = new CsvData<PVPSeasonInstructionData>(Resources.Load<TextAsset>("Data/PVPSeasonInstructionData").text, "ID", 3);
                }
                else
                {
                    _PVPSeasonInstructionData = new CsvData<PVPSeasonInstructionData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "PVPSeasonInstructionData").text, "ID", 3);
                }
            }
            return _PVPSeasonInstructionData;
        }
    }

    /// <summary>
    /// 积分段位奖励
    /// </summary>
    private static CsvData<IntegralDuanWeiAwardsData> _IntegralDuanWeiAwardsData = null;
    public static CsvData<IntegralDuanWeiAwardsData> IntegralDuanWeiAwardsData
    {
        get
        {
            if (_IntegralDuanWeiAwardsData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _IntegralDuanWeiAwardsData = new CsvData<IntegralDuanWeiAwardsData>(Resources.Load<TextAsset>("Data/IntegralDuanWeiAwardsData").text, "Id", 3);
                }
                else
                {
                    _IntegralDuanWeiAwardsData = new CsvData<IntegralDuanWeiAwardsData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "IntegralDuanWeiAwardsData").text, "Id", 3);
                }
            }
            return _IntegralDuanWeiAwardsData;
        }
    }

    /// <summary>
    /// 积分排名奖励
    /// </summary>
    private static CsvData<IntegralPanMingAwardsData> _IntegralPanMingAwardsData = null;
    public static CsvData<IntegralPanMingAwardsData> IntegralPanMingAwardsData
    {
        get
        {
            if (_IntegralPanMingAwardsData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _IntegralPanMingAwardsData = new CsvData<IntegralPanMingAwardsData>(Resources.Load<TextAsset>("Data/IntegralPanMingAwardsData").text, "ID", 3);
                }
                else
                {
                    _IntegralPanMingAwardsData = new CsvData<IntegralPanMingAwardsData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "IntegralPanMingAwardsData").text, "ID", 3);
                }
            }
            return _IntegralPanMingAwardsData;
        }
    }

    /// <summary>
    /// 道具
    /// </summary>
    private static CsvData<NewItemData> _NewItemData = null;
    public static CsvData<NewItemData> NewItemData
    {
        get
        {
            if (_NewItemData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _NewItemData = new CsvData<NewItemData>(Resources.Load<TextAsset>("Data/NewItemData").text, "ID", 3);
                }
                else
                {
                    _NewItemData = new CsvData<NewItemData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "NewItemData").text, "ID", 3);
                }
            }
            return _NewItemData;
        }
    }

    /// <summary>
    /// 奖励数据
    /// </summary>
    private static CsvData<AwardData> _AwardData = null;
    public static CsvData<AwardData> AwardData
    {
        get
        {
            if (_AwardData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _AwardData = new CsvData<AwardData>(Resources.Load<TextAsset>("Data/AwardData").text, "ID", 3);
                }
                else
                {
                    _AwardData = new CsvData<AwardData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "AwardData").text, "ID", 3);
                }
            }
            return _AwardData;
        }
    }

    /// <summary>
    /// 战力排名奖励
    /// </summary>
    private static CsvData<ZhanLiRankAwardData> _ZhanLiRankAwardData = null;
    public static CsvData<ZhanLiRankAwardData> ZhanLiRankAwardData
    {
        get
        {
            if (_ZhanLiRankAwardData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _ZhanLiRankAwardData = new CsvData<ZhanLiRankAwardData>(Resources.Load<TextAsset>("Data/ZhanLiRankAwardData").text, "Id", 3);
                }
                else
                {
                    _ZhanLiRankAwardData = new CsvData<ZhanLiRankAwardData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "ZhanLiRankAwardData").text, "Id", 3);
                }
            }
            return _ZhanLiRankAwardData;
        }
    }

    /// <summary>
    /// 卡牌数据表
    /// </summary>
    private static CsvData<CardData> _CardData = null;
    /// <summary>
    /// Keyed by "ID". GetRobotAIId reads a card's Level from here, and GetCardInfo wraps GetObject
    /// on it.
    /// </summary>
    public static CsvData<CardData> CardData
    {
        get
        {
            if (_CardData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _CardData = new CsvData<CardData>(Resources.Load<TextAsset>("Data/CardData").text, "ID", 3);
                }
                else
                {
                    _CardData = new CsvData<CardData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "CardData").text, "ID", 3);
                }
            }
            return _CardData;
        }
    }

    static CsvData<PassiveSkillData> _passiveSkillData = null;
    public static CsvData<PassiveSkillData> PassiveSkillData
    {
        get
        {
            if (_passiveSkillData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _passiveSkillData = new CsvData<PassiveSkillData>(Resources.Load<TextAsset>("Data/PassiveSkillData").text, "Id", 3);
                }
                else
                {
                    _passiveSkillData = new CsvData<PassiveSkillData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "PassiveSkillData").text, "Id", 3);
                }
            }
            return _passiveSkillData;
        }
    }

    private static CsvData<CardStarLevelData> _cardStarLevelData = null;
    public static CsvData<CardStarLevelData> CardStarLevelData
    {
        get
        {
            if (_cardStarLevelData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _cardStarLevelData = new CsvData<CardStarLevelData>(Resources.Load<TextAsset>("Data/CardStarLevelData").text, "Id", 3);
                }
                else
                {
                    _cardStarLevelData = new CsvData<CardStarLevelData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "CardStarLevelData").text, "Id", 3);
                }
            }
            return _cardStarLevelData;
        }
    }

    /// <summary>
    /// First row with both this level and this star count, or null if the combination is not in the
    /// table.
    /// </summary>
    public static CardStarLevelData GetCardStarLevelData(CARD_LEVEL cardLevel, int star)
    {
        foreach (CardStarLevelData data in CardStarLevelData.Objects)
        {
            if (data.Level == cardLevel && data.Star == star)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// 商城数据表
    /// </summary>
    private static CsvData<ShopData> _ShopData = null;
    /// <summary>
    /// Filtered into both Shop_Jifeng and JiFengShopData, each cached on first read.
    /// </summary>
    public static CsvData<ShopData> ShopData
    {
        get
        {
            if (_ShopData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _ShopData = new CsvData<ShopData>(Resources.Load<TextAsset>("Data/ShopData").text, "ID", 3);
                }
                else
                {
                    _ShopData = new CsvData<ShopData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "ShopData").text, "ID", 3);
                }
            }
            return _ShopData;
        }
    }

    static CsvData<RankAwardData> _RankAwardData = null;
    public static CsvData<RankAwardData> RankAwardData
    {
        get
        {
            if (_RankAwardData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _RankAwardData = new CsvData<RankAwardData>(Resources.Load<TextAsset>("Data/RankAwardData").text, "ID", 3);
                }
                else
                {
                    _RankAwardData = new CsvData<RankAwardData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "RankAwardData").text, "ID", 3);
                }
            }
            return _RankAwardData;
        }
    }

    static CsvData<PvpRobotAIData> _pvpRobotAIData = null;
    /// <summary>
    /// GetRobotAIId fetches rows from here with GetObject using a ParagraphData Id, so this table's
    /// Ids must line up with PVP paragraph Ids.
    /// </summary>
    public static CsvData<PvpRobotAIData> PvpRobotAIData
    {
        get
        {
            if (_pvpRobotAIData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _pvpRobotAIData = new CsvData<PvpRobotAIData>(Resources.Load<TextAsset>("Data/PvpRobotAIData").text, "Id", 3);
                }
                else
                {
                    _pvpRobotAIData = new CsvData<PvpRobotAIData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "PvpRobotAIData").text, "Id", 3);
                }
            }
            return _pvpRobotAIData;
        }
    }

    public static int GetRobotAIId(int point, byte cardId)
    {
        // ConfigManager's TestPvpRobots and TestPvpRobotsAI act as parallel arrays. When both are
        // non-empty and the card id appears at index i of the first, the AI id at index i of the
        // second is returned and the tables are never consulted. TestPvpRobotsAI must therefore be
        // at least as long as any matching index.
        if (ConfigManager.Instance.TestPvpRobots != null && ConfigManager.Instance.TestPvpRobots.Length > 0
            && ConfigManager.Instance.TestPvpRobotsAI != null && ConfigManager.Instance.TestPvpRobotsAI.Length > 0)
        {
            for (int i = 0; i < ConfigManager.Instance.TestPvpRobots.Length; i++)
            {
                if (ConfigManager.Instance.TestPvpRobots[i] == cardId)
                {
                    return ConfigManager.Instance.TestPvpRobotsAI[i];
                }
            }
        }

        // The point total selects a PVP paragraph through GetParagraphData, and that paragraph's
        // Id selects the robot AI row. A point that matches no PVP paragraph yields null here, and
        // reading Id then throws NullReferenceException. The PVP paragraph rows must cover every
        // point passed in, and CardData must hold cardId.
        int prId = GetParagraphData(PARAGRAPH_TYPE.PVP, point).Id;
        PvpRobotAIData rai = PvpRobotAIData.GetObject(prId);
        CARD_LEVEL level = (CARD_LEVEL)CardData.GetObject(cardId).Level;
        // Each card grade maps to its own column of the robot row, and a Level outside S, A, B and
        // C leaves ai at 0. Example: an A-level card returns A_AI from the row whose Id equals the
        // matched paragraph's Id.
        int ai = 0;
        if (level == CARD_LEVEL.S)
        {
            ai = rai.S_AI;
        }
        else if (level == CARD_LEVEL.A)
        {
            ai = rai.A_AI;
        }
        else if (level == CARD_LEVEL.B)
        {
            ai = rai.B_AI;
        }
        else if (level == CARD_LEVEL.C)
        {
            ai = rai.C_AI;
        }
        return ai;
    }

    static CsvData<LoveData> _loveData;
    public static CsvData<LoveData> LoveData
    {
        get
        {
            if (_loveData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _loveData = new CsvData<LoveData>(Resources.Load<TextAsset>("Data/LoveData").text, "Id", 3);
                }
                else
                {
                    _loveData = new CsvData<LoveData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "LoveData").text, "Id", 3);
                }
            }
            return _loveData;
        }
    }

    /// <summary>
    /// Source for the happiness lookups below; each row belongs to a love id through LoveId and
    /// carries a MinHappiness threshold.
    /// </summary>
    static CsvData<HappinessData> _happinessData;
    public static CsvData<HappinessData> HappinessData
    {
        get
        {
            if (_happinessData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _happinessData = new CsvData<HappinessData>(Resources.Load<TextAsset>("Data/HappinessData").text, "Id", 3);
                }
                else
                {
                    _happinessData = new CsvData<HappinessData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "HappinessData").text, "Id", 3);
                }
            }
            return _happinessData;
        }
    }

    /// <summary>
    /// 好感度文件
    /// </summary>
    static CsvData<LikingLvData> _likingLvData = null;
    public static CsvData<LikingLvData> LikingLvData
    {
        get
        {
            if (_likingLvData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _likingLvData = new CsvData<LikingLvData>(Resources.Load<TextAsset>("Data/LikingLvData").text, "Id", 3);
                }
                else
                {
                    _likingLvData = new CsvData<LikingLvData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "LikingLvData").text, "Id", 3);
                }
            }
            return _likingLvData;
        }
    }

    public static LikingLvData GetLikingLvData(int liking)
    {
        LikingLvData lld = null;
        // Scans every row without stopping and keeps the last one whose MinLikingValue is at or
        // below liking. With rows listed in ascending threshold order, this yields the highest
        // level reached. Example: thresholds 0, 100 and 300 with liking 150 give the 100 row;
        // liking below every threshold gives null.
        foreach (LikingLvData data in LikingLvData.Objects)
        {
            if (liking >= data.MinLikingValue)
            {
                lld = data;
            }
        }
        return lld;
    }

    public static List<HappinessData> GetHappinessDatas(int loveId)
    {
        // Returns one love id's rows in table order. The threshold lookups below depend on that
        // order being ascending by MinHappiness.
        List<HappinessData> happinessDatas = new List<HappinessData>();
        foreach (HappinessData data in HappinessData.Objects)
        {
            if (data.LoveId == loveId)
            {
                happinessDatas.Add(data);
            }
        }
        return happinessDatas;
    }

    public static int GetMaxHappiness(int loveId)
    {
        List<HappinessData> happinessDatas = GetHappinessDatas(loveId);
        // Largest MinHappiness among the love id's rows, whatever their order; 0 when there are no
        // rows or all thresholds are zero or below.
        int maxHappiness = 0;
        for (int i = 0; i < happinessDatas.Count; i++)
        {
            if (happinessDatas[i].MinHappiness > maxHappiness)
            {
                maxHappiness = happinessDatas[i].MinHappiness;
            }
        }
        return maxHappiness;
    }

    public static HappinessType GetHappinessType(int loveId, int happiness)
    {
        List<HappinessData> happinessDatas = GetHappinessDatas(loveId);
        // Calm is returned when happiness is below every threshold or the love id has no rows.
        // Otherwise, as in GetLikingLvData, the last qualifying row in table order wins:
        // thresholds 0, 50 and 80 with happiness 60 give the type of the 50 row.
        HappinessType happinessType = HappinessType.Calm;
        for (int i = 0; i < happinessDatas.Count; i++)
        {
            if (happiness >= happinessDatas[i].MinHappiness)
            {
                happinessType = happinessDatas[i].HappinessType;
            }
        }
        return happinessType;
    }
    public static HappinessData GetHappinessData(int loveId, int happiness)
    {
        List<HappinessData> happinessDatas = GetHappinessDatas(loveId);
        // Same selection as GetHappinessType, but returns the row itself, and null rather than
        // Calm when no threshold is reached.
        HappinessData happinessData = null;
        for (int i = 0; i < happinessDatas.Count; i++)
        {
            if (happiness >= happinessDatas[i].MinHappiness)
            {
                happinessData = happinessDatas[i];
            }
        }
        return happinessData;
    }

    public static HappinessData GetHappinessDataByHappinessType(int loveId, HappinessType happinessType)
    {
        List<HappinessData> happinessDatas = GetHappinessDatas(loveId);
        // Compares enum values with >=, so HappinessType members are ranked by their underlying
        // numbers, and the last row whose type is at or below the requested one is returned. If
        // none qualifies, it falls back to GetMinHappinessData, which can itself return null for
        // an unknown love id.
        HappinessData happinessData = null;
        for (int i = 0; i < happinessDatas.Count; i++)
        {
            if (happinessType >= happinessDatas[i].HappinessType)
            {
                happinessData = happinessDatas[i];
            }
        }
        if (happinessData == null)
        {
            happinessData = GetMinHappinessData(loveId);
        }
        return happinessData;
    }

    public static HappinessData GetMinHappinessData(int loveId)
    {
        // Returns the first row in table order for the love id, which is the lowest threshold only
        // if rows are listed ascending. An empty list gives null.
        List<HappinessData> happinessDatas = GetHappinessDatas(loveId);
        if (happinessDatas != null && happinessDatas.Count > 0)
        {
            return happinessDatas[0];
        }
        return null;
    }

    static CsvData<ParagraphData> _ParagraphData = null;
    /// <summary>
    /// Read directly by GetParagraphData, and through the cached Paragraph_PVP and Paragraph_JiFeng
    /// lists built from its Objects.
    /// </summary>
    public static CsvData<ParagraphData> ParagraphData
    {
        get
        {
            if (_ParagraphData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _ParagraphData = new CsvData<ParagraphData>(Resources.Load<TextAsset>("Data/ParagraphData").text, "Id", 3);
                }
                else
                {
                    _ParagraphData = new CsvData<ParagraphData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "ParagraphData").text, "Id", 3);
                }
            }
            return _ParagraphData;
        }
    }

    public static ParagraphData GetParagraphData(PARAGRAPH_TYPE type, int point)
    {
        // Among rows of the given type, a row with two or more scores is the closed range
        // [scores[0], scores[1]]; a row with one score covers scores[0] and up. An in-range hit
        // returns at once. A point below a two-score row's lower bound makes that row a candidate
        // and scanning continues, so without a later hit the last such row is returned. With rows
        // [0,99], [100,199] and [200]: 150 stops at the second row, 250 at the third, and -5
        // returns the second. No row of the type gives null.
        ParagraphData paragraph = null;
        foreach (ParagraphData data in ParagraphData.Objects)
        {
            if ((int)type == data.ParagraphType)
            {
                if (data.scores.Length >= 2)
                {
                    if (point < data.scores[0])
                    {
                        paragraph = data;
                    }
                    else if (point >= data.scores[0] && point <= data.scores[1])
                    {
                        paragraph = data;
                        break;
                    }
                }
                else
                {
                    // A single-score row is read at scores[0], so each row must hold at least one
                    // score; an empty scores array throws here.
                    if (point >= data.scores[0])
                    {
                        paragraph = data;
                        break;
                    }
                }
            }
        }
        return paragraph;
    }

    public static List<ParagraphData> GetParagraphDatasByType(PARAGRAPH_TYPE type)
    {
        // Returns the cached filtered lists themselves, not copies, so a caller that modifies the
        // result changes what later calls receive. Types other than PVP and INTEGRAL return null.
        if (type == PARAGRAPH_TYPE.PVP)
        {
            return Paragraph_PVP;
        }

        if (type == PARAGRAPH_TYPE.INTEGRAL)
        {
            return Paragraph_JiFeng;
        }

        return null;
    }

    private static List<ParagraphData> _Paragraph_JiFeng = null;
    private static List<ParagraphData> Paragraph_JiFeng
    {
        get
        {
            if (_Paragraph_JiFeng == null)
            {
                // Built once from ParagraphData with FindAll, keeping table order, and never
                // rebuilt afterwards.
                _Paragraph_JiFeng = ParagraphData.Objects.FindAll(IsIntegralParagraph);
            }
            return _Paragraph_JiFeng;
        }
    }
    private static List<ParagraphData> _Paragraph_PVP = null;
    private static List<ParagraphData> Paragraph_PVP
    {
        get
        {
            if (_Paragraph_PVP == null)
            {
                _Paragraph_PVP = ParagraphData.Objects.FindAll(IsPvpParagraph);
            }
            return _Paragraph_PVP;
        }
    }

    static CsvData<JiFenShaiMyAttackRateData> _jiFenShaiMyAttackRateData = null;
    /// <summary>
    /// Shared by GetJiFenShaiAttackRate and GetJiFenShaiHealthRate, which read AttackRate and
    /// HealthRate from the same rows.
    /// </summary>
    public static CsvData<JiFenShaiMyAttackRateData> JiFenShaiMyAttackRateData
    {
        get
        {
            if (_jiFenShaiMyAttackRateData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _jiFenShaiMyAttackRateData = new CsvData<JiFenShaiMyAttackRateData>(Resources.Load<TextAsset>("Data/JiFenShaiMyAttackRateData").text, "Id", 3);
                }
                else
                {
                    _jiFenShaiMyAttackRateData = new CsvData<JiFenShaiMyAttackRateData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "JiFenShaiMyAttackRateData").text, "Id", 3);
                }
            }
            return _jiFenShaiMyAttackRateData;
        }
    }

    public static float GetJiFenShaiAttackRate(int myCPPoint, int theirCPPoint)
    {
        // The ratio of the two power values drives the lookup. Float division means theirCPPoint 0
        // gives positive infinity, or NaN when both are 0, instead of throwing. NaN fails every
        // comparison below, so no row matches and the result is 1.
        float rate = (float)myCPPoint / ((float)theirCPPoint);
        // 1 is the result when no row's range contains the ratio.
        float attackRate = 1;
        float returnRate = 1;
        float leftValue = 0;
        float rightValue = 0;
        foreach (JiFenShaiMyAttackRateData data in JiFenShaiMyAttackRateData.Objects)
        {
            // FCRate is split on ';' into two bounds, with -1 marking an open end; a row with
            // fewer than two values throws when d[1] is read. Bounded rows cover (d[0], d[1]], a
            // -1 lower bound covers everything up to d[1], and a -1 upper bound covers everything
            // above d[0]. The first matching row in table order wins.
            float[] d = Util.GetFloatArrayFromString(data.FCRate, ';');
            if (d[0] != -1 && d[1] != -1)
            {
                if (rate > d[0] && rate <= d[1])
                {
                    attackRate = data.AttackRate;
                    // The bounds are recorded only for a fully bounded row, since only they feed
                    // the random draw below.
                    leftValue = d[0];
                    rightValue = d[1];
                    break;
                }
            }
            else if (d[0] == -1)
            {
                if (rate <= d[1])
                {
                    attackRate = data.AttackRate;
                    break;
                }
            }
            else if (d[1] == -1)
            {
                if (rate > d[0])
                {
                    attackRate = data.AttackRate;
                    break;
                }
            }
        }
        // AttackRate doubles as an instruction: -2 returns the power ratio itself, -1 returns a
        // random value between the matched row's bounds, and any other value is returned as is.
        // Example: 1200 against 1000 gives 1.2, which matches a row "1;1.5"; with AttackRate -1
        // the result comes from Random.Range(1, 1.5), which for floats can return either end. A -1
        // on a half-open row still has both bounds at 0, so the draw returns 0.
        if (attackRate == -2)
        {
            returnRate = rate;
        }
        else if (attackRate == -1)
        {
            returnRate = UnityEngine.Random.Range(leftValue, rightValue);
        }
        else
        {
            returnRate = attackRate;
        }
        return returnRate;
    }

    public static float GetJiFenShaiHealthRate(int myCPPoint, int theirCPPoint)
    {
        // Same range lookup and sentinel handling as GetJiFenShaiAttackRate, applied to the
        // HealthRate column, so both methods pick the same row for the same pair of values. The -1
        // random draw is made separately here, so attack and health multipliers for one pair are
        // independent draws.
        float rate = (float)myCPPoint / ((float)theirCPPoint);
        float healthRate = 1;
        float returnRate = 1;
        float leftValue = 0;
        float rightValue = 0;
        foreach (JiFenShaiMyAttackRateData data in JiFenShaiMyAttackRateData.Objects)
        {
            float[] d = Util.GetFloatArrayFromString(data.FCRate, ';');
            if (d[0] != -1 && d[1] != -1)
            {
                if (rate > d[0] && rate <= d[1])
                {
                    healthRate = data.HealthRate;
                    leftValue = d[0];
                    rightValue = d[1];
                    break;
                }
            }
            else if (d[0] == -1)
            {
                if (rate <= d[1])
                {
                    healthRate = data.HealthRate;
                    break;
                }
            }
            else if (d[1] == -1)
            {
                if (rate > d[0])
                {
                    healthRate = data.HealthRate;
                    break;
                }
            }
        }
        if (healthRate == -2)
        {
            returnRate = rate;
        }
        else if (healthRate == -1)
        {
            returnRate = UnityEngine.Random.Range(leftValue, rightValue);
        }
        else
        {
            returnRate = healthRate;
        }
        return returnRate;
    }

    static CsvData<WeekLoginAwardData> _weekLoginAwardData = null;


    public static CsvData<WeekLoginAwardData> WeekLoginAwardData
    {
        get
        {
            if (_weekLoginAwardData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _weekLoginAwardData = new CsvData<WeekLoginAwardData>(Resources.Load<TextAsset>("Data/WeekLoginAwardData").text, "Id", 3);
                }
                else
                {
                    _weekLoginAwardData = new CsvData<WeekLoginAwardData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "WeekLoginAwardData").text, "Id", 3);
                }
            }
            return _weekLoginAwardData;
        }
    }

    public static WeekLoginAwardData GetWeekLoginAwardData(int dayth)
    {
        // Matches on Dayth, not on the row Id; returns the first row for that day, or null.
        foreach (WeekLoginAwardData data in WeekLoginAwardData.Objects)
        {
            if (data.Dayth == dayth)
            {
                return data;
            }
        }
        return null;
    }


    public static NewItemData GetItemInfo(int id)
    {
        // Thin wrappers that pass the id straight to GetObject on the respective table and return
        // whatever it gives for that id.
        return NewItemData.GetObject(id);
    }

    public static CardData GetCardInfo(int id)
    {
        return CardData.GetObject(id);
    }

    public static AwardData GetAwardInfo(int id)
    {
        return AwardData.GetObject(id);
    }


    private static List<ShopData> _Shop_Jifeng = null;
    public static List<ShopData> Shop_Jifeng
    {
        get
        {
            if (_Shop_Jifeng == null)
            {
                // Filtered with IsIntegralShop. JiFengShopData below uses IsJiFengShop, which
                // tests the same SHOP_TYPE.INTEGRAL_SHOP condition, so both properties hold the
                // same rows in separate list instances.
                _Shop_Jifeng = ShopData.Objects.FindAll(IsIntegralShop);
            }
            return _Shop_Jifeng;
        }
    }

    private static List<PVPAwardsData> _PVPDailyAward = null;
    public static List<PVPAwardsData> PVPDailyAward
    {
        get
        {
            if (_PVPDailyAward == null)
            {
                // Daily rows of PVPAwardsData, cached on first read in table order; the returned
                // list is the cache itself.
                _PVPDailyAward = PVPAwardsData.Objects.FindAll(IsDailyAward);
            }
            return _PVPDailyAward;
        }
    }

    private static List<PVPAwardsData> _PVPWeekAward = null;
    public static List<PVPAwardsData> PVPWeekAward
    {
        get
        {
            if (_PVPWeekAward == null)
            {
                // Weekly counterpart of PVPDailyAward, filtered by PVP_AWARD_TYPE.Week and cached
                // the same way.
                _PVPWeekAward = PVPAwardsData.Objects.FindAll(IsWeekAward);
            }
            return _PVPWeekAward;
        }
    }

    private static List<ShopData> _JiFengShopData = null;
    public static List<ShopData> JiFengShopData
    {
        get
        {
            if (_JiFengShopData == null)
            {
                _JiFengShopData = ShopData.Objects.FindAll(IsJiFengShop);
            }
            return _JiFengShopData;
        }
    }

    static CsvData<UserInitData> _userInitData = null;
    public static CsvData<UserInitData> UserInitData
    {
        get
        {
            if (_userInitData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    // The local path decodes the raw bytes as UTF-8 itself and turns every '|'
                    // into a double quote before parsing, so a '|' in this file stands for a quote
                    // character. The bundle path parses .text without that replacement. Both paths
                    // pass a fourth constructor argument that the other tables omit.
                    string text = Encoding.UTF8.GetString(Resources.Load<TextAsset>("Data/UserInitData").bytes);
                    text = text.Replace("|", "\"");
                    _userInitData = new CsvData<UserInitData>(text, "Id", 3, 3);
                }
                else
                {
                    _userInitData = new CsvData<UserInitData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "UserInitData").text, "Id", 3, 3);
                }
            }
            return _userInitData;
        }
        // Assigning null through the setter makes the next read rebuild the table, repeating the
        // '|' replacement in local mode.
        set
        {
            _userInitData = value;
        }
    }

    static CsvData<PlayerPrefsEnumData> _PlayerPrefsEnumData = null;
    public static CsvData<PlayerPrefsEnumData> PlayerPrefsEnumData
    {
        get
        {
            if (_PlayerPrefsEnumData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _PlayerPrefsEnumData = new CsvData<PlayerPrefsEnumData>(Resources.Load<TextAsset>("Data/PlayerPrefsEnumData").text, "Id", 3);
                }
                else
                {
                    _PlayerPrefsEnumData = new CsvData<PlayerPrefsEnumData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "PlayerPrefsEnumData").text, "Id", 3);
                }
            }
            return _PlayerPrefsEnumData;
        }
    }

    /// <summary>
    /// Gets the player prefs enum data by type.
    /// </summary>
    /// <returns>The player prefs enum data.</returns>
    /// <param name="type">Type.</param>
    public static PlayerPrefsEnumData GetPlayerPrefsEnumDataByType(PlayerPrefsEnum type)
    {
        foreach (PlayerPrefsEnumData data in PlayerPrefsEnumData.Objects)
        {
            // Finds the row whose Id equals the enum member's underlying integer, so the table's
            // Ids must follow PlayerPrefsEnum numbering; renumbering the enum changes which row
            // each member finds.
            if (data.Id == (int)type)
            {
                return data;
            }
        }
        return null;
    }

    static CsvData<WuGongData> _wuGongData = null;
    /// <summary>
    /// 武功配置数据
    /// </summary>
    public static CsvData<WuGongData> WuGongData
    {
        get
        {
            if (_wuGongData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _wuGongData = new CsvData<WuGongData>(Resources.Load<TextAsset>("Data/WuGongData").text, "Id", 3);
                }
                else
                {
                    _wuGongData = new CsvData<WuGongData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "WuGongData").text, "Id", 3);
                }
            }
            return _wuGongData;
        }
    }

    public static WuGongData GetMinWuGongDataByItemId(int itemId)
    {
        // Returns the base (step 0) row for the item, scanning in table order, or null if the item
        // has no step-0 row.
        for (int i = 0; i < WuGongData.Objects.Count; i++)
        {
            int id = WuGongData.Objects[i].Id;
            if (WuGongData.Objects[i].ItemId == itemId)
            {
                // An Id carries its step in its last two decimal digits: id - (id / 100) * 100
                // equals id % 100 for non-negative ids, so 1203 has step 3 and 1200 step 0.
                int step = id - (id / 100) * 100;
                if (step == 0)
                {
                    return WuGongData.Objects[i];
                }
            }
        }
        return null;
    }

    static Dictionary<int, List<WuGongData>> _wuGongDataDict = null;
    public static Dictionary<int, List<WuGongData>> WuGongDataDict
    {
        get
        {
            if (_wuGongDataDict == null)
            {
                // Groups every row under its Id rounded down to a multiple of 100, so Ids 1200 to
                // 1299 share key 1200, each list in table order. Built once through the CsvData
                // indexer and Length. The dictionary itself is returned, so callers that add to
                // its lists alter the cache.
                _wuGongDataDict = new Dictionary<int, List<WuGongData>>();
                for (int i = 0; i < WuGongData.Length; i++)
                {
                    int needId = WuGongData[i].Id / 100 * 100;
                    if (!_wuGongDataDict.ContainsKey(needId))
                    {
                        _wuGongDataDict.Add(needId, new List<WuGongData>());
                    }
                    _wuGongDataDict[needId].Add(WuGongData[i]);
                }
            }
            return _wuGongDataDict;
        }
    }

    static CsvData<WuGongUpgradeData> _wuGongUpgradeData = null;
    /// <summary>
    /// 武功等级升级数据 
    /// </summary>
    /// <value>The wu gong upgrade data.</value>
    public static CsvData<WuGongUpgradeData> WuGongUpgradeData
    {
        get
        {
            if (_wuGongUpgradeData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _wuGongUpgradeData = new CsvData<WuGongUpgradeData>(Resources.Load<TextAsset>("Data/WuGongUpgradeData").text, "Id", 3);
                }
                else
                {
                    _wuGongUpgradeData = new CsvData<WuGongUpgradeData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "WuGongUpgradeData").text, "Id", 3);
                }
            }
            return _wuGongUpgradeData;
        }
    }
    public static WuGongData GetNextStepWuGongData(WuGongData curWuGongData)
    {
        // Looks within the same hundred group (Id / 100) for the row whose Step is one higher:
        // current Id 1203 with Step 3 returns the group-12 row with Step 4. With no such row it
        // returns curWuGongData itself, so comparing the result with the argument shows whether a
        // next step exists.
        WuGongData nextWuGongData = curWuGongData;
        foreach (WuGongData data in WuGongData.Objects)
        {
            if (curWuGongData.Id / 100 == data.Id / 100 && curWuGongData.Step == data.Step - 1)
            {
                nextWuGongData = data;
                break;
            }
        }
        return nextWuGongData;
    }

    public static WuGongUpgradeData GetNextLvWuGongData(WuGongUpgradeData curData)
    {
        // The next level is the row whose Id is exactly one more than curData.Id, so level ids
        // must be consecutive. When none exists, curData itself is returned.
        WuGongUpgradeData nextWuGongData = curData;
        for (int i = 0; i < WuGongUpgradeData.Length; i++)
        {
            if (nextWuGongData.Id == WuGongUpgradeData[i].Id - 1)
            {
                nextWuGongData = WuGongUpgradeData[i];
                break;
            }
        }
        return nextWuGongData;
    }

    public static WuGongData GetMaxStepWuGongData(int curWuGongId)
    {
        // The top step is whichever row in the same hundred group has IsMax set, found in table
        // order; null if the group has none.
        foreach (WuGongData data in WuGongData.Objects)
        {
            if (curWuGongId / 100 == data.Id / 100 && data.IsMax)
            {
                return data;
            }
        }
        return null;
    }

    static CsvData<LoadingSceneTipsData> _loadingSceneTipsData = null;
    public static CsvData<LoadingSceneTipsData> LoadingSceneTipsData
    {
        get
        {
            if (_loadingSceneTipsData == null)
            {
                if (ConfigManager.Instance.UseLocalData)
                {
                    _loadingSceneTipsData = new CsvData<LoadingSceneTipsData>(Resources.Load<TextAsset>("Data/LoadingSceneTipsData").text, "Id", 3);
                }
                else
                {
                    _loadingSceneTipsData = new CsvData<LoadingSceneTipsData>(AssetBundleManager.Load<TextAsset>(AssetType.Data, "LoadingSceneTipsData").text, "Id", 3);
                }
            }
            return _loadingSceneTipsData;
        }
    }

    public static List<LoadingSceneTipsData> GetLoadingSceneTipsData(int cardId)
    {
        // Returns the tips for one card in table order, or an empty list when the card has none.
        List<LoadingSceneTipsData> loadingSceneTipsDatas = new List<LoadingSceneTipsData>();
        foreach (LoadingSceneTipsData data in LoadingSceneTipsData.Objects)
        {
            if (data.CardId == cardId)
            {
                loadingSceneTipsDatas.Add(data);
            }
        }
        return loadingSceneTipsDatas;
    }

    public static void LoadData()
    {

    }

    /// <summary>
    /// Filters that FindAll uses for the cached lists above. They are static fields assigned during
    /// type initialization, before any getter can use them, so their place at the end of the class
    /// does not matter. Each casts the row's integer type column to the enum before comparing.
    /// </summary>
    private static Predicate<ParagraphData> IsIntegralParagraph = delegate (ParagraphData x) { return ((PARAGRAPH_TYPE)x.ParagraphType).Equals(PARAGRAPH_TYPE.INTEGRAL); };
    private static Predicate<ParagraphData> IsPvpParagraph = delegate (ParagraphData x) { return ((PARAGRAPH_TYPE)x.ParagraphType).Equals(PARAGRAPH_TYPE.PVP); };
    private static Predicate<ShopData> IsIntegralShop = delegate (ShopData x) { return ((SHOP_TYPE)x.ShopType).Equals(SHOP_TYPE.INTEGRAL_SHOP); };
    private static Predicate<PVPAwardsData> IsDailyAward = delegate (PVPAwardsData x) { return ((PVP_AWARD_TYPE)x.AwardType).Equals(PVP_AWARD_TYPE.Daily); };
    private static Predicate<PVPAwardsData> IsWeekAward = delegate (PVPAwardsData x) { return ((PVP_AWARD_TYPE)x.AwardType).Equals(PVP_AWARD_TYPE.Week); };
    private static Predicate<ShopData> IsJiFengShop = delegate (ShopData x) { return ((SHOP_TYPE)x.ShopType).Equals(SHOP_TYPE.INTEGRAL_SHOP); };
}
