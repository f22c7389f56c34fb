/*
 * Requests the server list with no extra form fields. The reply gives each server's address, name,
 * and status and type codes. Unlike most requests here, it does not set MustWebServer.
 */
using System.Collections.Generic;
using BestHTTP;

public class ReqGetSeverList : ReqWebBase
{

    public ReqGetSeverList()
    {

    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_SEVER_LIST;
        base.HttpRequest();
    }
}

public class RecGetSeverList : RecWebBase
{
    public List<ServerInfo> serverlist;
}

public class ServerInfo
{
    public string addr;
    public string name;
    public int status;
    public int type;
}
