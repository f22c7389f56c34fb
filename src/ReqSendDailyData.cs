/// <summary>
/// Tags the request REQ_SEND_DAILY_DATA, then hands off to base HttpRequest.
/// </summary>
public class ReqSendDailyData : ReqWebBase {
    public ReqSendDailyData()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_SEND_DAILY_DATA;
        base.HttpRequest();
    }
}
