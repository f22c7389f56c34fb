/*
 * Resets drawn gifts for one lottery. HttpRequest tags the message type and calls the base, and
 * CreateRequest sends lotteryId as lotteryid.
 */
using BestHTTP;

public class ReqResetDrawedGifts : ReqWebBase
{
    public int lotteryId;
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_RESET_DRAWED_GIFTS;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("lotteryid", this.lotteryId.ToString());
        return retRequest;
    }
}


public class RecResetDrawedGifts : RecWebBase
{
    
}
