/// <summary>
/// Tags the request REQ_SEND_WEAPON_DATA, then hands off to base HttpRequest.
/// </summary>
public class ReqSendWeaponData : ReqWebBase {
    public ReqSendWeaponData()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_SEND_WEAPON_DATA;
        base.HttpRequest();
    }
}
