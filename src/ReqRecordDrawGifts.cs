/*
 * Records a drawn gift. HttpRequest tags the message type before the base call, and CreateRequest
 * sends the draw id and gift id as drawid and giftid.
 */
using BestHTTP;

public class ReqRecordDrawGifts : ReqWebBase
{
    public int DrawID;
    public int GiftId;
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_RECORD_DRQWED_GIFTS;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("drawid", this.DrawID.ToString());
        retRequest.AddField("giftid", this.GiftId.ToString());
        return retRequest;
    }
}


public class RecRecordDrawGifts : RecWebBase
{
    
}
