/*
 * Request tagged REQ_USE_TILI that posts the TiLi amount as the tili form field.
 */
using BestHTTP;

public class ReqUseTiLi : ReqWebBase
{
    public int TiLi;
    public ReqUseTiLi()
	{
	}

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_USE_TILI;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        // The int goes out as decimal text, e.g. TiLi 5 is sent as "5".
        request.AddField("tili", TiLi.ToString());
        return request;
    }
}
