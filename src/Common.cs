/*
 * Static helper hub for a Unity game client: shared tuning constants, lookup tables and resource
 * paths, plus helpers that read config rows through DataManager and the logged-in player's cached
 * state through ProxyUser. The busiest flow is item bookkeeping. UpdateItemNumber writes a new
 * absolute count into the cached user data, passes any increase to TriggerAward so the awards
 * panel can show the gain, and broadcasts HUD refresh messages. Reward helpers parse pipe- and
 * semicolon-separated config strings into id/count pairs, roll random drops and merge extra items.
 * Gift-bag helpers filter lists by server switches before a random pick. Many helpers read
 * ProxyUser.Instance.RecLogin directly, so they need a completed login, and the public static
 * fields are mutable shared state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

/// <summary>
/// Every member is static and there is no instance state; the public static fields can be
/// reassigned by any caller at runtime.
/// </summary>
public class Common
{

    //僵尸系统
    public static DieDirectionType DieDirectionType = DieDirectionType.RightUp;
    public static float ZombieFlyHeight = 1.0f;

    //公式
    public static int MagicAmount = 1000;

    /// <summary>
    /// Folder prefixes under Resources; each ends in a slash so a file name can be appended
    /// directly.
    /// </summary>
    public static string WeaponIconResourcesPath = "Prefab/Weapons/UI/";
    public static string WeaponBoyResourcesPath = "Prefab/Weapons/Boy/";
    public static string WeaponShopResourcesPath = "Prefab/Weapons/UI/Shop/";

    public static int EndLevel = 1000;

    public static bool IsGuide = false;

    public static float CharacterDefaultZ = 0.3f;

    /// <summary>
    /// Maps an entry system to the HUD that belongs to it; an indexer lookup for a system not
    /// listed here throws KeyNotFoundException, so absent systems need ContainsKey or TryGetValue.
    /// </summary>
    public static Dictionary<SystemType, HudType> SystemToHudsDict = new Dictionary<SystemType, HudType>()
    {
        { SystemType.JiFenShai,HudType.HudIntegralMatch},
        { SystemType.JueDouChang,HudType.Hud3vs3Ready},
        { SystemType.Level_FuBen,HudType.HudLevelMap},
        { SystemType.Resource_FuBen,HudType.HudResources},
        { SystemType.ShopSystem,HudType.HudShop},
        { SystemType.EquipSystem,HudType.HudEquip},
        { SystemType.MoppingSystem,HudType.HudMopping},
        { SystemType.LoveSystem,HudType.HudLove},
        { SystemType.WuXueSystem,HudType.HudWuXue},
        { SystemType.HuoDongSystem,HudType.HudHuoDong},
        { SystemType.XiaKeSystem,HudType.HudXiaKe},
        { SystemType.LiBaoSystem,HudType.HudBuyGiftBag},
        { SystemType.EliteSystem,HudType.HudEliteLevel},
        { SystemType.PaiHangBangSystem,HudType.HudPaiHangBang},
        { SystemType.GongGaoSystem,HudType.HudGongGao},
        { SystemType.LotterySystem,HudType.HudLottery},
        { SystemType.DailyAwardSystem,HudType.HudDailyAward},
        { SystemType.ShareSystem,HudType.HudShare},
        { SystemType.FashionShopSystem,HudType.HudFashionShop},
    };

    //缺省人物高度
    public static float CharacterDefaultHeight = 4.15f;

    //缺省人物活动范围
    public static Rect DefaultMoveRange = new Rect(0f, -2f, 18f, 3f);

    //游戏角色尺寸
    public static float SingleGameOrthographic = 2.4f;

    //消耗体力值进入关卡
    public static int CostTiLiZhiForLevel = 5;

    //血量颜色
    public static Color BlueHealthColor = new Color(0.3254902f, 0.4117647f, 0.8784314f);
    public static Color GreenHealthColor = new Color(0.6470588f, 0.9098039f, 0.3647059f);
    public static Color RedHealthColor = new Color(0.8823529f, 0f, 0f);

    //卡牌返回之后位置
    public static Vector3 CardReturnPos = new Vector3(10000f, 10000f, 1000f);

    //不消耗类的小礼包
    public static int NoControlBigGiftBagId = 5;

    //art资源地址
    public static string RESOURCE_PATH = "http://resources.game.example/condorheroes/";
    /// <summary>
    /// GetResourcePath uses this base instead of RESOURCE_PATH when ConfigManager.Instance.CDNFast
    /// is set.
    /// </summary>
    public static string CDN_PATH = "http://res.game.example/condorheroes/";

    //武功可以装备的最大数量
    public static int WuGongEquipMaxCount = 3;

    //周奖励相关
    public static int WeekRewardDayth = 7;

    /// <summary>
    /// Fallback read by IsFirstTimeToday when no day has been stored for a key; it must stay in a
    /// format DateTime.Parse accepts, or that check throws.
    /// </summary>
    public static string LongLongTime = "2016-11-15 20:57:10";

    /// <summary>
    /// Effect prefab name for each buff type; a buff type without an entry has no effect name in
    /// this table.
    /// </summary>
    public static Dictionary<BuffType, string> BuffFxs = new Dictionary<BuffType, string>(){
        {BuffType.BuffFixedBody   ,"EF_Buff_DingShen_001"},
        {BuffType.BuffPoison      ,"EF_Buff_DiaoXue"},
        {BuffType.BuffReduceSpeed ,"EF_Buff_JianSu"},
        {BuffType.BuffVertigo     ,"XuanYun"},
        {BuffType.BuffBaTi        ,"EF_Buff_BaTi"},
        {BuffType.BuffAddSpeed    ,"EF_Buff_KuangBao"},
        {BuffType.BuffAddHealth    ,"EF_Buff_JiaXue" },
        {BuffType.BuffInvincible    ,"EF_Buff_WuDi" },
        {BuffType.BuffAddAttack    ,"EF_Buff_ShangHaiTiSheng" },
        {BuffType.BuffGanDian    ,"EF_Buff_GanDian" },
    };

    public static List<BuffType> ThisBuffInMiddlePosition = new List<BuffType>() { 
        BuffType.BuffAddAttack,
    };

    /// <summary>
    /// Same lookup shape as BuffFxs, keyed by passive skill type, for looping effects.
    /// </summary>
    public static Dictionary<PassiveSkillType, string> LoopPassiveSkillFxs = new Dictionary<PassiveSkillType, string>(){
        {PassiveSkillType.Block   ,"EF_Buff_GeDang"},
        {PassiveSkillType.OppoAddHurtByHealth,"EF_BaoShang"},
        {PassiveSkillType.Vampire,"EF_Buff_XiXue"},
    };

    public static List<int> GuideLevels = new List<int>() { 1, 2 };

    public static int WuGongGuideLevel = 4;
    public static int ChangeMemberGuideLevel = 6;
    public static int UnlockUserShareLevel = 9;

    public static int DianZanCiShu = 1;

    public static List<int> FuLiGiftIds = new List<int>() { 1, 4 };

    /// <summary>
    /// Must stay declared above BanLiBaoByChannels: static field initializers run in textual order,
    /// so the list there copies the value 1 when the class initializes. Moving this line below it
    /// would copy 0, and later changes to this field never reach that list.
    /// </summary>
    public static int SmallPayGiftId = 1;

    /// <summary>
    /// Keyed by channel name string; each list holds the gift bag ids blocked for that channel.
    /// </summary>
    public static Dictionary<string, List<int>> BanLiBaoByChannels = new Dictionary<string, List<int>>() {
        {"4399", new List<int>(){ SmallPayGiftId } },
    };

    public static List<int> ManCardIds = new List<int>() { 102, 138 };

    /// <summary>
    /// Read by GetTiLiRecoverTime: 4 * 60 = 240 for diamond members and 8 * 60 = 480 for every
    /// other tier.
    /// </summary>
    public static int RECOVER_TIME_TIME0 = 4 * 60;
    public static int RECOVER_TIME_TIME1 = 8 * 60;

    /// <summary>
    /// Stamina caps chosen by GetTiLiMaxValue: 120 for diamond members, 80 otherwise.
    /// </summary>
    public static int MAX_TILI_0 = 120;
    public static int MAX_TILI_1 = 80;

    public static int MONTH_CARD_DAY = 30;

    //如下一次存储时间到达则对玩家数据存储
    public static int HandUploadUserSaveDuration = 15;

    /// <summary>
    /// Gift bags that ServerControlSomeGiftBags removes and ServerControlBigCostCost refuses unless
    /// the server's LargeGoods switch is non-zero.
    /// </summary>
    public static List<int> BigCostGiftBagIds = new List<int>() { 66, 67, 68, 69, };

    public static float MoveLimitX1 = 0f;
    public static float MoveLimitX2 = -2f;
    public static float MoveLimitY1 = 0.90476f;
    public static float MoveLimitY2 = 0.9762f;

    public static string DamageTextPath = "Prefab/Effect/DamageText";
    public static string DamageTextPath_1 = "Prefab/Effect/DamageText_1";
    public static string DamageTextPath_Chinese = "Prefab/Effect/DamageText_Chinese";

    /// <summary>
    /// Passive skill types whose damage is shown; only membership in this list matters.
    /// </summary>
    public static List<PassiveSkillType> ShowDamageForPS = new List<PassiveSkillType>() {
        PassiveSkillType.Crit,
        PassiveSkillType.Block,
        PassiveSkillType.Backstab,
        PassiveSkillType.OppoAddHurtByHealth,
    };

    /// <summary>
    /// Casts the raw int to the enum, then, when Flipped, mirrors the horizontal part: Left and
    /// Right swap, as do LeftUp and RightUp. Any other value, including an int with no named
    /// member, passes through unchanged. Example: the Left value with Flipped true gives Right, and
    /// with Flipped false stays Left.
    /// </summary>
    public static DieDirectionType GetDieDirectionType(int dir, bool Flipped)
    {
        DieDirectionType dieDirectionType = (DieDirectionType)dir;
        if (Flipped)
        {
            if(dieDirectionType == DieDirectionType.Left)
            {
                dieDirectionType = DieDirectionType.Right;
            }
            else if(dieDirectionType == DieDirectionType.LeftUp)
            {
                dieDirectionType = DieDirectionType.RightUp;
            }
            else if (dieDirectionType == DieDirectionType.Right)
            {
                dieDirectionType = DieDirectionType.Left;
            }
            else if(dieDirectionType == DieDirectionType.RightUp)
            {
                dieDirectionType = DieDirectionType.LeftUp;
            }
        }
        return dieDirectionType;
    }

    /// <summary>
    /// Returns the rig bone name for an enum member. Five members are spelled out because their
    /// bone names contain a space, which an identifier cannot: L_Thigh_XW becomes "L Thigh_XW",
    /// with only the first underscore turned into a space. Every other member falls back to its
    /// identifier via ToString, so a new member needs its own branch only if its bone name differs
    /// from that identifier.
    /// </summary>
    public static string GetAnimBoneType(AnimBoneType boneType)
    {
        if (boneType == AnimBoneType.L_Thigh_XW)
        {
            return "L Thigh_XW";
        }
        else if (boneType == AnimBoneType.L_Calf_XW)
        {
            return "L Calf_XW";
        }
        else if (boneType == AnimBoneType.R_Thigh_XW)
        {
            return "R Thigh_XW";
        }
        else if (boneType == AnimBoneType.Skirt_After)
        {
            return "Skirt After";
        }
        else if (boneType == AnimBoneType.L_Foot)
        {
            return "L Foot";
        }
        else
        {
            return boneType.ToString();
        }
    }

    /// <summary>
    /// Fragment ids 1 to 4 map to the matching GlobalText names; any other id, including 0 or a
    /// negative, returns the first name instead of failing.
    /// </summary>
    public static string GetWeaponFragmentName(int id)
    {
        if (id == 1)
        {
            return GlobalText.WeaponFragmentName1;
        }
        else if (id == 2)
        {
            return GlobalText.WeaponFragmentName2;
        }
        else if (id == 3)
        {
            return GlobalText.WeaponFragmentName3;
        }
        else if (id == 4)
        {
            return GlobalText.WeaponFragmentName4;
        }
        else
        {
            return GlobalText.WeaponFragmentName1;
        }
    }

    /// <summary>
    /// True only for CharacterType.Enemy; Role, Partner and any other type count as not opposed.
    /// </summary>
    public static bool IsOppose(CharacterType characterType)
    {
        if (characterType == CharacterType.Enemy)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //是否包含某个字符
    public static bool IncludeCharacterType(EffectTargetType targetType, CharacterType selfCharacterType, CharacterType characterType)
    {
        // Decides whether characterType belongs to the target group of an effect cast by
        // selfCharacterType. For Role: Friend means Partner only, Own means Role, Enemy means
        // Enemy. For Enemy: Friend means Enemy, Own is always false, Enemy means Partner or Role.
        // For Partner: Friend means Partner or Role, Own is always false, Enemy means Enemy.
        // Example: a Partner casting a Friend effect includes the Role, but a Role casting one
        // does not include itself.
        if (selfCharacterType == CharacterType.Role)
        {
            if (targetType == EffectTargetType.Friend)
            {
                if (characterType == CharacterType.Partner)
                {
                    return true;
                }
            }
            else if (targetType == EffectTargetType.Own)
            {
                if (characterType == CharacterType.Role)
                {
                    return true;
                }
            }
            else if (targetType == EffectTargetType.Enemy)
            {
                if (characterType == CharacterType.Enemy)
                {
                    return true;
                }
            }
        }
        else if (selfCharacterType == CharacterType.Enemy)
        {
            if (targetType == EffectTargetType.Friend)
            {
                if (characterType == CharacterType.Enemy)
                {
                    return true;
                }
            }
            else if (targetType == EffectTargetType.Own)
            {
                return false;
            }
            else if (targetType == EffectTargetType.Enemy)
            {
                if (characterType == CharacterType.Partner || characterType == CharacterType.Role)
                {
                    return true;
                }
            }
        }
        else if (selfCharacterType == CharacterType.Partner)
        {
            if (targetType == EffectTargetType.Friend)
            {
                if (characterType == CharacterType.Partner || characterType == CharacterType.Role)
                {
                    return true;
                }
            }
            else if (targetType == EffectTargetType.Own)
            {
                return false;
            }
            else if (targetType == EffectTargetType.Enemy)
            {
                if (characterType == CharacterType.Enemy)
                {
                    return true;
                }
            }
        }
        // Reached only when no branch above returned true. All then includes every character
        // whatever the caster, and a caster type outside the three handled above can match nothing
        // but All.
        if (targetType == EffectTargetType.All)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Delegates to Unity's Bounds.Contains, which tests all three axes, unlike IsIntersects below.
    /// </summary>
    public static bool IsInBounds(Bounds bound, Vector3 point)
    {
        return bound.Contains(point);
    }

    /// <summary>
    /// Overlap test on X and Y only; Z is ignored, so boxes at different depths still count as
    /// touching. The comparisons are strict, so boxes that merely share an edge intersect:
    /// bound1.max.x equal to bound2.min.x passes every check and returns true.
    /// </summary>
    public static bool IsIntersects(Bounds bound1, Bounds bound2)
    {
        if (bound1.min.x > bound2.max.x)
        {
            return false;
        }
        else if (bound1.max.x < bound2.min.x)
        {
            return false;
        }
        else if (bound1.min.y > bound2.max.y)
        {
            return false;
        }
        else if (bound1.max.y < bound2.min.y)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Returns the middle of the XY overlap rectangle with z fixed at 0. Example: x ranges [0,4]
    /// and [2,6] overlap on [2,4], giving x = 2 + (4 - 2) / 2 = 3. For boxes that do not overlap,
    /// min exceeds max and the formula still yields a point midway across the gap between them.
    /// </summary>
    public static Vector3 GetHitPoint(Bounds bound1, Bounds bound2)
    {
        float minX = Mathf.Max(bound1.min.x, bound2.min.x);
        float minY = Mathf.Max(bound1.min.y, bound2.min.y);

        float maxX = Mathf.Min(bound1.max.x, bound2.max.x);
        float maxY = Mathf.Min(bound1.max.y, bound2.max.y);
        return new Vector3(minX + (maxX - minX) / 2, minY + (maxY - minY) / 2, 0);
    }


    //攻击点和重量算法
    public static Vector3 GetRandomWeightPos(Bounds bound1, Bounds bound2, int weight1, int weight2, int weight3, int weight4)
    {
        // Same overlap rectangle as GetHitPoint; unitX and unitY are its half-width and
        // half-height, and center is its middle.
        float minX = Mathf.Max(bound1.min.x, bound2.min.x);
        float minY = Mathf.Max(bound1.min.y, bound2.min.y);

        float maxX = Mathf.Min(bound1.max.x, bound2.max.x);
        float maxY = Mathf.Min(bound1.max.y, bound2.max.y);

        float unitX = (maxX - minX) / 2;
        float unitY = (maxY - minY) / 2;
        Vector3 center = new Vector3(minX + unitX, minY + unitY, 0);

        // Four bands built at 0.25, 0.5, 0.75 and 1.0 of those half-extents, each paired with one
        // of the caller's weights; Vector3WeightCategory turns a band into a position.
        List<Vector3WeightCategory> categories = new List<Vector3WeightCategory>();
        Vector3WeightCategory weightCategory1 = new Vector3WeightCategory(center, unitX, unitY, 0.25f, weight1);
        Vector3WeightCategory weightCategory2 = new Vector3WeightCategory(center, unitX, unitY, 0.5f, weight2);
        Vector3WeightCategory weightCategory3 = new Vector3WeightCategory(center, unitX, unitY, 0.75f, weight3);
        Vector3WeightCategory weightCategory4 = new Vector3WeightCategory(center, unitX, unitY, 1.0f, weight4);
        categories.Add(weightCategory1);
        categories.Add(weightCategory2);
        categories.Add(weightCategory3);
        categories.Add(weightCategory4);
        Vector3 pos = center;
        // The sum of GetWeight over all bands sets the range of the random draw below.
        int totalWeight = 0;
        foreach (Vector3WeightCategory weightCategory in categories)
        {
            totalWeight += weightCategory.GetWeight();
        }
        // A negative total returns the centre. A total of zero ends there too by another path:
        // Random.Range(0, 0) returns 0, no band satisfies 0 <= 0 < 0, and pos keeps its centre
        // value.
        if (totalWeight < 0)
        {
            return center;
        }
        // Weighted pick: draw in [0, totalWeight) and walk the bands, each owning a slice as wide
        // as its weight. Example with weights 10, 20, 30 and 40: a draw of 35 skips [0,10) and
        // [10,30) and lands in [30,60), the 0.75 band. A band with weight 0 owns an empty slice
        // and is never chosen.
        int randWeight = UnityEngine.Random.Range(0, totalWeight);
        int lastWeight = 0;

        foreach (Vector3WeightCategory weightCategory in categories)
        {
            if (lastWeight <= randWeight && randWeight < lastWeight + weightCategory.GetWeight())
            {
                pos = weightCategory.GetPos();
                break;
            }
            lastWeight += weightCategory.GetWeight();
        }

        return pos;
    }

    // 卡牌等级
    public static Sprite LoadCardLevelSprite(CARD_LEVEL cardLevel, bool bigSprite = false)
    {
        // Builds the sprite prefab path from the level name, adding Small_ unless bigSprite is
        // set: level B gives .../CardLevel_Small_B by default and .../CardLevel_B with bigSprite
        // true.
        return GetSpriteFromResources(ResourceType.Textures + "/Card/CardLevel/CardLevel_" + (bigSprite ? string.Empty : "Small_") + cardLevel.ToString());
    }

    //奖励特效飞上去
    public static void TriggerAward(int itemId, int itemNum)
    {
        // Global switch: while AttachRewardPop is false, no award popup is shown and nothing else
        // is done.
        if (!GameRunningData.Instance.AttachRewardPop)
        {
            return;
        }

        // The main menu never shows the popup. In the Test scene it shows only after a
        // FightModeSingleTest run has its result over; any other fight mode, or none, suppresses
        // it there. The scene name is read in two ways: Application.loadedLevelName for the menu
        // and GameRunningData.GetLoadedLevelName for Test.
        string loadedLevelName = Application.loadedLevelName;
        if (loadedLevelName == SceneName.MainMenu.ToString())
        {
            return;
        }
        else if (GameRunningData.Instance.GetLoadedLevelName() == SceneName.Test.ToString())
        {
            if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode is FightModeSingleTest)
            {
                if (!FightManager.Instance.CurFightMode.HasResultOver)
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        // Reuses the awards panel if one is open and opens it otherwise, so several gains in a row
        // feed the same panel.
        HudAwardsPanel hud = HudManager.Instance.GetHud(HudType.HudAwardsPanel) as HudAwardsPanel;
        if (hud == null)
        {
            hud = HudManager.Instance.OpenHud(HudType.HudAwardsPanel) as HudAwardsPanel;
        }

        // Item id 6 is not added to the panel, although the panel has already been opened by this
        // point.
        if (hud != null && itemId != 6)
        {
            hud.AddItem(itemId, itemNum);
        }
    }

    /// <summary>
    /// itemNum is the new absolute total, not a delta. For counted resources the method compares it
    /// with the cached value, pops an award for any increase, stores the new total and broadcasts
    /// the matching refresh. Example: cached Gold 100 and itemNum 150 pops 50 and stores 150;
    /// itemNum 80 pops nothing and stores 80.
    /// </summary>
    public static void UpdateItemNumber(int itemId, int itemNum)
    {
        // The item row decides the branch through its ItemType; its result is used without a null
        // check, so itemId must exist in NewItemData.
        NewItemData itemData = DataManager.NewItemData.GetObject(itemId);

        if (itemData.ItemType == (int)ItemType.IntegralMedal)
        {
            // Integral medals live in the separate integral record, not in RecLogin; while that
            // record is not loaded the update is dropped, yet REFRESH_ITEM is still broadcast at
            // the end.
            if (ProxyUser.Instance.RecGetUserIntegralData != null)
            {
                if (ProxyUser.Instance.RecGetUserIntegralData.info.metal < itemNum)
                {
                    Common.TriggerAward(itemId, itemNum - ProxyUser.Instance.RecGetUserIntegralData.info.metal);
                }
                
                ProxyUser.Instance.RecGetUserIntegralData.info.metal = itemNum;

                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.USERINTEGRALDATA_UPDATA.ToString());
            }
        }
        else if (itemData.ItemType == (int)ItemType.Gold)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.Gold < itemNum)
                {
                    Common.TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Gold);
                }

                ProxyUser.Instance.RecLogin.UserInfo.Gold = itemNum;

                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
            }
        }
        else if (itemData.ItemType == (int)ItemType.PhysicalValues)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.TiLi < itemNum)
                {
                    Common.TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.TiLi);
                }

                ProxyUser.Instance.RecLogin.UserInfo.TiLi = itemNum;

                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_TILI.ToString());
            }
        }
        else if (itemData.ItemType == (int)ItemType.Silver)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.Silver < itemNum)
                {
                    Common.TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Silver);
                }


                ProxyUser.Instance.RecLogin.UserInfo.Silver = itemNum;

                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
            }
        }
        else if (itemData.ItemType == (int)ItemType.Exp)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.Exp < itemNum)
                {
                    Common.TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Exp);
                }


                ProxyUser.Instance.RecLogin.UserInfo.Exp = itemNum;

                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_EXP.ToString());
            }
        }
        else if (itemData.ItemType == (int)ItemType.ActiveValue)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.ActiveValue < itemNum)
                {
                    Common.TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.ActiveValue);
                }


                ProxyUser.Instance.RecLogin.UserInfo.ActiveValue = itemNum;

                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_ACTIVY_VALUE.ToString());
            }
        }
        else if (itemData.ItemType == (int)ItemType.EquipMaterials)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                // A bag item gets a zero entry first, so an item the player never had pops its
                // whole count as the award; the ContainsKey test that follows is then always true.
                // The two fragment branches below repeat this pattern.
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);
                }

                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                    {
                        Common.TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                    }


                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;

                    Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MATERIALS.ToString());
                }
            }
        }
        else if (itemData.ItemType == (int)ItemType.KungFuFlagmemt)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);
                }

                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                    {
                        Common.TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                    }


                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;

                    Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MATERIALS.ToString());
                }
            }
        }
        else if (itemData.ItemType == (int)ItemType.CharacterFlagment)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);
                }

                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                    {
                        Common.TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                    }


                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;

                    Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MATERIALS.ToString());
                }
            }
        }
        else if (itemData.ItemType == (int)ItemType.DiamondVIP)
        {
            // VIP items raise VipType instead of adding to a count. Diamond is granted from any
            // other tier. RecLogin must be set here, as these VIP branches read it without the
            // null check the resource branches use.
            if (ProxyUser.Instance.RecLogin.UserInfo.VipType != VipType.DiamondVip)
            {
                ProxyUser.Instance.RecLogin.UserInfo.VipType = VipType.DiamondVip;
                // ResetAllVipRefreshData reads the new VipType, so it must run after the
                // assignment above; calling it first would load the old tier's counts.
                ResetAllVipRefreshData(ProxyUser.Instance.RecLogin);
                // The tip shows the tier through VipChineseType cast from the new VipType, so the
                // two enums must keep matching numeric values.
                HudCongratulate.Instance.PlayTips("恭喜您晋升为[ffff00]" + ((VipChineseType)ProxyUser.Instance.RecLogin.UserInfo.VipType).ToString() + "[-]", false, 1f);
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDRAGE_USER_VIP.ToString());
            }
        }
        else if (itemData.ItemType == (int)ItemType.GoldVIP)
        {
            // Gold is granted only below gold, so it never lowers a diamond member.
            if (ProxyUser.Instance.RecLogin.UserInfo.VipType < VipType.GoldVip)
            {
                ProxyUser.Instance.RecLogin.UserInfo.VipType = VipType.GoldVip;
                ResetAllVipRefreshData(ProxyUser.Instance.RecLogin);
                HudCongratulate.Instance.PlayTips("恭喜您晋升为[ffff00]" + ((VipChineseType)ProxyUser.Instance.RecLogin.UserInfo.VipType).ToString() + "[-]", false, 1f);
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDRAGE_USER_VIP.ToString());
            }
        }
        else if (itemData.ItemType == (int)ItemType.SilverVIP)
        {
            // Silver is granted only to players with no membership, so it never lowers gold or
            // diamond.
            if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.NoneVip)
            {
                ProxyUser.Instance.RecLogin.UserInfo.VipType = VipType.SilverVip;
                ResetAllVipRefreshData(ProxyUser.Instance.RecLogin);
                HudCongratulate.Instance.PlayTips("恭喜您晋升为[ffff00]" + ((VipChineseType)ProxyUser.Instance.RecLogin.UserInfo.VipType).ToString() + "[-]", false, 1f);
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDRAGE_USER_VIP.ToString());
            }
        }
        else if (itemData.ItemType == (int)ItemType.MonthCard)
        {
            // For a month card, itemNum is the remaining day count. It appears in the tip and is
            // written both to the bag slot and to MonthCardRemindTime. The bag slot is set through
            // the indexer, which adds the key when it is missing.
            HudCongratulate.Instance.PlayTips(string.Format("恭喜您获得月卡(剩余{0}天)", itemNum), false, 1f);
            ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;
            ProxyUser.Instance.RecLogin.UserInfo.MonthCardRemindTime = itemNum;
            if (ProxyUser.Instance.RecLogin.UserInfo.MonthCardRemindTime > 0)
            {
                ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.MonthCard, ProxyUser.Instance.RecLogin.UserInfo.MonthCardRemindTime);
            }

            // Local purchase counter kept in PlayerPrefs: read with a default of 0, incremented,
            // sent to the analytics event with the 次 suffix, then stored back.
            int buyCount = PlayerPrefs.GetInt(PlayerPrefsEnum.BuyMonthCardCount.ToString(), 0);
            buyCount++;
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.MonthCard, buyCount+"次");
            PlayerPrefs.SetInt(PlayerPrefsEnum.BuyMonthCardCount.ToString(), buyCount);

            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_MONTH_CARD.ToString());
        }
        else if (itemData.ItemType == (int)ItemType.WuGongFastMaxLv)
        {
            // These two item types carry no count; each only broadcasts a request message and
            // leaves the work to whatever listens for it.
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REQING_WUXUE_FAST_MAX_LV.ToString());
        }
        else if (itemData.ItemType == (int)ItemType.WuGongFastMaxStep)
        {
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REQING_WUXUE_FAST_MAX_STEP.ToString());
        }
        else if (itemData.ItemType == (int)ItemType.Realive)
        {
            // A revive item revives in the current fight mode if one exists; with none, only the
            // final broadcast happens.
            if (FightManager.Instance.CurFightMode != null)
            {
                FightManager.Instance.CurFightMode.Realive();
            }
        }
        else if (itemData.ItemType == (int)ItemType.WeaponCoin)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.WeaponCoin < itemNum)
                {
                    Common.TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.WeaponCoin);
                }

                ProxyUser.Instance.RecLogin.UserInfo.WeaponCoin = itemNum;

                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_WEAPON_COIN.ToString());
            }
        }
        else if (itemData.ItemType == (int)ItemType.SkinCoin)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.SkinCoin < itemNum)
                {
                    Common.TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.SkinCoin);
                }

                ProxyUser.Instance.RecLogin.UserInfo.SkinCoin = itemNum;

                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SKIN_COIN.ToString());
            }
        }
        else if (itemData.ItemType == (int)ItemType.Weapon || itemData.ItemType == (int)ItemType.Skin)
        {
            // A weapon or skin item unlocks a fashion. If the player already owns it, or the
            // fashion row marks it as default, it is converted into the matching coin instead of
            // being granted a second time.
            bool isHaveFashion = false;
            FashionData tempFashionData = DataManager.GetFashionDataByItemId(itemData.ID);
            if (tempFashionData == null)
            {
                // A fashion item with no fashion row logs an error and returns before the final
                // REFRESH_ITEM broadcast.
                Debug.LogError("fashionData == nul");
                return;
            }

            List<int> hasFashions = FashionUtil.GetFashions((ItemType)itemData.ItemType);
            if (hasFashions.Contains(tempFashionData.Id))
            {
                isHaveFashion = true;
            }
            else
            {
                if (tempFashionData.IsDefault != 0)
                {
                    isHaveFashion = true;
                }
            }

            if (isHaveFashion)
            {
                // Starts as WeaponCoin so the variable is assigned on every path; the two branches
                // then pick by item type.
                ItemType fashionCoinItemType = ItemType.WeaponCoin;
                if (itemData.ItemType == (int)ItemType.Weapon)
                {
                    fashionCoinItemType = ItemType.WeaponCoin;
                }
                else if (itemData.ItemType == (int)ItemType.Skin)
                {
                    fashionCoinItemType = ItemType.SkinCoin;
                }
                // The refund is CostThisCoin scaled by ReleaseRate percent and truncated:
                // CostThisCoin 200 with ReleaseRate 30 gives (int)(200 * 0.3) = 60, and a rate of
                // 0 gives 0.
                int releaseCoin = (int)(tempFashionData.CostThisCoin * (tempFashionData.ReleaseRate / 100f));
                HudCongratulate.Instance.PlayTips(string.Format("该{0}已拥有,分解获得[5bd202]{1}[-]枚{2}", FashionUtil.GetFashionName((ItemType)itemData.ItemType),
                    releaseCoin.ToString(), FashionUtil.GetFashionName(fashionCoinItemType)), true, 1f);

                // The refund goes to the server through ReqExchangeItem, with the first dictionary
                // empty and the coin amount in the second, keyed by the coin ItemType's numeric
                // value.
                Dictionary<int, int> getItems = new Dictionary<int, int>();
                Dictionary<int, int> costItems = new Dictionary<int, int>();
                costItems.Add((int)fashionCoinItemType, releaseCoin);
                ProxyUser.Instance.ReqExchangeItem(getItems, costItems, 1f, false, null, null, true);
            }
            else
            {
                // Not owned and not default: ask the server to grant the fashion.
                ProxyUser.Instance.ReqGainFashion(tempFashionData.Id, ItemType.None, 0, (ItemType)itemData.ItemType, true);
            }
        }

        // Sent on every path that reaches here, carrying the id so listeners can filter by item.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_ITEM.ToString(), itemId);
    }

    /// <summary>
    /// Reads the cached count for an item. It returns 0 when the backing record is missing or when
    /// the type has no branch, which includes PhysicalValues, the VIP types and the month card. Bag
    /// types insert a zero entry as a side effect, so even this read can change the bag dictionary.
    /// </summary>
    public static int GetItemNumber(int itemId)
    {
        int number = 0;

        NewItemData itemData = DataManager.NewItemData.GetObject(itemId);
        if (itemData.ItemType == (int)ItemType.IntegralMedal)
        {
            if (ProxyUser.Instance.RecGetUserIntegralData != null)
            {
                number = ProxyUser.Instance.RecGetUserIntegralData.info.metal;
            }
        }
        else if (itemData.ItemType == (int)ItemType.Gold)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                number = ProxyUser.Instance.RecLogin.UserInfo.Gold;
            }
        }
        else if (itemData.ItemType == (int)ItemType.Silver)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                number = ProxyUser.Instance.RecLogin.UserInfo.Silver;
            }
        }
        else if (itemData.ItemType == (int)ItemType.Exp)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                number = ProxyUser.Instance.RecLogin.UserInfo.Exp;
            }
        }
        else if (itemData.ItemType == (int)ItemType.ActiveValue)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                number = ProxyUser.Instance.RecLogin.UserInfo.ActiveValue;
            }
        }
        else if (itemData.ItemType == (int)ItemType.EquipMaterials)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);
                }

                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    number = ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId];
                }
            }
        }
        else if (itemData.ItemType == (int)ItemType.KungFuFlagmemt)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);
                }

                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    number = ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId];
                }
            }
        }
        else if (itemData.ItemType == (int)ItemType.CharacterFlagment)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);
                }

                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    number = ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId];
                }
            }
        }

        return number;
    }

    /// <summary>
    /// Lists the systems where an item type can be obtained, in display order. Silver has three;
    /// EquipMaterials and every type without a branch return an empty list, not null.
    /// </summary>
    public static List<SystemType> GetItemSystemPath(ItemType itemType)
    {
        List<SystemType> systemTypePath = new List<SystemType>();
        if (itemType == ItemType.IntegralMedal)
        {
            systemTypePath.Add(SystemType.JiFenShai);
        }
        else if (itemType == ItemType.Gold)
        {
            systemTypePath.Add(SystemType.ShopSystem);
        }
        else if (itemType == ItemType.Silver)
        {
            systemTypePath.Add(SystemType.ShopSystem);
            systemTypePath.Add(SystemType.Level_FuBen);
            systemTypePath.Add(SystemType.Resource_FuBen);
        }
        else if (itemType == ItemType.Exp)
        {
            systemTypePath.Add(SystemType.Level_FuBen);
        }
        else if (itemType == ItemType.EquipMaterials)
        {
            
        }
        else if (itemType == ItemType.KungFuFlagmemt)
        {
            systemTypePath.Add(SystemType.ShopSystem);
        }
        else if (itemType == ItemType.CharacterFlagment)
        {
            systemTypePath.Add(SystemType.ShopSystem);
        }
        return systemTypePath;
    }

    /// <summary>
    /// Takes one pooled Card per CardInfo, parents it and lays the cards out in a row along local X
    /// at c * dis. With the defaults, three cards sit at 0, 55 and 110, each scaled to 0.8. The 2D
    /// collider is switched off so these display cards take no clicks. ReturnCardItems gives them
    /// back under the same pool key.
    /// </summary>
    public static void BorrowCardItems(List<CardInfo> cards, Transform parent, float dis = 55, float scale = 0.8f)
    {
        for (int c = 0; c < cards.Count; c++)
        {
            GameObject card = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/Items/Card");
            Card cardCom = card.GetComponent<Card>();
            cardCom.transform.parent = parent.transform;
            cardCom.transform.localPosition = new Vector3(c * dis, 0f, 0f);
            cardCom.transform.localScale = new Vector3(scale, scale, scale);
            cardCom.Init(DataManager.CharacterData.GetObject(cards[c].CardId), cards[c].CardStar);
            cardCom.BoxCollider2d.enabled = false;
        }
    }

    public static void ReturnCardItems(GameObject parent)
    {
        // The true argument includes inactive children, so cards hidden after borrowing still go
        // back to the pool.
        Card[] cards = parent.GetComponentsInChildren<Card>(true);
        if (cards == null)
        {
            return;
        }

        for (int c = 0; c < cards.Length; c++)
        {
            PoolManager.Instance.ReturnResource(ResourceType.Hud + "/Items/Card", cards[c].gameObject);
        }
    }

    /// <summary>
    /// Turns a CostData row into at most two id/count entries; a slot with id 0 counts as empty and
    /// is skipped, so the list can be empty.
    /// </summary>
    public static List<NewItemStruct> GetCostData(CostType costType)
    {
        List<NewItemStruct> costDatas = new List<NewItemStruct>();
        CostData costData = DataManager.CostData.GetObject((int)costType);
        if (costData.CostItemID1 != 0)
        {
            NewItemStruct data1 = new NewItemStruct(costData.CostItemID1, costData.CostItemNumber1);
            costDatas.Add(data1);
        }
        if (costData.CostItemID2 != 0)
        {
            NewItemStruct data2 = new NewItemStruct(costData.CostItemID2, costData.CostItemNumber2);
            costDatas.Add(data2);
        }
        return costDatas;
    }

    /// <summary>
    /// Input.mousePosition has its origin at the bottom left and GUI space at the top left, so Y is
    /// flipped against Screen.height: on a 1080-high screen, mouse y 1000 becomes GUI y 80.
    /// </summary>
    public static Vector2 GetMouseGUIPos()
    {
        return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
    }

    /// <summary>
    /// Inclusive on all four edges, unlike Unity's Rect.Contains, which leaves out xMax and yMax.
    /// </summary>
    public static bool IsInRect(Vector2 point, Rect rect)
    {
        if (point.x >= rect.x && point.x <= rect.xMax && point.y >= rect.y && point.y <= rect.yMax)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Loads the frame whose prefab is named after the quality enum member, under Textures/Goods.
    /// </summary>
    public static Sprite GetItemQualityKuang(QUALITY_EMUM type)
    {
        Sprite qualityKuang = GetSpriteFromResources(ResourceType.Textures + "/Goods/" + type                                               );
        return qualityKuang;
    }

    /// <summary>
    /// Takes SpriteName from the equip row; equipId must exist in EquipData.
    /// </summary>
    public static Sprite GetEquipSprite(int equipId)
    {
        Sprite qualityKuang = GetSpriteFromResources(ResourceType.Textures + "/Equip/" + DataManager.EquipData.GetObject(equipId).SpriteName);
        return qualityKuang;
    }

    /// <summary>
    /// Tint for each quality. WHITE, TOTAL and any unlisted value keep the white default. The RGB
    /// values match the hex tags from GetQualityColorByString, e.g. green 91, 210, 2 is 5b d2 02,
    /// so the two methods change together.
    /// </summary>
    public static Color GetQualityColor(QUALITY_EMUM type)
    {
        Color color = new Color(1f, 1f, 1f, 1f);
        if (type == QUALITY_EMUM.QUALITY_WHITE)
        {
            color = new Color(1f, 1f, 1f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_GREEN)//绿
        {
            color = new Color(91f / 255f, 210f / 255f, 2f / 255f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_BLUE)//蓝
        {
            color = new Color(43f / 255f, 182f / 255f, 1f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_PUREPLE)//紫
        {
            color = new Color(189f / 255f, 51f / 255f, 254f / 255f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_ORANGE)//橙
        {
            color = new Color(1f, 106f / 255f, 25f / 255f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_GOLDEN)//金
        {
            color = new Color(1f, 162f / 255f, 41f / 255f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_TOTAL)
        {
            color = new Color(1f, 1f, 1f, 1f);
        }
        return color;
    }

    /// <summary>
    /// Same palette as GetQualityColor, in bracketed hex tag form like the ones closed with [-] in
    /// the tip strings of this class; the default is white.
    /// </summary>
    public static string GetQualityColorByString(QUALITY_EMUM type)
    {
        string color = "[FFFFFF]";
        if (type == QUALITY_EMUM.QUALITY_GREEN)//绿
        {
            color = "[5bd202]";
        }
        else if (type == QUALITY_EMUM.QUALITY_BLUE)//蓝
        {
            color = "[2bb6ff]";
        }
        else if (type == QUALITY_EMUM.QUALITY_PUREPLE)//紫
        {
            color = "[bd33fe]";
        }
        else if (type == QUALITY_EMUM.QUALITY_ORANGE)//橙
        {
            color = "[ff6a19]";
        }
        else if (type == QUALITY_EMUM.QUALITY_GOLDEN)//金
        {
            color = "[ffa229]";
        }
        else if (type == QUALITY_EMUM.QUALITY_TOTAL)
        {
            color = "[FFFFFF]";
        }
        return color;
    }

    /// <summary>
    /// A separate, stronger palette for effects; GOLDEN and ORANGE share the same RGB of 255, 132,
    /// 0 here.
    /// </summary>
    public static Color GetEffectQualityColor(QUALITY_EMUM type)
    {
        Color color = new Color(1f, 1f, 1f, 1f);
        if (type == QUALITY_EMUM.QUALITY_WHITE)
        {
            color = new Color(1f, 1f, 1f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_GREEN)//绿
        {
            color = new Color(55f / 255f, 227f / 255f, 0f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_BLUE)//蓝
        {
            color = new Color(26f / 255f, 75f / 255f, 1f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_PUREPLE)//紫
        {
            color = new Color(113f / 255f, 0f, 197f / 255f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_ORANGE)//橙
        {
            color = new Color(1f, 132f / 255f, 0f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_GOLDEN)//金
        {
            color = new Color(255 / 255f, 132 / 255f, 0f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_TOTAL)
        {
            color = new Color(1f, 1f, 1f, 1f);
        }
        return color;
    }

    /// <summary>
    /// Purple and golden each have their own dark background; every other quality gets the same
    /// dark default.
    /// </summary>
    public static Color GetFashionBgColor(QUALITY_EMUM quality)
    {
        if (quality == QUALITY_EMUM.QUALITY_PUREPLE)//紫
        {
            return new Color(27f / 255f, 1f / 255f, 37f / 255f);
        }
        else if (quality == QUALITY_EMUM.QUALITY_GOLDEN)//金
        {
            return new Color(80f / 255f, 30f / 255f, 0f / 255f);
        }
        return new Color(3f / 255f, 31f / 255f, 45f / 255f);
    }

    /// <summary>
    /// Starts from white and overwrites RGB only for blue, purple and golden; alpha stays 1 in
    /// every case.
    /// </summary>
    public static Color GetFashionSmallBGColor(QUALITY_EMUM qualityEnum)
    {
        Color color = new Color(1f, 1f, 1f, 1f);
        if (qualityEnum == QUALITY_EMUM.QUALITY_BLUE)//蓝
        {
            color.r = 17f / 255f;
            color.g = 118f / 255f;
            color.b = 203f / 255f;
        }
        else if (qualityEnum == QUALITY_EMUM.QUALITY_PUREPLE)//紫
        {
            color.r = 140f / 255f;
            color.g = 24f / 255f;
            color.b = 188f / 255f;
        }
        else if (qualityEnum == QUALITY_EMUM.QUALITY_GOLDEN)//金
        {
            color.r = 215f / 255f;
            color.g = 86f / 255f;
            color.b = 0f / 255f;
        }
        return color;
    }

    /// <summary>
    /// Same shape as GetFashionSmallBGColor, with lighter name colours; other qualities stay white.
    /// </summary>
    public static Color GetFashionNameColor(QUALITY_EMUM qualityEnum)
    {
        Color color = new Color(1f, 1f, 1f, 1f);
        if (qualityEnum == QUALITY_EMUM.QUALITY_BLUE)//蓝
        {
            color.r = 43f / 255f;
            color.g = 241f / 255f;
            color.b = 253f / 255f;
        }
        else if (qualityEnum == QUALITY_EMUM.QUALITY_PUREPLE)//紫
        {
            color.r = 252f / 255f;
            color.g = 121f / 255f;
            color.b = 247f / 255f;
        }
        else if (qualityEnum == QUALITY_EMUM.QUALITY_GOLDEN)//金
        {
            color.r = 1f;
            color.g = 240f / 255f;
            color.b = 74f / 255f;
        }
        return color;
    }

    //获取某主将装备的最大装备ID
    public static int GetMaxEquipId(int equipId)
    {
        // Id 0 means no equipment and returns 0 without touching the table.
        if (equipId == 0)
        {
            return 0;
        }

        // Returns the largest Id among all equips that share this equip's EquipType, whatever the
        // input id was: with ids 301, 305 and 303 of that type, the result is 305.
        EquipType equipType = DataManager.EquipData.GetObject(equipId).EquipType;
        List<EquipData> equips = DataManager.GetEquipDatasFromType(equipType);
        int maxEquipId = 0;
        for (int i = 0; i < equips.Count; i++)
        {
            if (maxEquipId < equips[i].Id)
            {
                maxEquipId = equips[i].Id;
            }
        }

        return maxEquipId;
    }

    /// <summary>
    /// Builds a level's fixed rewards and then, when firstPass is set, appends the first-pass
    /// rewards with FirstPass = true, so the fixed rewards always come first in the list.
    /// </summary>
    public static List<LevelRewardItemData> GetLevelRewardItems(int levelId, bool firstPass)
    {
        NewLevelData levelData = DataManager.NewLevelData.GetObject(levelId);
        List<LevelRewardItemData> levelRewards = new List<LevelRewardItemData>();

        List<Vector2> rewardItems = GetRewardItemsByStr(levelData.RewardItems);
        // Resource levels scale each reward count by player level: count + Lv *
        // RESOURCE_LEVEL_REWARD_PARAM, computed in float and truncated by the int cast below.
        // Example: base 100, Lv 20 and param 5 give 200. Without login data the base counts are
        // kept.
        if (levelData.LevelSystemType == LevelSystemType.ResourcesLevel && ProxyUser.Instance.RecLogin != null)
        {
            for (int i = 0; i < rewardItems.Count; i++)
            {
                rewardItems[i] = new Vector2(rewardItems[i].x, rewardItems[i].y + (ProxyUser.Instance.RecLogin.UserInfo.Lv * GetStaticData(StaticDataEnum.RESOURCE_LEVEL_REWARD_PARAM)));
            }
        }

        if (rewardItems != null)
        {
            for (int i = 0; i < rewardItems.Count; i++)
            {
                LevelRewardItemData itemData = new LevelRewardItemData();
                itemData.FirstPass = false;
                itemData.ItemId = (int)rewardItems[i].x;
                itemData.ItemNum = (int)rewardItems[i].y;
                itemData.FirstPass = false;
                levelRewards.Add(itemData);
            }
        }

        if (firstPass)
        {
            List<Vector2> firstPassRewardItems = GetRewardItemsByStr(levelData.FirstPassRewardItems);
            for (int i = 0; i < firstPassRewardItems.Count; i++)
            {
                LevelRewardItemData itemData = new LevelRewardItemData();
                itemData.ItemId = (int)firstPassRewardItems[i].x;
                itemData.ItemNum = (int)firstPassRewardItems[i].y;
                itemData.FirstPass = true;
                levelRewards.Add(itemData);
            }
        }

        return levelRewards;
    }

    /// <summary>
    /// Parses id;count pairs separated by |, so "1001;5|1002;3" gives (1001, 5) and (1002, 3).
    /// Entries with fewer than two ints are skipped, extra ints are ignored, and the list returned
    /// is never null, only empty.
    /// </summary>
    public static List<Vector2> GetRewardItemsByStr(string str)
    {
        List<Vector2> rewardItems = new List<Vector2>();
        string[] itemStrs = Util.GetStringArrayFromString(str, '|');
        if (itemStrs != null && itemStrs.Length > 0)
        {
            for (int i = 0; i < itemStrs.Length; i++)
            {
                int[] itemInfos = Util.GetIntArrayFromString(itemStrs[i], ';');
                if (itemInfos == null || itemInfos.Length < 2)
                {
                    continue;
                }
                int arrtId = itemInfos[0];
                int arrtValue = itemInfos[1];

                rewardItems.Add(new Vector2(arrtId, arrtValue));
            }
        }
        return rewardItems;
    }

    /// <summary>
    /// Parses MaybeDropItems as id;count;rate triples separated by |, packed as Vector3(id, count,
    /// rate). The values are read as floats, so id and count are truncated to int before packing;
    /// entries with fewer than three values are skipped.
    /// </summary>
    public static List<Vector3> GetLevelDropItems(int levelId)
    {
        NewLevelData levelData = DataManager.NewLevelData.GetObject(levelId);
        List<Vector3> dropItems = new List<Vector3>();
        string[] itemStrs = Util.GetStringArrayFromString(levelData.MaybeDropItems, '|');
        if (itemStrs != null && itemStrs.Length > 0)
        {
            for (int i = 0; i < itemStrs.Length; i++)
            {
                float[] itemInfos = Util.GetFloatArrayFromString(itemStrs[i], ';');
                if (itemInfos == null || itemInfos.Length < 3)
                {
                    continue;
                }
                int itemId = (int)itemInfos[0];
                int itemNum = (int)itemInfos[1];
                float itemRate = itemInfos[2];

                dropItems.Add(new Vector3(itemId, itemNum, itemRate));
            }
        }

        return dropItems;
    }

    /// <summary>
    /// Assembles the full reward list for a finished or swept level in this order: random drops,
    /// fixed rewards, first-pass rewards, then the caller's extra items. Along the way it reports
    /// the dropped fragment names to analytics.
    /// </summary>
    public static List<LevelRewardItemData> GetLevelPassReward(int levelId, bool firstPass, bool mopping = false, Dictionary<int, int> extentItems = null)
    {
        List<LevelRewardItemData> levelRewards = new List<LevelRewardItemData>();

        NewLevelData levelData = DataManager.NewLevelData.GetObject(levelId);

        List<Vector3> passedDropItems = GetLevelDropItems(levelId);
        foreach (Vector3 item in passedDropItems)
        {
            // A drop succeeds when a uniform draw in [0, 1] falls below its rate: rate 0.3
            // succeeds about 30% of the time, rate 0 never, and rate 1 on every draw except
            // exactly 1.
            float rand = UnityEngine.Random.Range(0, 1f);
            if (rand < item.z)
            {
                LevelRewardItemData itemData = new LevelRewardItemData();
                itemData.FirstPass = false;
                itemData.ItemId = (int)item.x;
                itemData.ItemNum = (int)item.y;

                levelRewards.Add(itemData);
            }

            // Shifts the global UnityEngine.Random seed after every roll, which changes the
            // sequence seen by every other user of UnityEngine.Random as well.
            UnityEngine.Random.seed += 1101;
        }

        // Only the last character fragment and the last kung-fu fragment among the drops are kept,
        // each overwriting earlier ones; both stay empty when no such item dropped.
        string partResult = string.Empty;
        string resultResult = string.Empty;
        for (int i = 0; i < levelRewards.Count; i++)
        {
            if (Common.GetItemType(levelRewards[i].ItemId) == ItemType.CharacterFlagment)
            {
                NewItemData item = DataManager.NewItemData.GetObject(levelRewards[i].ItemId);

                if (item != null)
                {
                    partResult = item.Name;
                }
            }
            else if (Common.GetItemType(levelRewards[i].ItemId) == ItemType.KungFuFlagmemt)
            {
                NewItemData item = DataManager.NewItemData.GetObject(levelRewards[i].ItemId);

                if (item != null)
                {
                    resultResult = item.Name;
                }
            }
        }
        // Analytics events go out only for adventure and elite levels, split by whether the run
        // was a sweep (mopping).
        if (levelData.LevelSystemType == LevelSystemType.AdventureLevel)
        {
            if (mopping)
            {
                CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Level_SweepPart, partResult, resultResult); 
            }
            else
            {
                CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Level_Part, partResult, resultResult);
            }
        }
        else if (levelData.LevelSystemType == LevelSystemType.EliteLevel)
        {
            if (mopping)
            {
                CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Elite_SweepPart, partResult, resultResult); 
            }
            else
            {
                CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Elite_Part, partResult, resultResult);
            }
        }

        List<LevelRewardItemData> firstPassRewardItems = GetLevelRewardItems(levelId, firstPass);
        foreach (LevelRewardItemData item in firstPassRewardItems)
        {
            levelRewards.Add(item);
        }

        // Each extra item merges into the first FirstPass entry with the same id, or is appended
        // as a new FirstPass entry; pairs with key or value 0 are ignored. Example: first-pass
        // reward (2001, 10) plus extra {2001: 5} becomes (2001, 15), while a random drop with id
        // 2001 is left alone because its FirstPass is false.
        if (extentItems != null)
        {
            foreach (KeyValuePair<int, int> item in extentItems)
            {
                if (item.Key != 0 && item.Value != 0)
                {
                    bool hadAdd = false;
                    for (int i = 0; i < levelRewards.Count; i++)
                    {
                        if (levelRewards[i] != null && levelRewards[i].ItemId == item.Key && levelRewards[i].FirstPass)
                        {
                            levelRewards[i].ItemNum += item.Value;
                            hadAdd = true;
                            break;
                        }
                    }

                    if (!hadAdd)
                    {
                        LevelRewardItemData levelReward = new LevelRewardItemData();
                        levelReward.FirstPass = true;
                        levelReward.ItemId = item.Key;
                        levelReward.ItemNum = item.Value;
                        levelRewards.Add(levelReward);
                    }
                }
            }
        }
        return levelRewards;
    }

    /// <summary>
    /// Derives the type from the id range: the result is the largest ItemType value not above
    /// itemId. Enum.GetValues returns the members in ascending order of their unsigned value, so
    /// the loop stops at the first member above the id. Example: if members had values 100 and 400,
    /// id 250 would map to the 100 member and id 400 to the 400 member. An id of 0 or below returns
    /// None.
    /// </summary>
    public static ItemType GetItemType(int itemId)
    {
        ItemType itemType = ItemType.None;
        if(itemId <= 0)
        {
            return itemType;
        }
        foreach(ItemType item in Enum.GetValues(typeof(ItemType)))
        {
            if((int)item > itemId)
            {
                return itemType;
            }
            itemType = item;
        }

        return itemType;
    }

    /// <summary>
    /// Returns the MinY and MaxY of the street matched against Util.GetOriginalID(streetId). With
    /// no match, the default (-2, 1) is returned, which is the same Y span as DefaultMoveRange (y
    /// from -2 to -2 + 3).
    /// </summary>
    public static Vector2 GetMapRangeY(int streetId)
    {
        Vector2 range = new Vector2(-2f, 1f);
        foreach (StreetData street in DataManager.StreetDatas.Objects)
        {
            if (street.StreetId == Util.GetOriginalID(streetId))
            {
                range.x = street.MinY;
                range.y = street.MaxY;
                break;
            }
        }

        return range;
    }

    /// <summary>
    /// Weighted sum truncated to int: attack 100, defence 50 and health 1000 give 350 + 585 + 1000
    /// = 1935.
    /// </summary>
    public static int CalculateFightingCapacity(int attack, int defence, int health)
    {
        return (int)(3.5f * attack + 11.7f * defence + 1 * health);
    }

    /// <summary>
    /// Multiplies the base capacity by the sum of the three cards' ThreeVsThreeCapacityParam, each
    /// looked up by card level and star. Example: params 1.0, 1.2 and 0.8 sum to 3.0, so a base of
    /// 1935 gives 5805. Only card1 is tested for emptiness, so card2 and card3 must be real cards.
    /// </summary>
    public static int CalculateTeamFightingCapacity(int attack, int defence, int health, CardInfo card1, CardInfo card2, CardInfo card3)
    {
        // 如果队伍没有卡，就返回战斗力为0
        if (card1 == null || card1.CardId == 0 || card1.CardStar == 0)
        {
            return 0;
        }

        float param = DataManager.GetCardStarLevelData((CARD_LEVEL)DataManager.CardData.GetObject((int)card1.CardId).Level, card1.CardStar).ThreeVsThreeCapacityParam +
                    DataManager.GetCardStarLevelData((CARD_LEVEL)DataManager.CardData.GetObject((int)card2.CardId).Level, card2.CardStar).ThreeVsThreeCapacityParam +
                    DataManager.GetCardStarLevelData((CARD_LEVEL)DataManager.CardData.GetObject((int)card3.CardId).Level, card3.CardStar).ThreeVsThreeCapacityParam;

        float findParam = param * CalculateFightingCapacity(attack, defence, health);

        return (int)findParam;
    }

    /// <summary>
    /// Bag-type items (equip materials and both fragment kinds) open the full get-path panel; every
    /// other type opens the small one. Both panels get the same item, amount needed and source HUD.
    /// </summary>
    public static void OpenItemPathHud(int itemId, int needNum, HudType sourceHud)
    {
        if (Common.GetItemType(itemId) == ItemType.EquipMaterials || Common.GetItemType(itemId) == ItemType.KungFuFlagmemt || Common.GetItemType(itemId) == ItemType.CharacterFlagment)
        {
            ((HudManager.Instance.OpenHud(HudType.HudGoodsGetPath, true) as HudGoodsGetPath)).SetData(itemId, needNum, sourceHud);
        }
        else
        {
            ((HudManager.Instance.OpenHud(HudType.HudGoodsGetPathSmall, true) as HudGoodsGetPathSmall)).SetData(itemId, needNum, sourceHud);
        }
    }

    /// <summary>
    /// Rolls each drop entry for a character and spawns each success at the character's middle
    /// position. The field order here is rate;id;count, unlike the id;count;rate order in
    /// GetLevelDropItems.
    /// </summary>
    public static void CharacterFightDrop(CharacterBase character, string str)
    {
        string[] itemStrs = Util.GetStringArrayFromString(str, '|');
        //item.x：掉落概率 item.y：掉落物Id item.z：掉落数量
        if (itemStrs == null || itemStrs.Length <= 0)
        {
            return;
        }

        for (int i = 0; i < itemStrs.Length; i++)
        {
            float[] itemInfos = Util.GetFloatArrayFromString(itemStrs[i], ';');
            Vector3 itemInfo = Vector3.zero;
            if (itemInfos == null || itemInfos.Length < 3)
            {
                continue;
            }
            else
            {
                itemInfo = new Vector3(itemInfos[0], itemInfos[1], itemInfos[2]);
            }

            // Random.Range(0f, 1f) includes both ends and the test is <=, so a rate of 1 always
            // drops and a rate of 0.25 drops about a quarter of the time.
            float rand = UnityEngine.Random.Range(0f, 1f);

            if (rand <= itemInfo.x)//根据掉落概率决定是否掉落
            {
                DropItemManager.Instance.CreateDropItem(character.GetMiddlePosition(), (int)itemInfo.y, (int)itemInfo.z);
            }
        }
    }

    /// <summary>
    /// Walks UserLevelData in stored order, keeping the ID of the last row whose Exp the player has
    /// reached and stopping at the first row above it, so rows must be in ascending Exp order.
    /// Example with thresholds 0, 100 and 300 and exp 150: the 100 row's ID is returned. Below the
    /// first threshold, or with an empty table, the result is 1.
    /// </summary>
    public static int CalculateLv(int exp)
    {
        int userLevel = 1;
        foreach (UserLevelData userLevelData in DataManager.UserLevelData.Objects)
        {
            if (exp >= userLevelData.Exp)
            {
                userLevel = userLevelData.ID;
            }
            else
            {
                return userLevel;
            }
        }

        return userLevel;
    }

    /// <summary>
    /// Formats the time as yyyy-MM-dd HH:mm:ss and also writes that string to the error log.
    /// </summary>
    public static string GetTimeStamp(System.DateTime st)
    {
        string str = st.ToString("yyyy-MM-dd HH:mm:ss");
        Debug.LogError(str);
        return str;
    }

    /// <summary>
    /// Linear scan that compares the enum member name with each row's StaticDataEnum string; the
    /// first match wins, and an absent name returns 0, which callers receive like any real value.
    /// </summary>
    public static float GetStaticData(StaticDataEnum type)
    {
        foreach (StaticData data in DataManager.StaticData.Objects)
        {
            if (type.ToString() == data.StaticDataEnum)
            {
                return data.Value;
            }
        }
        return 0;
    }

    /// <summary>
    /// UnlockLikingValue holds characterId;likingLevel. With a character id, the entry unlocks once
    /// that character's liking level reaches the required level and the user level reaches
    /// UnlockUserLv; with character id 0 only the user level is checked. A missing or short value,
    /// or loveId 0, returns false.
    /// </summary>
    public static bool UnlockLover(int loveId)
    {
        LoveData loveData = DataManager.LoveData.GetObject(loveId);
        int[] loveUnlockValues = Util.GetIntArrayFromString(loveData.UnlockLikingValue, ';');
        if (loveId == 0 || loveUnlockValues == null || loveUnlockValues.Length < 2)
        {
            return false;
        }

        int needCharacterId = loveUnlockValues[0];
        if (needCharacterId != 0)
        {
            // BeautyInfo is indexed by needCharacterId directly, so that character must already be
            // present in the player's BeautyInfo.
            if (DataManager.GetLikingLvData(ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[needCharacterId].Liking).Id >= loveUnlockValues[1])
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.Lv >= loveData.UnlockUserLv)
                {
                    return true;
                }
            }
        }
        else if (needCharacterId == 0)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.Lv >= loveData.UnlockUserLv)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Cache for the device id from TalkingDataGA, filled by GetReallyDeviceId.
    /// </summary>
    private static string _reallyDeviceId;
    /// <summary>
    /// Resolves the device id in priority order: a PlayerPrefs override when the config allows
    /// phone-side changes and the stored value is non-empty, then ConfigManager.TestDeviceId, then
    /// the real id. An empty override falls through to the next source.
    /// </summary>
    public static string DeviceId()
    {
        string deviceId = string.Empty;

        if (ConfigManager.Instance.PhoneChangeDeviceIdInterface)
        {
            string tempDeviceId = PlayerPrefs.GetString(PlayerPrefsEnum.PhoneTestDeviceId.ToString(), string.Empty);
            if (!string.IsNullOrEmpty(tempDeviceId))
            {
                deviceId = tempDeviceId;
                return deviceId;
            }
        }

        if (!string.IsNullOrEmpty(ConfigManager.Instance.TestDeviceId))
        {
            deviceId = ConfigManager.Instance.TestDeviceId;
        }
        else
        {
            deviceId = GetReallyDeviceId();
        }

        return deviceId;
    }

    public static string GetReallyDeviceId(){
        // The lookup is repeated while the cached value is null or empty, so an empty first answer
        // is not kept.
        if (string.IsNullOrEmpty(_reallyDeviceId))
        {
            _reallyDeviceId = TalkingDataGA.GetDeviceId();
        }
        return _reallyDeviceId;
    }

    /// <summary>
    /// Builds a candidate pool by type, then draws number times with replacement and counts the
    /// hits per item id. Example: number 3 might give {A: 2, B: 1}; number 0 returns an empty
    /// dictionary.
    /// </summary>
    public static Dictionary<int, int> RandomItem(ItemIdSpecialType type, int number)
    {
        List<NewItemData> canRandomItems = new List<NewItemData>();

        if (type == ItemIdSpecialType.RandomB2CCard)
        {
            foreach (CardData cardData in DataManager.CardData.Objects)
            {
                // Card ids serve as item ids here: each B or C level card is looked up in
                // NewItemData by its card ID and kept only if that row exists.
                if (cardData.Level == ((int)CARD_LEVEL.B) || cardData.Level == ((int)CARD_LEVEL.C))
                {
                    NewItemData itemData = DataManager.NewItemData.GetObject(cardData.ID);
                    if (itemData != null)
                    {
                        canRandomItems.Add(itemData);
                    }
                }
            }
        }else if (type == ItemIdSpecialType.Random2S2A2B2CCard)
        {
            foreach (NewItemData itemData in DataManager.NewItemData.Objects)
            {
                // The other pools filter NewItemData by raw ItemType values and keep only positive
                // ids.
                if (itemData.ItemType == 100 && itemData.ID > 0)
                {
                    canRandomItems.Add(itemData);
                }
            }
        }
        else if (type == ItemIdSpecialType.RandomEquipMaterial)
        {
            foreach (NewItemData itemData in DataManager.NewItemData.Objects)
            {
                if (itemData.ItemType == 400 && itemData.ID > 0)
                {
                    canRandomItems.Add(itemData);
                }
            }
        }
        else if (type == ItemIdSpecialType.RandomWuGongMaterial)
        {
            foreach (NewItemData itemData in DataManager.NewItemData.Objects)
            {
                if (itemData.ItemType == 700 && itemData.ID > 0)
                {
                    canRandomItems.Add(itemData);
                }
            }
        }

        Dictionary<int, int> results = new Dictionary<int,int>();

        for (int i = 0; i < number; i++)
        {
            int index = UnityEngine.Random.Range(0, canRandomItems.Count);
            if (!results.ContainsKey(canRandomItems[index].ID))
            {
                results.Add(canRandomItems[index].ID, 0);
            }
            results[canRandomItems[index].ID]++;
        }

        return results;
    }

    /// <summary>
    /// Sets every VipRefreshType counter in ResetCount to the AddCount of the player's current
    /// VipType, creating the dictionary and any missing keys first. Old counts are overwritten, not
    /// added to, and the refresh data must hold an entry for the current VipType.
    /// </summary>
    public static void ResetAllVipRefreshData(RecLogin recLogin)
    {
        if (recLogin.UserInfo.ResetCount == null)
        {
            recLogin.UserInfo.ResetCount = new Dictionary<int, int>();
        }

        foreach (VipRefreshType item in Enum.GetValues(typeof(VipRefreshType)))
        {
            if (!recLogin.UserInfo.ResetCount.ContainsKey((int)item))
            {
                recLogin.UserInfo.ResetCount.Add((int)item, 0);
            }

            Dictionary<VipType, VipRefreshData> tempVipDatas = DataManager.GetVipRefreshData(item);
            recLogin.UserInfo.ResetCount[(int)item] = tempVipDatas[recLogin.UserInfo.VipType].AddCount;
        }
    }

    /// <summary>
    /// Covers inactive children too; a null object is ignored.
    /// </summary>
    public static void ChangeSpriteRenderLayer(string layer, int order, GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        SpriteRenderer[] sprites = obj.GetComponentsInChildren<SpriteRenderer>(true);
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].sortingLayerName = layer;
            sprites[i].sortingOrder = order;
        }
    }

    /// <summary>
    /// Builds a level's fixed team from the semicolon-separated AppointCharacterIds. Each non-zero
    /// id becomes a CardInfo with the player's owned star when it is above 0 and 1 otherwise, plus
    /// the player's current weapon and skin fashion ids. Ids are stored as byte and used as
    /// dictionary keys.
    /// </summary>
    public static Dictionary<int, CardInfo> GetAppointCharacters(NewLevelData levelData)
    {
        Dictionary<int, CardInfo> idCards = new Dictionary<int, CardInfo>();
        int[] appointIds = Util.GetIntArrayFromString(levelData.AppointCharacterIds, ';');
        if (appointIds != null && appointIds.Length > 0)
        {
            for (int i = 0; i < appointIds.Length; i++)
            {
                if (appointIds[i] != 0)
                {
                    CardInfo card = new CardInfo();
                    card.CardId = (byte)appointIds[i];
                    card.CardStar = 1;
                    if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(card.CardId) && ProxyUser.Instance.RecLogin.UserInfo.Cards[card.CardId] > 0)
                    {
                        card.CardStar = ProxyUser.Instance.RecLogin.UserInfo.Cards[card.CardId];
                    }
                    card.WeaponId = ProxyUser.Instance.GetCurrectFashionId(card.CardId, ItemType.Weapon);
                    card.SkinId = ProxyUser.Instance.GetCurrectFashionId(card.CardId, ItemType.Skin);

                    idCards.Add(card.CardId, card);
                }
            }
        }
        return idCards;
    }

    /// <summary>
    /// Shared failure handler: it always closes the wait panel and ends the running guide, and
    /// shows the network error tip only for errorResult 0.
    /// </summary>
    public static void RequestFailedCallback(int errorResult)
    {
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
        if (errorResult == 0)
        {
            HudTips.Instance.PlayTip("网络连接错误,请重试", 1f);
        }

        GuideManager.Instance.End();
    }

    /// <summary>
    /// Chooses the base URL by CDNFast, then adds a sub-folder for Card or HuoDong; other types get
    /// the base alone, which already ends in a slash.
    /// </summary>
    public static string GetResourcePath(ResourceSystemType type)
    {
        string path = string.Empty;

        bool cdnFast = ConfigManager.Instance.CDNFast;

        if (cdnFast)
        {
            path += CDN_PATH;
        }
        else
        {
            path += RESOURCE_PATH;
        }

        if (type == ResourceSystemType.Card)
        {
            path += "Card/";
        }
        else if (type == ResourceSystemType.HuoDong)
        {
            path += "HuoDong/Pic/";
        }
        return path;
    }

    /// <summary>
    /// Keeps one icon per caller through the ref parameter. The instance name stores the data Id,
    /// so a later call with the same Id reuses the instance and only reruns Init and UpdateUI; a
    /// different Id destroys the old one and instantiates the prefab chosen by the paragraph type.
    /// </summary>
    public static void CreateDuanWeiIcon(ParagraphData duanWeiData, Transform parent, ref DuanWeiItem duanWeiItem, bool showDuanWeiLbl = false)
    {
        if (duanWeiItem == null || duanWeiItem.name != duanWeiData.Id.ToString())
        {
            if (duanWeiItem != null)
            {
                GameObject.Destroy(duanWeiItem.gameObject);
            }

            GameObject item = (GameObject)GameRunningData.Instance.Load(ResourceType.Hud + "/Items/" + ((PARAGRAPH_TYPE)duanWeiData.ParagraphType).ToString() + "DuanWeiItem");

            duanWeiItem = ((GameObject)GameObject.Instantiate(item)).GetComponent<DuanWeiItem>();
            duanWeiItem.transform.parent = parent;
            duanWeiItem.transform.localPosition = Vector3.zero;
            duanWeiItem.transform.localScale = Vector3.one;
            // Naming the instance after the Id is what lets the check at the top recognise it on
            // the next call.
            duanWeiItem.name = duanWeiData.Id.ToString();
        }

        duanWeiItem.Init(showDuanWeiLbl);
        duanWeiItem.UpdateUI(duanWeiData);
    }

    /// <summary>
    /// Picks a random gift bag of the given type, preferring the unowned list and falling back to
    /// the full list when no unowned bag is left after server filtering.
    /// </summary>
    public static GiftBagData RandomGiftBagByRule(GiftBagType giftBagType)
    {
        GiftBagData randomData = null;
        List<GiftBagData> unownedCharBags = DataManager.GetGiftBagData(giftBagType, true, true);
        List<GiftBagData> allCharBags = DataManager.GetGiftBagData(giftBagType, true, false);
        
        // Both lists go through the server switch filter before the choice, so a bag the server
        // has switched off is not picked.
        ServerControlSomeGiftBags(ref unownedCharBags);
        ServerControlSomeGiftBags(ref allCharBags);

        if (unownedCharBags.Count != 0)
        {
            randomData = unownedCharBags[UnityEngine.Random.Range(0, unownedCharBags.Count)];
        }
        else
        {
            randomData = allCharBags[UnityEngine.Random.Range(0, allCharBags.Count)];
        }

        return randomData;
    }

    /// <summary>
    /// Chinese numeral for 0 to 7; any other number returns string.Empty.
    /// </summary>
    public static string GetChineseNum(int num)
    {
        string str = string.Empty;
        if (num == 0)
        {
            str = "零";
        }
        else if (num == 1)
        {
            str = "一";
        }
        else if (num == 2)
        {
            str = "二";
        }
        else if (num == 3)
        {
            str = "三";
        }
        else if (num == 4)
        {
            str = "四";
        }
        else if (num == 5)
        {
            str = "五";
        }
        else if (num == 6)
        {
            str = "六";
        }
        else if (num == 7)
        {
            str = "七";
        }
        return str;
    }

    /// <summary>
    /// Sums counts by item id and drops the FirstPass flag: (1, 5) and (1, 3) merge into {1: 8}.
    /// </summary>
    public static Dictionary<int,int> LevelRewardItemDatasToDict(List<LevelRewardItemData> items)
    {
        Dictionary<int, int> list = new Dictionary<int, int>();
        for (int i = 0; i < items.Count; i++)
        {
            if (!list.ContainsKey(items[i].ItemId))
            {
                list.Add(items[i].ItemId, 0);
            }

            list[items[i].ItemId] += items[i].ItemNum;
        }
        return list;
    }


    /// <summary>
    /// Screen aspect relative to 16:9: 1920x1080 gives 1.0, 2340x1080 about 1.22, and a 4:3 screen
    /// 0.75.
    /// </summary>
    public static float GetScreenAdjustValue()
    {
        return (float)Screen.width / (float)Screen.height / (16.0f / 9.0f);
    }

    /// <summary>
    /// Borrows the effect from the pool under Fx/ plus buffName and attaches it to the character.
    /// Returns null when the character is null or the pooled object has no FxBase.
    /// </summary>
    public static FxBase CreateCharacterFx(string buffName, CharacterBase character, Vector3 pos, Vector3 euler, bool localPos = true)
    {
        if (character == null)
        {
            return null;
        }

        FxBase fx = null;

        string buffFxPath = ResourceType.Fx + "/" + buffName;
        GameObject fxObj = PoolManager.Instance.BorrowResource(buffFxPath);
        if (fxObj != null)
        {
            fx = fxObj.GetComponent<FxBase>();
        }

        if (fx != null)
        {
            fx.transform.parent = null;
            fx.transform.parent = character.transform;
            fx.transform.localScale = Vector3.one;
            //设置位置
            if (localPos)
            {
                // localPos decides whether pos is relative to the character or in world space; the
                // rotation is always set locally.
                fx.transform.localPosition = pos;
            }
            else
            {
                fx.transform.position = pos;
            }

            fx.transform.localEulerAngles = euler;

            fx.Init(buffFxPath, 0);
            fx.gameObject.SetActive(true);
        }
        return fx;
    }

    /// <summary>
    /// Returns the adversary's attack, defence and health packed into x, y and z. A config test
    /// override replaces them when its x and z are both above 0, and its y may then be 0.
    /// </summary>
    public static Vector3 GetJiFenShaiAdversaryGFX(Adversary data)
    {
        int attack = 0;
        int defence = 0;
        int health = 0;
        if (ConfigManager.Instance.Test3vs3TheirTeamGFX.x > 0 && ConfigManager.Instance.Test3vs3TheirTeamGFX.z > 0)
        {
            attack = (int)ConfigManager.Instance.Test3vs3TheirTeamGFX.x;
            defence = (int)ConfigManager.Instance.Test3vs3TheirTeamGFX.y;
            health = (int)ConfigManager.Instance.Test3vs3TheirTeamGFX.z;
        }
        else
        {
            attack = data.attack;
            defence = data.defence;
            health = data.health;
        }
        Vector3 tempData = Vector3.zero;
        tempData.x = attack;
        tempData.y = defence;
        tempData.z = health;
        return tempData;
    }

    /// <summary>
    /// Always returns three cards. The config test team replaces the adversary's cards only when it
    /// has exactly three ids and the first is non-zero; in that case only CardId is set on fresh
    /// CardInfo objects.
    /// </summary>
    public static List<CardInfo> GetJiFenShaiAdversaryCardIds(Adversary data)
    {
        List<CardInfo> cards = new List<CardInfo>();
        CardInfo card1 = new CardInfo();
        CardInfo card2 = new CardInfo();
        CardInfo card3 = new CardInfo();
        if (ConfigManager.Instance.Test3vs3TheirTeams.Length == 3 && ConfigManager.Instance.Test3vs3TheirTeams[0] != 0)
        {
            card1.CardId = ConfigManager.Instance.Test3vs3TheirTeams[0];
            card2.CardId = ConfigManager.Instance.Test3vs3TheirTeams[1];
            card3.CardId = ConfigManager.Instance.Test3vs3TheirTeams[2];
        }
        else
        {
            card1 = data.card1;
            card2 = data.card2;
            card3 = data.card3;
        }
        cards.Add(card1);
        cards.Add(card2);
        cards.Add(card3);
        return cards;
    }

    /// <summary>
    /// Returns (player capacity, adversary capacity) for the integral match team; a null adversary
    /// scores 0. Both RecLogin and RecGetUserIntegralData must be loaded.
    /// </summary>
    public static Vector2 GetCPPoints(Adversary adversary)
    {
        UserInfo userInfo = ProxyUser.Instance.RecLogin.UserInfo;
        UserIntegralData userIntegralData = ProxyUser.Instance.RecGetUserIntegralData.info;

        int userCP = Common.CalculateTeamFightingCapacity(userInfo.Attack, userInfo.Defence, userInfo.Health, userIntegralData.Card1, userIntegralData.Card2, userIntegralData.Card3);

        int adversaryCP = 0;
        if (adversary != null)
        {
            List<CardInfo> tempCardInfos = GetJiFenShaiAdversaryCardIds(adversary);

            adversaryCP = Common.CalculateTeamFightingCapacity(adversary.attack, adversary.defence, adversary.health, tempCardInfos[0], tempCardInfos[1], tempCardInfos[2]);
        }

        return new Vector2(userCP, adversaryCP);
    }

    /// <summary>
    /// Stores today's server date as yyyy-MM-dd under the enum name plus prefsExtern;
    /// IsFirstTimeToday compares against this value.
    /// </summary>
    public static void MarkDoneToday(PlayerPrefsEnum playerPrefsEnum, string prefsExtern = "")
    {
        PlayerPrefsUtil.SetString(playerPrefsEnum.ToString() + prefsExtern, ServerTime.Instance.GetTime().ToString("yyyy-MM-dd"));
    }

    /// <summary>
    /// True when the stored day differs from today's server date. An unset key reads as
    /// LongLongTime, so it counts as a first time unless the server date is that same day.
    /// </summary>
    public static bool IsFirstTimeToday(PlayerPrefsEnum playerPrefsEnum, string prefsExtern = "")
    {
        string lastData = PlayerPrefsUtil.GetString(playerPrefsEnum.ToString() + prefsExtern, LongLongTime);
        if (DateTime.Parse(lastData).ToString("yyyy-MM-dd") != ServerTime.Instance.GetTime().ToString("yyyy-MM-dd"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// With no bag given, RandomGiftBagByRule picks a normal gift bag before the buy panel opens.
    /// </summary>
    public static void PopNormalGift(GiftBagData giftBagData = null)
    {
        if (giftBagData == null)
        {
            giftBagData = RandomGiftBagByRule(GiftBagType.NormalGiftBag);
        }
        HudBuyGiftBag hud = (HudManager.Instance.OpenHud(HudType.HudBuyGiftBag, true) as HudBuyGiftBag);
        hud.SetData(giftBagData.Id, false, true);
    }

    /// <summary>
    /// Sets the HUD the nested common panel returns to; a system type without a branch leaves
    /// formerHud unchanged.
    /// </summary>
    public static void OpenFormerHudBySystemType(SystemType type)
    {
        if (type == SystemType.EliteSystem)
        {
            HudMain.Instance.NestCommonPanel.formerHud = HudType.HudEliteLevel;
        }
        else if (type == SystemType.EquipSystem)
        {
            HudMain.Instance.NestCommonPanel.formerHud = HudType.HudEquip;
        }
        else if (type == SystemType.JiFenShai)
        {
            HudMain.Instance.NestCommonPanel.formerHud = HudType.HudIntegralMatch;
        }
        else if (type == SystemType.JueDouChang)
        {
            HudMain.Instance.NestCommonPanel.formerHud = HudType.Hud3vs3Ready;
        }
        else if (type == SystemType.Level_FuBen)
        {
            HudMain.Instance.NestCommonPanel.formerHud = HudType.HudLevelMap;
        }
        else if (type == SystemType.LoveSystem)
        {
            HudMain.Instance.NestCommonPanel.formerHud = HudType.HudLove;
        }
        else if (type == SystemType.Resource_FuBen)
        {
            HudMain.Instance.NestCommonPanel.formerHud = HudType.HudResources;
        }
        else if (type == SystemType.ShopSystem)
        {
            HudMain.Instance.NestCommonPanel.formerHud = HudType.HudShop;
        }
        else if (type == SystemType.WuXueSystem)
        {
            HudMain.Instance.NestCommonPanel.formerHud = HudType.HudWuXue;
        }
        else if (type == SystemType.XiaKeSystem)
        {
            HudMain.Instance.NestCommonPanel.formerHud = HudType.HudXiaKe;
        }
        else if (type == SystemType.LiBaoSystem)
        {
            HudMain.Instance.NestCommonPanel.formerHud = HudType.HudLottery;
        }
        else if (type == SystemType.None)
        {
            HudMain.Instance.NestCommonPanel.formerHud = HudType.None;
        }
    }

    /// <summary>
    /// Unloads unused assets, then runs a full managed collection.
    /// </summary>
    public static void GCCollect()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    /// <summary>
    /// Diamond members get MAX_TILI_0 and every other tier MAX_TILI_1.
    /// </summary>
    public static int GetTiLiMaxValue()
    {
        if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.DiamondVip)
        {
            return MAX_TILI_0;
        }
        else
        {
            return MAX_TILI_1;
        }
    }

    public static int GetTiLiRecoverTime()
    {
        if (ProxyUser.Instance.RecLogin.UserInfo.VipType == VipType.DiamondVip)
        {
            return RECOVER_TIME_TIME0;
        }
        else
        {
            return RECOVER_TIME_TIME1;
        }
    }

    /// <summary>
    /// Packs major.minor.patch into one comparable int: "1.2.3" gives 10203 and "2.0.15" gives
    /// 20015. Minor and patch must stay below 100 or they spill into the next part; fewer than
    /// three parts gives 0.
    /// </summary>
    public static int GetVersionValue(string version)
    {
        int[] strs = Util.GetIntArrayFromString(version, '.');
        if (strs == null || strs.Length < 3)
        {
            return 0;
        }
        return strs[0] * 10000 + strs[1] * 100 + strs[2];
    }

    /// <summary>
    /// True only when the system row exists and its CanOpenHudWhenLock is positive.
    /// </summary>
    public static bool CanOpenHudWhenLock(SystemType systemType)
    {
        SystemData data = DataManager.GetSystemData(systemType);
        if (data != null && data.CanOpenHudWhenLock > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gets the ultimate skill UI prefab named after the character's ModelName, either from the
    /// pool or by a fresh instantiation, names it after the model and calls Init; returns null when
    /// the prefab is missing.
    /// </summary>
    public static UltralSkillUI CreateUlTralSkillUI(CharacterData data, int addLayer, bool pool, float animSpeed = 1f)
    {
        UltralSkillUI charge = null;
        if (pool)
        {
            GameObject chargeObj = PoolManager.Instance.BorrowResource("Prefab/UI/UltralUI/Ultral_" + data.ModelName);
            if (chargeObj == null)
            {
                return null;
            }

            charge = chargeObj.GetComponent<UltralSkillUI>();
        }
        else
        {
            GameObject obj = (GameObject)GameRunningData.Instance.Load("Prefab/UI/UltralUI/Ultral_" + data.ModelName);
            if (obj == null)
            {
                return null;
            }
            charge = ((GameObject)GameObject.Instantiate(obj)).GetComponent<UltralSkillUI>();
        }

        if (charge != null)
        {
            charge.name = data.ModelName;
            charge.Init(addLayer, animSpeed);
        }
        return charge;
    }

    /// <summary>
    /// 是否可以获取月卡任务奖励，这里是每日任务里面的月卡奖励
    /// </summary>
    /// <returns></returns>
    public static bool CanGetMonthCardDailyTaskAward()
    {
        // Needs login data and a finished-task collection. The daily task row is fetched by its
        // fixed id, and the award is claimable while month card days remain and that task is
        // unfinished.
        if (ProxyUser.Instance.RecLogin == null || ProxyUser.Instance.RecLogin.UserInfo.HasFinishDailyTasks == null)
        {
            return false;
        }
        DailyTaskData dailyTaskData = DataManager.DailyTaskData.GetObject(15);
        if (ProxyUser.Instance.RecLogin.UserInfo.MonthCardRemindTime > 0 && !ProxyUser.Instance.IsFinishDailyTask(dailyTaskData))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Red packets show when server control and login exist, the server lists at least one red
    /// packet, and either the server switch is on or the local CJFlag pref is non-zero.
    /// </summary>
    public static bool IsOpenHongBao()
    {
        if (ProxyUser.Instance.RecServerControl == null)
        {
            return false;
        }

        if (ProxyUser.Instance.RecLogin == null)
        {
            return false;
        }

        if (ProxyUser.Instance.RecServerControl.RedPacket == null || ProxyUser.Instance.RecServerControl.RedPacket.Count <= 0)
        {
            return false;
        }

        if(ProxyUser.Instance.RecServerControl.SwitchControl.RedPacket == 0 && PlayerPrefsUtil.GetInt(PlayerPrefsEnum.CJFlag.ToString(), 0) == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Tint for each VIP tier; NoneVip and any unlisted tier give white.
    /// </summary>
    public static Color SetVipEffectColor()
    {
        VipType vipType = ProxyUser.Instance.RecLogin.UserInfo.VipType;
        if (vipType == VipType.NoneVip)
        {
            return Color.white;
        }
        else if(vipType == VipType.SilverVip)
        {
            // 带点银白
            return new Color(219f / 255, 212 / 255f, 184f / 255, 1f);
        }
        else if(vipType == VipType.GoldVip)
        {
            return new Color(1, 0.7254902f,0f,1);
        }
        else if(vipType == VipType.DiamondVip)
        {
            return new Color(0f, 0.627451f, 1f, 1);
        }

        return Color.white;
    }

    /// <summary>
    /// Filters gift bags by server switches: big-cost bags stay only while LargeGoods is non-zero,
    /// bag 4 only while ThreeRMBGoods is non-zero, and with no server control both kinds are
    /// removed. Removals are collected first and applied after the loop, because removing from a
    /// List inside a foreach over it throws InvalidOperationException.
    /// </summary>
    public static void ServerControlSomeGiftBags(ref List<GiftBagData> datas)
    {
        List<GiftBagData> removeList = new List<GiftBagData>();
        foreach(GiftBagData item in datas)
        {
            if (Common.BigCostGiftBagIds.Contains(item.Id))
            {
                if (ProxyUser.Instance.RecServerControl == null ||
                    (ProxyUser.Instance.RecServerControl !=null && ProxyUser.Instance.RecServerControl.SwitchControl.LargeGoods == 0))
                {
                    removeList.Add(item);
                }
            }
            else if (item.Id == 4)
            {
                if (ProxyUser.Instance.RecServerControl == null || (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.ThreeRMBGoods == 0))
                {
                    removeList.Add(item);
                }
            }
        }
        for (int i = 0; i < removeList.Count; i++)
        {
            datas.Remove(removeList[i]);
        }
    }

    /// <summary>
    /// Same rules as the GiftBagData overload, applied to bare gift bag ids.
    /// </summary>
    public static void ServerControlSomeGiftBags(ref List<int> datas)
    {
        List<int> removeList = new List<int>();
        foreach(int item in datas)
        {
            if (Common.BigCostGiftBagIds.Contains(item))
            {
                if (ProxyUser.Instance.RecServerControl == null ||
                    (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.LargeGoods == 0))
                {
                    removeList.Add(item);
                }
            }
            else if (item == 4)
            {
                if (ProxyUser.Instance.RecServerControl == null || (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.ThreeRMBGoods == 0))
                {
                    removeList.Add(item);
                }
            }
        }
        for (int i = 0; i < removeList.Count; i++)
        {
            datas.Remove(removeList[i]);
        }
    }

    /// <summary>
    /// False only for a big-cost bag while LargeGoods is off or server control is missing; every
    /// other id passes.
    /// </summary>
    public static bool ServerControlBigCostCost(int giftBagId)
    {
        if (BigCostGiftBagIds.Contains(giftBagId))
        {
            if (ProxyUser.Instance.RecServerControl == null ||
                    (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.LargeGoods == 0))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Tier colours for indices 1 to 5; any other index gives white.
    /// </summary>
    public static Color SetIntegralDuanWeiLevelColor(int DuanWeiIndex)
    {
        if (DuanWeiIndex == 1)
        {
            return new Color(66f/255, 53f / 255, 39f / 255);
        }
        else if (DuanWeiIndex == 2)
        {
            return new Color(5f / 255, 26f / 255, 87f / 255);
        }
        else if (DuanWeiIndex == 3)
        {
            return new Color(72f / 255, 22f / 255, 0f);
        }
        else if (DuanWeiIndex == 4)
        {
            return new Color(181f/255, 27f / 255, 0f);
        }
        else if (DuanWeiIndex == 5)
        {
            return new Color(234f/255, 201f / 255, 248f / 255);
        }
        return Color.white;
    }

    /// <summary>
    /// Collects the passive skills for a card at a given star. PassiveSkill holds one ;-list per
    /// star slot, separated by |, and slot i applies when cardStar == i + 1 - CardStarShowAdd; with
    /// CardStarShowAdd 0, star 2 reads slot index 1. At the top star, skills.Length -
    /// CardStarShowAdd, MaxStarPassiveSkill is added as well. Id 0 is skipped, and the first skill
    /// of each PassiveSkillType wins.
    /// </summary>
    public static Dictionary<PassiveSkillType, string> GetPassiveSkills(byte characterId, int cardStar)
    {
        Dictionary<PassiveSkillType, string> PassiveSkills = new Dictionary<PassiveSkillType, string>();
        
        CardData carddata = DataManager.CardData.GetObject((int)characterId);
        if (carddata != null)
        {
            List<int> passiveSkillsId = new List<int>();
            PassiveSkills.Clear();
            string[] skills = Util.GetStringArrayFromString(carddata.PassiveSkill, '|');
            if (skills != null && skills.Length > 0)
            {
                for (int i = 0; i < skills.Length; i++)
                {
                    if (cardStar == (i + 1 - carddata.CardStarShowAdd))
                    {
                        int[] tempSkills = Util.GetIntArrayFromString(skills[i], ';');
                        if (tempSkills != null && tempSkills.Length > 0)
                        {
                            passiveSkillsId.AddRange(KGFUtility.ToDynList<int>(tempSkills));
                        }
                    }
                }
            }

            if (cardStar == skills.Length - carddata.CardStarShowAdd)
            {
                passiveSkillsId.Add(carddata.MaxStarPassiveSkill);
            }

            for (int i = 0; i < passiveSkillsId.Count; i++)
            {
                if (passiveSkillsId[i] != 0)
                {
                    PassiveSkillData pskill = DataManager.PassiveSkillData.GetObject(passiveSkillsId[i]);
                    if (pskill != null && !PassiveSkills.ContainsKey(pskill.PassiveSkillType))
                    {
                        PassiveSkills.Add(pskill.PassiveSkillType, pskill.PassiveSkillParam);
                    }
                }
            }
        }
        return PassiveSkills;
    }

    /// <summary>
    /// Key built from Id, task type number and AchieveValue2, plus AchieveValue1 unless
    /// containParam1 is false: Id 3, type 2 and values 10 and 5 give "3_2_10_5", or "3_2_10"
    /// without the last part.
    /// </summary>
    public static string GetDailyTaskKey(DailyTaskData dailyTaskData, bool containParam1 = true)
    {
        if (containParam1)
        {
            return dailyTaskData.Id.ToString() + "_" + ((int)dailyTaskData.TaskAchieveType).ToString() + "_" + dailyTaskData.AchieveValue2 + "_" + dailyTaskData.AchieveValue1;
        }
        else
        {
            return dailyTaskData.Id.ToString() + "_" + ((int)dailyTaskData.TaskAchieveType).ToString() + "_" + dailyTaskData.AchieveValue2;
        }
    }

    /// <summary>
    /// Needs synced server time. True only when the FBGame pref holds a time no more than 3 days
    /// before now; with no stored time the result is false.
    /// </summary>
    public static bool ShowXingShouTaskFlag()
    {
        if (ServerTime.Instance.syncTimeFlag)
        {
            string lastAccessTime = PlayerPrefsUtil.GetString(PlayerPrefsEnum.FBGame.ToString(), string.Empty);
            if (string.IsNullOrEmpty(lastAccessTime))
            {
                return false;
            }
            else
            {
                DateTime accessTime = System.DateTime.Parse(lastAccessTime);
                if ((ServerTime.Instance.GetTime() - accessTime).TotalDays > 3)
                {
                    return false;
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Needs synced time, server control, at least one charge award and a non-zero activity id.
    /// </summary>
    public static bool ShowChongZhiTaskFlag()
    {
        if (ServerTime.Instance.syncTimeFlag)
        {
            if (ProxyUser.Instance.RecServerControl == null)
            {
                return false;
            }
            else
            {
                if (ProxyUser.Instance.RecServerControl.AccumulateCharge.Awards.Count <= 0)
                {
                    return false;
                }

                if (ProxyUser.Instance.RecServerControl.AccumulateCharge.ActivityInfo.ID == 0)
                {
                    return false;
                }

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取某一武将的免费礼包Id
    /// </summary>
    /// <param name="cardId"></param>
    /// <returns></returns>
    public static int GetPopGiftId(byte cardId)
    {
        // Scans gift bags of the normal, silver VIP and gold VIP types in table order and returns
        // the first whose rewards list the card id as an item id, or 0 when none does. The inner
        // break only leaves the reward loop; the check at the top of the outer loop then ends the
        // scan.
        int giftBagId = 0;
        foreach (GiftBagData item in DataManager.GiftBagData.Objects)
        {
            if(giftBagId != 0)
            {
                break;
            }

            if (item.GiftBagType == GiftBagType.NormalGiftBag || item.GiftBagType == GiftBagType.BuySilverVIP || item.GiftBagType == GiftBagType.BuyGoldVIP)
            {
                List<Vector2> rewards = GetRewardItemsByStr(item.Reward);
                if(rewards == null || rewards.Count == 0)
                {
                    continue;
                }

                for (int i = 0; i < rewards.Count; i++)
                {
                    if((int)rewards[i].x == cardId)
                    {
                        giftBagId = item.Id;
                        break;
                    }
                }
            }
        }

        return giftBagId;
    }

    /// <summary>
    /// Filters server activities by isSingleTab. Index -1 returns every match as the filtered list
    /// itself; any other index returns a one-element list when in range and an empty list
    /// otherwise.
    /// </summary>
    public static List<HuoDong> GetHuoDongs(bool singleTab, int index)
    {
        List<HuoDong> resultHuoDongs = new List<HuoDong>();

        List<HuoDong> temps = new List<HuoDong>();

        if (ProxyUser.Instance.RecServerControl != null)
        {
            for (int i = 0; i < ProxyUser.Instance.RecServerControl.HuoDong.Count; i++)
            {
                if (ProxyUser.Instance.RecServerControl.HuoDong[i].isSingleTab == singleTab)
                {
                    temps.Add(ProxyUser.Instance.RecServerControl.HuoDong[i]);
                }
            }
        }

        if (index != -1)
        {
            if (temps.Count - 1 >= index)
            {
                resultHuoDongs.Add(temps[index]);
            }
        }
        else
        {
            resultHuoDongs = temps;
        }


        return resultHuoDongs;
    }

    /// <summary>
    /// 去掉原著IP名称
    /// </summary>
    /// <param name="oldName"></param>
    /// <returns></returns>
    public static string GetNameByIp(string oldName)
    {
        // RecServerControl is read without a null check, so it must be loaded first. A non-zero
        // CardName switch keeps the given name; otherwise a name listed in NoIpName is swapped for
        // its replacement, and any other name is returned as is.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != 0)
        {
            return oldName;
        }

        if (Common.NoIpName.ContainsKey(oldName))
        {
            return Common.NoIpName[oldName];
        }
        return oldName;
    }

    /// <summary>
    /// Replacement display names used by GetNameByIp; keys must match the incoming names exactly.
    /// </summary>
    public static Dictionary<string, string> NoIpName = new Dictionary<string, string>()
    {
        {"杨过", "杨少侠"},
        {"神雕大侠", "神雕侠"},
        {"小龙女", "龙女"},
        {"陆无双", "无双"},
        {"黄蓉", "蓉儿"},
        {"郭芙", "郭芙蓉"},
        {"郭襄", "襄女"},
        {"梅超风", "超风"},
        {"李莫愁", "女魔头"},
        {"程英", "程音"},
        {"华筝", "公主"},
        {"尹志平", "龙骑士"},
        {"赵志敬", "赵道长"},
        {"公孙止", "公孙谷主"},
        {"达尔巴", "二师兄"},
        {"金轮法王", "国师"},
        {"郭靖", "郭巨侠"},
        {"霍都", "小藩王"},
        {"洪七公", "北丐"},
        {"欧阳锋", "西毒"},
        {"黄药师", "东邪"},
        {"柯镇恶", "柯公公"},
        {"丘处机", "丘处机"},
        {"裘千仞", "裘铁掌"},
        {"一灯大师", "南帝"},
        {"周伯通", "老顽童"},
        {"程瑶迦", "女道士"},
        {"史红石", "女丐帮"},
        {"曲傻姑", "女山贼"},
    };

    /// <summary>
    /// Shared scratch fields: every GetSpriteFromResources call overwrites them, so they only ever
    /// hold the last load.
    /// </summary>
    static GameObject _tempObj;
    static UI2DSprite _tempSprite;
    /// <summary>
    /// Loads a prefab GameObject, not a Sprite asset, and returns its UI2DSprite's sprite2D.
    /// gameRunningData switches the loader from Resources.Load to GameRunningData.Load. A path that
    /// loads nothing, or loads something that is not a GameObject, returns null.
    /// </summary>
    public static Sprite GetSpriteFromResources(string path, bool gameRunningData = false)
    {
        if (gameRunningData)
        {
            _tempObj = GameRunningData.Instance.Load(path) as GameObject;
        }
        else
        {
            _tempObj = Resources.Load(path) as GameObject;
        }

        if (_tempObj != null)
        {
            _tempSprite = _tempObj.GetComponent<UI2DSprite>();
            return _tempSprite.sprite2D;
        }
        return null;
    }
}
