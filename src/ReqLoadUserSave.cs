/*
 * Loads a user save slot. HttpRequest sets MustWebServer, CreateRequest sends Key as verify_key
 * and ColumnId as columnid, and the reply returns the save as the UserSave string.
 */
using BestHTTP;
using Newtonsoft.Json;

public class ReqLoadUserSave : ReqWebBase
{
    public int ColumnId;
    public string Key;

    public  override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_LOAD_USERSAVE;
        this.MustWebServer = true;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("verify_key", this.Key);
        retRequest.AddField("columnid", this.ColumnId.ToString());
        return retRequest;
    }
}


public class RecLoadUserSave : RecWebBase
{
    public string UserSave;
}
