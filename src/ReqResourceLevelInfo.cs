/*
 * Request tagged REQ_RESOURCE_LEVEL_INFO before the base HttpRequest runs; its CreateRequest
 * returns the base request without extra fields.
 */
using BestHTTP;

public class ReqResourceLevelInfo : ReqWebBase
{
	public ReqResourceLevelInfo()
	{
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        return request;
    }
}
