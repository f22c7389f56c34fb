/*
 * Changes the password. HttpRequest sets the message type and MustWebServer before the base call,
 * and CreateRequest sends Password unchanged under the key pwd.
 */
using BestHTTP;

public class ReqChangePwd : ReqWebBase {
    public string Password;

	public override void HttpRequest() {
        this.WebMsgType = WEB_MSG_TYPE.REQ_USER_CHANGE_PWD;
        this.MustWebServer = true;
		base.HttpRequest ();
	}

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("pwd", this.Password);
        return retRequest;
    }
}


public class RecChangePwd : RecWebBase
{
    
}
