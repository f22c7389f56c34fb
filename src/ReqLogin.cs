/*
 * Logs in to the web server and receives the player's full profile as UserInfo. The profile
 * includes currencies, bag and equipment maps, cards, stage progress, gift and task flags, weapons
 * and skins. ReqLogin sets its message type in the constructor rather than in HttpRequest, so the
 * type is fixed when the object is created. UserInfo.Lv derives the level from Exp through a
 * one-entry cache unless a test level is configured.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// web-服务器去登陆
/// </summary>
public class ReqLogin : ReqWebBase
{
    public ReqLogin()
    {
        // Because the type is set here, HttpRequest only needs to forward to the base send.
        WebMsgType = WEB_MSG_TYPE.REQ_LOGIN_WEB;
    }

    public override void HttpRequest()
    {
        base.HttpRequest();
    }
}

public class RecLogin : RecWebBase
{
    public UserInfo UserInfo;
}

public class UserInfo
{
    public string Name;
    public string Uid;
    public Dictionary<int, int> Bag = new Dictionary<int, int>();
    public Dictionary<int, int> Equip = new Dictionary<int, int>();
    public int Silver;
    public int Gold;
    public int Vigor;

    int lv;

    public int Lv
    {
        get
        {
            // A non-zero TestUserLevel replaces the computed level entirely, whatever Exp is.
            if (ConfigManager.Instance.TestUserLevel != 0)
            {
                return ConfigManager.Instance.TestUserLevel;
            }
            else
            {
                // Recomputes only when Exp has changed since the last read. For example, with Exp
                // = 500 the first read calls CalculateLv once, and later reads with Exp still at
                // 500 return the cached _lastCalLv.
                if (_lastCalExp != Exp)
                {
                    _lastCalLv = Common.CalculateLv(Exp);
                    _lastCalExp = Exp;
                }
                return _lastCalLv;
            }
        }
        set
        {
            lv = value;
        }
    }

    public int Exp;
    public Dictionary<byte, int> Cards;
    public List<int> EquipedWuGong { get; set; }
    public byte CurCard1;
    public byte CurCard2;
    public byte CurCard3;
    public int TiLi
    {
        get { return _TiLi; }
        set { _TiLi = value; }
    }

    public Dictionary<int, BeautyInfo> BeautyInfo;
    public List<int> BeautyReceivedTiLi;
    public int Attack;
    public int Defence;
    public int Health;
    /// <summary>
    /// Public backing field for TiLi, so a write to either one is seen through the other.
    /// </summary>
    public int _TiLi;
    public double RecoveryTime;
    public int ShuangXiuCnt;
    public float ShuangXiuRecoveryTime;
    public Dictionary<int, StageInfo> Stage = new Dictionary<int, StageInfo>();
    public int Consumption;
    public Dictionary<int, List<int>> DrawedGifts;
    public List<int> SoldGiftBags;
    public List<int> BattleCards { get; set; }
    public Dictionary<int, int> WuGong = new Dictionary<int, int>();
    public Dictionary<int, int> ResetCount;

    public Dictionary<byte, int> EquipWeapons = new Dictionary<byte, int>();  //装备weapon
    public Dictionary<byte, int> EquipSkins = new Dictionary<byte, int>();    //装备的皮肤

    public List<int> Weapons = new List<int>();           //持有的weapon
    public List<int> Skins = new List<int>();           //持有的皮肤

    public VipType VipType;

    public List<int> HasFinishBoxRewardIds = new List<int>();    //已完成的宝箱id

    public List<int> WuGongOneKeyMax;

    public List<int> HasFinishDailyTaskIds = new List<int>();

    public List<string> HasFinishDailyTasks = new List<string>();

    public int WeekLoginRewardFlag;

    public bool WeekLoginHasReward;

    //用于缓存一次玩家经验计算出的等级
    private int _lastCalLv = 1;
    /// <summary>
    /// Starts at 0 while _lastCalLv starts at 1, so a first read with Exp = 0 skips CalculateLv and
    /// returns 1.
    /// </summary>
    private int _lastCalExp;

    public Dictionary<string, string> NetWorkPlayerTags;

    public int WeaponCoin;
    public int SkinCoin;

    public int ActiveValue;

    public int MonthCardRemindTime;
}

public class BeautyInfo
{
    public bool IsActive;
    public int Liking;
    public int Happiness;
    public List<int> ReceivedRewards;
}

public class StageInfo
{
    public int PassCount;
    /// <summary>
    /// Initialized to an empty list, so a freshly constructed StageInfo never has a null
    /// StarConditionType.
    /// </summary>
    public List<LevelStarConditionType> StarConditionType = new List<LevelStarConditionType>();
}

public class CardInfos
{
    public CardInfo[] Infos;
    public CardInfos()
    { }
}

[Serializable]
public class CardInfo
{
    /// <summary>
    /// Stored as a byte, so card ids are limited to 0 to 255.
    /// </summary>
    public byte CardId;
    public int CardStar;
    public int WeaponId;
    public int SkinId;
}

public class PvpInfo
{
    public int TotalCombat;
    public int WinCombat;
    public string Card1;
    public string Card2;
    public string Card3;
    public int Pvp_Point;
    public int pvprank;
}
