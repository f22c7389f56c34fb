/*
 * Lists the user's saves, flagged MustWebServer, with no extra request fields. The reply's
 * SaveList holds UserListData entries, each with content, a save time and a Cid.
 */
using System.Collections.Generic;
using BestHTTP;

public class ReqSaveList : ReqWebBase
{
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_SAVE_LIST;
        this.MustWebServer = true;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        return retRequest;
    }
}


public class RecSaveList : RecWebBase
{
    /// <summary>
    /// Initialized to an empty list, so it is non-null on a newly constructed response.
    /// </summary>
    public List<UserListData> SaveList = new List<UserListData>();
}

public class UserListData
{
    public string Content;

    public string SaveTime;

    public int Cid;
}
