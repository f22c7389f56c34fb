/*
 * Requests tili from the beauty feature. CreateRequest appends the gold and tili amounts to the
 * base request, and the response adds nothing beyond the base fields.
 */
using System;
using BestHTTP;

public class ReqBeautyReciiveTiLi : ReqWebBase
{
    public int Index;
    public int Gold;

    public int TiLi;
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_TILI;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("gold", this.Gold.ToString());
        retRequest.AddField("tili", this.TiLi.ToString());
        return retRequest;
    }
}


public class RecBeautyReciiveTiLi : RecWebBase
{

}
