/// <summary>
/// Sets WebMsgType to REQ_SEND_USER_OTHER_INFO_DATA, then defers to the base HttpRequest.
/// </summary>
public class ReqSendUserOtherInfoData : ReqWebBase {
    public ReqSendUserOtherInfoData()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_SEND_USER_OTHER_INFO_DATA;
        base.HttpRequest();
    }
}
