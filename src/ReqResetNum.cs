/*
 * Resets a counter chosen by ResetType, an int sent as resettype. The request otherwise follows
 * the base flow, and the reply has base fields only.
 */
using BestHTTP;

public class ReqResetNum : ReqWebBase
{
    public int ResetType;
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_RESET_NUM;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("resettype", this.ResetType.ToString());
        return retRequest;
    }
}


public class RecResetNum : RecWebBase
{
    
}
