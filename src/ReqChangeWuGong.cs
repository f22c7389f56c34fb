/*
 * Equips or unequips a wugong by id. CreateRequest adds wugongid and isequip to the base request,
 * with the flag sent as True or False. The reply has base fields only.
 */
using BestHTTP;

public class ReqChangeWuGong : ReqWebBase
{
    public int WuGongId;

    public bool IsEquip;

    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_CHANGE_WUGONG;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("wugongid", this.WuGongId.ToString());
        retRequest.AddField("isequip", this.IsEquip.ToString());
        return retRequest;
    }
}


public class RecChangeWuGong : RecWebBase
{
}
