/*
 * Stores one user tag as a key and value pair. CreateRequest adds both strings unchanged as the
 * key and value fields of the base request.
 */
using BestHTTP;

public class ReqSaveUserTags : ReqWebBase
{
    public string Key;
    public string Value;

    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_SAVE_USER_TAGS;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("key", this.Key);
        retRequest.AddField("value", this.Value);
        return retRequest;
    }
}


public class RecSaveUserTags : RecWebBase
{
    
}
