/*
 * Asks the web server for random name suggestions. The reply's NameList starts as an empty list
 * rather than null.
 */
using System.Collections.Generic;

/// <summary>
/// 请求随机名子
/// </summary>
public class ReqRandName : ReqWebBase
{
    public ReqRandName()
    { }
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_RAND_NAME;
        MustWebServer = true;
        base.HttpRequest();
    }
}
/// <summary>
/// 获取随机名子
/// </summary>
public class RecRandName : RecWebBase
{
    public List<string> NameList = new List<string>();
    public RecRandName() { }
}
