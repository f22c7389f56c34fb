/*
 * Request that tags itself REQ_MAX_PAY_USER and sets MustWebServer before the base HttpRequest
 * runs, adding no form fields.
 */
using BestHTTP;

public class ReqMaxPayUser : ReqWebBase
{
    public ReqMaxPayUser()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_MAX_PAY_USER;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        return request;
    }
}
