/// <summary>
/// Tags the request REQ_SEND_GAME_DATA, then hands off to base HttpRequest.
/// </summary>
public class ReqSendGameData : ReqWebBase {
    public ReqSendGameData()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_SEND_GAME_DATA;
        base.HttpRequest();
    }
}
