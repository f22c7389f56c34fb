/*
 * Asks the web server for the list of registered servers. CreateRequest sends the platform as the
 * "plf" field, and the reply lists each server's id, name and integer status.
 */
using System.Collections.Generic;
using BestHTTP;

/// <summary>
/// 获取注册的服务器列表
/// </summary>
public class ReqGetRegServerList : ReqWebBase
{
    public string Platform = "android";

    public ReqGetRegServerList()
    {

    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_REG_SERVER;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest req = base.CreateRequest();
        // The value comes from ConfigManager.Instance.GetPlatform(), not from the Platform field
        // declared above, so changing that field does not change what is sent.
        req.AddField("plf", ConfigManager.Instance.GetPlatform());
        return req;
    }
}

public class RecGetRegSeverList : RecWebBase
{
    public List<RegServerInfo> serverlist;
}

public class RegServerInfo
{
    public int id;
    public string name;
    public int status;
}
