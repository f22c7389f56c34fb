/*
 * Sends a shuangxiu action for one beauty with a count. HttpRequest tags the message type before
 * the base call, and CreateRequest appends the beautyid and count fields.
 */
using BestHTTP;

public class ReqBeautyShuangxiu : ReqWebBase
{
    public int BeautyId;
    public int Count;
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_BEAUTY_SHUANGXIU;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("beautyid", BeautyId.ToString());
        retRequest.AddField("count", this.Count.ToString());
        return retRequest;
    }
}


public class RecBeautyShuangxiu : RecWebBase
{

}
