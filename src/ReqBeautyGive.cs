/*
 * Sends a gift to one beauty. CreateRequest adds the beauty id, coin amount and liking as form
 * fields on top of the base request, and the reply has only base fields.
 */
using BestHTTP;

public class ReqBeautyGive : ReqWebBase
{
    public int Coin;
    public int Liking;
    public int BeautyId;
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_BEAUTY_GIVE;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        // All three values are ints written as decimal text; for example, BeautyId 12 becomes the
        // text 12.
        retRequest.AddField("beautyid", BeautyId.ToString());
        retRequest.AddField("coin", this.Coin.ToString());
        retRequest.AddField("liking", this.Liking.ToString());
        return retRequest;
    }
}


public class RecBeautyGive : RecWebBase
{

}
