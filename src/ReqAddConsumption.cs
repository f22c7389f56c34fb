/*
 * Sends a consumption amount. HttpRequest tags the message type and then defers to the base.
 * CreateRequest adds the amount as the consumption form field. The reply carries only base fields.
 */
using BestHTTP;

public class ReqAddConsumption : ReqWebBase
{
    public int Consumption;
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_ADD_CONSUMPTION;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("consumption", this.Consumption.ToString());
        return retRequest;
    }
}


public class RecAddConsumption : RecWebBase
{
    
}
