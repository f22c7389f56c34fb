/*
 * Request tagged REQ_START_PVP with MustWebServer set, posting matchreal and the configured
 * version.
 */
using BestHTTP;

public class ReqStartPvp : ReqWebBase
{
    public bool MatchReal;
	public ReqStartPvp()
	{
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_START_PVP;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        // bool.ToString gives "True" or "False", capitalized, not lowercase.
        request.AddField("matchreal", MatchReal.ToString());
        request.AddField("version", ConfigManager.Instance.Version);
        return request;
    }
}
