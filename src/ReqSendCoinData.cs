/// <summary>
/// Tags the request REQ_SENDCOINDATA, then hands off to base HttpRequest.
/// </summary>
public class ReqSendCoinData : ReqWebBase {
    public ReqSendCoinData()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_SENDCOINDATA;
        base.HttpRequest();
    }
}
