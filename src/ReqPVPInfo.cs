/*
 * Fetches the player's PVP profile for one device id from the web server. The reply holds total
 * fights and wins, three team cards, points, a flag map, daily and weekly fight counts, rank and
 * season id.
 */
using System.Collections.Generic;

/// <summary>
/// 请求PVP信息
/// </summary>
public class ReqPVPInfo : ReqWebBase
{
    public string DeviceId;
    public ReqPVPInfo()
    { }
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_PVP_INFO;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        // DeviceId has no initializer, so it must be assigned before the request is built.
        req.AddField("deviceid", DeviceId);
        return req;
    }
}
/// <summary>
///  PVP信息
/// </summary>
public class RecPVPInfo : RecWebBase
{
    public PVPInfo pvpinfo;
    public RecPVPInfo() { }
}

/// <summary>
/// PVP个人信息
/// </summary>
public class PVPInfo
{
    public int total;
    public int win;
    public CardInfo card1;
    public CardInfo card2;
    public CardInfo card3;
    public int pvppoint;
    public Dictionary<int, int> flag;	//活动标记 key::0=排行奖励标记 1=周act奖励标记 2=日act奖励标记
    public int dc; //日战斗次数
    public int wc; //周战斗次数
    public int rank;//排名
    public int seasonid;//赛季id
    /// <summary>
    /// Maps the award type to its counter: Daily returns dc and Week returns wc. Any other
    /// PVP_AWARD_TYPE returns 0, so a new award type reads as zero fights until it is added here.
    /// </summary>
    public int HasFightCount(PVP_AWARD_TYPE pvpAwardType)
    {
        if (pvpAwardType == PVP_AWARD_TYPE.Daily)
            return dc;
        if (pvpAwardType == PVP_AWARD_TYPE.Week)
            return wc;
        return 0;
    }
}
