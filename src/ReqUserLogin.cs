/*
 * Logs a user in, flagged MustWebServer. CreateRequest sends the device id, password, name, uid
 * and login type, and the reply returns a UserSave string.
 */
using BestHTTP;
using UnityEngine.SocialPlatforms;

public class ReqUserLogin : ReqWebBase
{
    public string Deviceid;
    public string Password;

    public LoginType LoginType;
    /// <summary>
    /// Name and Uid start empty rather than null, so unset values go to AddField as empty strings.
    /// </summary>
    public string Name = string.Empty;
    public string Uid = string.Empty;

    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_USER_LOGIN;
        this.MustWebServer = true;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("deviceid", this.Deviceid);
        retRequest.AddField("pwd", this.Password);
        retRequest.AddField("name", this.Name);
        retRequest.AddField("uid", this.Uid);
        // An enum's ToString yields the member name rather than its number.
        retRequest.AddField("logintype", this.LoginType.ToString());
        return retRequest;
    }
}


public class RecUserLogin : RecWebBase
{
    public string UserSave;
}
