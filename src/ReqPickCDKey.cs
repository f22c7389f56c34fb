/*
 * Redeems a CD key. CreateRequest passes CdKey and DeviceId unchanged as the cdkey and deviceid
 * fields, and the reply returns a Content string.
 */
using BestHTTP;

public class ReqPickCDKey : ReqWebBase {
    public string CdKey;

	public string DeviceId;

	public override void HttpRequest() {
        this.WebMsgType = WEB_MSG_TYPE.REQ_PICK_CDKEY;
        this.MustWebServer = true;
		base.HttpRequest ();
	}

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("cdkey", this.CdKey);
        retRequest.AddField("deviceid", this.DeviceId);
        return retRequest;
    }
}


public class RecPickCDKey : RecWebBase {
    public string Content;
}
