/// <summary>
/// Tags the request REQ_SEND_LEVEL_DATA, then hands off to base HttpRequest.
/// </summary>
public class ReqSendLevelData : ReqWebBase {
    public ReqSendLevelData()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_SEND_LEVEL_DATA;
        base.HttpRequest();
    }
}
