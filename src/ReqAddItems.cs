/*
 * Sends an item map. CreateRequest serializes Items with ProxyGameStaticData and adds the
 * resulting string as the items field on the base request.
 */
using System.Collections.Generic;
using BestHTTP;

public class ReqAddItems : ReqWebBase
{
    /// <summary>
    /// Starts empty rather than null, so a request built without adding items still hands Serialize
    /// a dictionary.
    /// </summary>
    public Dictionary<int, int> Items = new Dictionary<int, int>();

    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_ADD_ITEMS;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        string itemString = ProxyGameStaticData.Serialize<Dictionary<int, int>>(Items);
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("items", itemString);
        return retRequest;
    }
}


public class RecAddItems : RecWebBase
{
}
