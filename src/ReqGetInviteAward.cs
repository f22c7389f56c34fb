/*
 * Claims an invite award. CreateRequest sends the Inviter string unchanged under the key inviter,
 * and the reply returns the awards as a string plus an InviteCnt.
 */
using BestHTTP;

public class ReqGetInviteAward : ReqWebBase {
    public string Inviter;

	public override void HttpRequest() {
        this.WebMsgType = WEB_MSG_TYPE.REQ_GET_INVITE_AWARD;
        this.MustWebServer = true;
		base.HttpRequest ();
	}

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("inviter", this.Inviter);
        return retRequest;
    }
}

public class RecGetInviteAward : RecWebBase
{
    public string Awards;

    public  int InviteCnt;
}
