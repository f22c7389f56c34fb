/// <summary>
/// Marks a daily task box as finished on the server. HttpRequest sets the message type before
/// handing off to the base send, and CreateRequest adds BoxId as the "boxid" field in decimal text.
/// The paired reply type carries nothing extra.
/// </summary>
public class ReqFinishDailyTaskBoxFlag : ReqWebBase
{
    public int BoxId;

    public ReqFinishDailyTaskBoxFlag()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_FINISH_DAILY_TASK_BOX_FLAG;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("boxid", BoxId.ToString());
        return req;
    }
}



/// <summary>
/// 请求完成箱子标记
/// </summary>
public class RecFinishDailyTaskBoxFlag : RecWebBase
{

}
