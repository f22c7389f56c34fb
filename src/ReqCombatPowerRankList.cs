/*
 * Requests the combat power rank list: HttpRequest sets MustWebServer and the web message type
 * before the base class sends it, and CreateRequest adds nothing to the base request.
 */
using Newtonsoft.Json;

public class ReqCombatPowerRankList : ReqWebBase
{

    public ReqCombatPowerRankList()
    {
    }


    public override void HttpRequest()
    {
        MustWebServer = true;
        WebMsgType = WEB_MSG_TYPE.REQ_COMBAT_POWER_RANK_LIST;
        base.HttpRequest();
    }


    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        return req;
    }
}
