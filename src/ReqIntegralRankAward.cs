/*
 * Claims the cross-server ranking reward from the web server. The client version from
 * ConfigManager is attached as "version", and the reply carries a code and the rank.
 */
using System;

/// <summary>
/// 跨服领取排行奖励
/// </summary>
public class ReqIntegralRankAward : ReqWebBase
{

    public ReqIntegralRankAward()
    {

    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_INTEGRAL_RANK_AWARD;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("version", ConfigManager.Instance.Version);
        return req;
    }
}

public class RecIntegralRankAward : RecWebBase
{
    public int code;
    public int rank;
}
