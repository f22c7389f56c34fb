/// <summary>
/// Sets WebMsgType to REQ_SEND_CHARACTER_DATA, then defers to the base HttpRequest.
/// </summary>
public class ReqSendCharacterData : ReqWebBase {
    public ReqSendCharacterData()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_SEND_CHARACTER_DATA;
        base.HttpRequest();
    }
}
