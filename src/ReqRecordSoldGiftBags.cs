/*
 * Records a sold gift bag by id. CreateRequest adds giftbagid to the base request, and the reply
 * carries only the base result fields.
 */
using BestHTTP;

public class ReqRecordSoldGiftBags : ReqWebBase
{
    public int GiftBagId;
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_RECORD_SOLD_GIFTBAGS;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("giftbagid", this.GiftBagId.ToString());
        return retRequest;
    }
}


public class RecRecordSoldGiftBags : RecWebBase
{
    
}
