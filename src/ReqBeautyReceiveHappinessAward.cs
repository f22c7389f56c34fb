/*
 * Claims a happiness award for one beauty. HttpRequest sets the message type and defers to the
 * base, and CreateRequest adds beautyid and awardID to the base request.
 */
using BestHTTP;

public class ReqBeautyReceiveHappinessAward : ReqWebBase
{
    public int BeautyId;
    public int AwardId;
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_HAPPINESS_AWARD;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("beautyid", BeautyId.ToString());
        // This key keeps its capital ID, unlike the other, all-lowercase keys.
        retRequest.AddField("awardID", this.AwardId.ToString());
        return retRequest;
    }
}


public class RecBeautyReceiveHappinessAward : RecWebBase
{

}
