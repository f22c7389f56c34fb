/*
 * Uploads a save into a numbered column, flagged MustWebServer. CreateRequest sends ColumnId as
 * columnid and UserSave as usersave, the same columnid key used when loading a save.
 */
using BestHTTP;

public class ReqUploadUserSaveById : ReqWebBase
{
    public int ColumnId;
    public string UserSave;

    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_UPLOAD_USERSAVE_BY_ID;
        this.MustWebServer = true;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("columnid", this.ColumnId.ToString());
        retRequest.AddField("usersave", this.UserSave);
        return retRequest;
    }
}


public class RecUploadUserSaveById : RecWebBase
{
    
}
