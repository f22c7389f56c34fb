/*
 * Reports a cleared resource stage. Only the ResourceLevelType is posted, under "type".
 */
using System.Collections.Generic;

/// <summary>
/// 通关资源本请求
/// </summary>
public class ReqPassResource : ReqWebBase
{
    public ResourceLevelType type;
    public List<LevelStarConditionType> StarConditionType ;

    public ReqPassResource()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_PASS_RESOURCE;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        // The enum is cast to int first, so the server receives its number rather than its name.
        req.AddField("type", ((int)type).ToString());
        return req;
    }
}

public class RecPassResource : RecWebBase
{
}
