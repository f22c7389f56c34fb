/// <summary>
/// Tags the request REQ_SEND_SYSTEM_DATA, then hands off to base HttpRequest.
/// </summary>
public class ReqSendSystemData : ReqWebBase {
    public ReqSendSystemData()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_SEND_SYSTEM_DATA;
        base.HttpRequest();
    }
}
