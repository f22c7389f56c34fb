/*
 * Claims a PVP reward by id from the web server. CreateRequest posts the id as "pvpawardid"
 * together with the client version. The reply returns content text, an appr flag and an id.
 */
using System;

/// <summary>
/// 请求PVP奖励
/// </summary>
public class ReqPVPAward : ReqWebBase
{
    public int PvpAwardId;
    public ReqPVPAward()
    { }
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_PVP_AWARD;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("pvpawardid", PvpAwardId.ToString());
        req.AddField("version", ConfigManager.Instance.Version);
        return req;
    }
}
/// <summary>
///  PVP奖励
/// </summary>
public class RecPVPAward : RecWebBase
{
    public string content;
    public bool appr;
    public int id;
    public RecPVPAward() { }

}
