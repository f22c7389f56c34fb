/*
 * Uploads a save string, flagged MustWebServer. CreateRequest adds UserSave unchanged as usersave,
 * and the reply carries only base fields.
 */
using BestHTTP;

public class ReqUploadUserSave : ReqWebBase
{
    public string UserSave;

    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_UPLAOD_USERSAVE;
        this.MustWebServer = true;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("usersave", this.UserSave);
        return retRequest;
    }
}


public class RecUploadUserSave : RecWebBase
{
    
}
