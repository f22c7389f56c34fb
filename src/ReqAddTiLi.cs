/*
 * Sends a tili amount with an auto-add flag. HttpRequest sets the message type before the base
 * call, and CreateRequest appends both values as form fields.
 */
using BestHTTP;

public class ReqAddTiLi : ReqWebBase
{
    public int TiLi;

    public int CostGold;
    public bool IsAutoAdd = true;

    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_ADD_TILI;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("tili", this.TiLi.ToString());
        // bool.ToString gives True or False, so the default true is sent as the text True.
        retRequest.AddField("isautoadd", this.IsAutoAdd.ToString());
        return retRequest;
    }
}


public class RecAddTiLi : RecWebBase
{
   
}
