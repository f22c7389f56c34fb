/// <summary>
/// Posts a task completion as four integer form fields: the task id, the achieve type and two
/// parameters, each sent as decimal text. HttpRequest sets WebMsgType to the value shown and then
/// defers to the base send. CreateRequest starts from the base request and adds the four fields.
/// The field keys mix lowercase ("taskid") with mixed case ("TaskAchieveType", "Param1"), so keep
/// each key spelled exactly as it is.
/// </summary>
public class ReqFinishTaskFlag : ReqWebBase
{
    public int TaskId;
    public int TaskAchieveType;
    public int Param1;
    public int Param2;

    public ReqFinishTaskFlag()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_BECOME_VIP;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("taskid", TaskId.ToString());
        req.AddField("TaskAchieveType", TaskAchieveType.ToString());
        req.AddField("Param1", Param1.ToString());
        req.AddField("Param2", Param2.ToString());
        return req;
    }
}

public class RecFinishTaskFlag : RecWebBase
{
   
}
