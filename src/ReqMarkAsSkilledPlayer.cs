/*
 * Marks the player as skilled, flagged MustWebServer. CreateRequest returns the base request
 * without adding fields, and RecMarKAsOldPlayer has base fields only.
 */
using BestHTTP;

public class ReqMarkAsSkilledPlayer : ReqWebBase {

	public override void HttpRequest() {
        this.WebMsgType = WEB_MSG_TYPE.REQ_MARK_AS_SKILLED_PLAYER;
        this.MustWebServer = true;
		base.HttpRequest ();
	}

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        return retRequest;
    }
}

public class RecMarKAsOldPlayer : RecWebBase
{
}
