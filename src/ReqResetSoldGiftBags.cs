/*
 * Resets sold gift bags for a gold cost. HttpRequest tags the message type and calls the base, and
 * CreateRequest adds CostGold as the costgold field.
 */
using System.Collections.Generic;
using BestHTTP;

public class ReqResetSoldGiftBags : ReqWebBase
{
    public int CostGold;
    public List<GiftBagType> ResetSoldGiftBagsType;
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_RESET_SOLD_GIFTBAGS;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("costgold", this.CostGold.ToString());
        return retRequest;
    }
}


public class RecResetSoldGiftBags : RecWebBase
{
    
}
