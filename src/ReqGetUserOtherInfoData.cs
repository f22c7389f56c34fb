/*
 * Fetches miscellaneous player state with no extra form fields. The reply holds slot times,
 * grenade and medical counts, and booleans for the guide, the lucky gift and ad purchases, user
 * status and the last result.
 */
using BestHTTP;

public class ReqGetUserOtherInfoData : ReqWebBase
{
    public ReqGetUserOtherInfoData()
    {

    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_USER_OTHER_INFO_DATA;
        base.HttpRequest();
    }
}

public class RecGetUserOtherInfoData : RecWebBase
{
    public UserOther_Data gamedata;
}

public class UserOther_Data
{
    public int[] SlotTime;

    public int GrenadesCount;
    public int MedicalCount;

    public bool isGuide;
    public bool LuckyGiftIsBuy;
    public bool ADIsBuy;
    public bool EffectiveUser;
    public bool UniquePayingUser;
    public bool LastResult;
}
