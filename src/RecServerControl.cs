/*
 * Holds server-control data on RecWebBase: an announcement, gift pack, HuoDong entries, red
 * packets, switches, user tag and accumulate-charge activity. Every reference field except
 * Announcement starts non-null, so readers get defaults rather than null until the fields are
 * replaced. SwitchControl and GiftPack read ConfigManager.Instance.NotNetworkAlsoExcited in their
 * constructors, so building a RecServerControl needs ConfigManager.Instance available.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecServerControl : RecWebBase
{
    public Announcement Announcement;
    public GiftPack GiftPack = new GiftPack();
    public List<HuoDong> HuoDong = new List<HuoDong>();

    /// <summary>
    /// Defaults to 1; SwitchControl carries a separate CouldLogin, also set to 1 in both of its
    /// branches.
    /// </summary>
    public int CouldLogin = 1;

    public SwitchControl SwitchControl = new SwitchControl();

    public UserTag UserTag = new UserTag();

    public List<RedPacket> RedPacket = new List<RedPacket>();

    public AccumulateChargeActitivy AccumulateCharge = new AccumulateChargeActitivy();

    public RecServerControl()
    {
    }
}

public class RedPacket
{
    public int Cost;
    public int Min;
    public int Max;
    public float MinProperty;
    public float MaxProperty;
}

public class Announcement
{
    public int ID;
    public string Content;
}


public class SwitchControl
{
    public int CouldLogin;

    public int CG;

    /// <summary>
    /// A float rather than an int flag, set to 1 or 0 by the constructor branch.
    /// </summary>
    public float PvpRealRate;

    public int BeautyClothes;

    public int ShuangXiuSound;

    public int OneKeyFullLv;

    public int LoginBtn;

    public int OneKeyJueXueFullStage;

    public int RedPacket;

    public int LargeGoods;

    public int ThreeRMBGoods;

    public int Share;

    public int SaveBtn;

    public int CardName;

    public int QQBtn;

    public int GenDefaultMail;

    public int ADOpen;

    /// <summary>
    /// When NotNetworkAlsoExcited is true, every assigned field becomes 1 except BeautyClothes,
    /// which is 4; otherwise CouldLogin, BeautyClothes, SaveBtn, CardName and QQBtn are 1 and the
    /// rest are 0. LoginBtn and OneKeyJueXueFullStage are assigned in neither branch, so they keep
    /// their default of 0.
    /// </summary>
    public SwitchControl()
    {
        if (ConfigManager.Instance.NotNetworkAlsoExcited)
        {
            CouldLogin = 1;
            CG = 1;
            PvpRealRate = 1;

            BeautyClothes = 4;
            ShuangXiuSound = 1;
            OneKeyFullLv = 1;
            RedPacket = 1;
            LargeGoods = 1;
            ThreeRMBGoods = 1;
            Share = 1;
            SaveBtn = 1;
            CardName = 1;
            QQBtn = 1;
            GenDefaultMail = 1;
            ADOpen = 1;
        }
        else
        {
            CouldLogin = 1;
            CG = 0;
            PvpRealRate = 0f;


            BeautyClothes = 1;
            ShuangXiuSound = 0;
            OneKeyFullLv = 0;
            RedPacket = 0;
            LargeGoods = 0;
            ThreeRMBGoods = 0;
            Share = 0;
            SaveBtn = 1;
            CardName = 1;
            QQBtn = 1;
            GenDefaultMail = 0;
            ADOpen = 0;
        }
    }
}

public class GiftPack
{
    public int NotEnoughGold;
    public int GiftId; // 无上限大礼包ID

    /// <summary>
    /// NotNetworkAlsoExcited true gives 15 and GiftId 100; false gives 17 and
    /// Common.NoControlBigGiftBagId.
    /// </summary>
    public GiftPack()
    {
        if (ConfigManager.Instance.NotNetworkAlsoExcited)
        {
            NotEnoughGold = 15;
            GiftId = 100;
        }
        else
        {
            NotEnoughGold = 17;
            GiftId = Common.NoControlBigGiftBagId;
        }
    }
}

public class HuoDong
{
    public int Id;
    public string ActivityType;
    public string StartTime;
    public string EndTime;
    public string BgImg;
    public string JumpToUI;
    public string UITriggerArea;
    public string WebUrl;
    public string Title;
    public string Description;
    public int PopType;
    public int PopIndex;
    public bool isSingleTab;
}

public class UserTag
{
    public int BlackListType;
    public int DeviceChanged;

    /// <summary>
    /// Pwd is not assigned here, so it stays null until something sets it.
    /// </summary>
    public UserTag()
    {
        BlackListType = 0;
        DeviceChanged=0;
    }

    public string Pwd;
}
public class AccumulateChargeActitivy
{
    /// <summary>
    /// Both members are created up front, so ActivityInfo and Awards are non-null even when the
    /// activity is empty.
    /// </summary>
    public AccumulateChargeActivityInfo ActivityInfo =new AccumulateChargeActivityInfo();
    public List<AccumulateChargeActivityAwards> Awards=new List<AccumulateChargeActivityAwards>();
}
public class AdjustableDailyActivity
{ 
    /// <summary>
    /// Neither member is initialized, so both start null, unlike in AccumulateChargeActitivy.
    /// </summary>
    public DailyActivityInfo ActivityInfo;
    public List<DailyActivityAwards> Awards;
}

//充值累积活动开放信息

public class AccumulateChargeActivityInfo
{
    public int ID;
    public string ST;
    public string ET;
    
}
//充值累积活动配置表

public class AccumulateChargeActivityAwards
{
    public int Id;
    public float ChargeNum;
    public string Awards;
}
//每日可调整活动开放信息

public class DailyActivityInfo
{
    public int ID;
    public string ST;
    public string ET;
    public DailyActivityUseCharacters Character;
    public DailyActivityMode GameMode;
}
//每日活动配置表

public class DailyActivityAwards
{
    public int Id;
    public int Modenum;
    public string Awards;
}
