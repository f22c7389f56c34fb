/*
 * Claims the cross-server tier reward from the web server. CreateRequest attaches the client
 * version from ConfigManager as "version", and the reply returns a point value and an appr flag.
 */
using System;

/// <summary>
/// 领取跨服段位奖励
/// </summary>
public class ReqIntegralDuanWeiAward : ReqWebBase
{

    public ReqIntegralDuanWeiAward()
    {

    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_INTEGRAL_DUANWEI_AWARD;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("version",ConfigManager.Instance.Version);
        return req;
    }
}

public class RecIntegralDuanWeiAward : RecWebBase
{
    public int point;
    public bool appr;
}
