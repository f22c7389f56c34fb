/// <summary>
/// 注册device
/// </summary>
public class ReqRegDevice : ReqWebBase
{
    /// <summary>
    /// Registers a device id with the web server as "deviceid". The reply returns a uid, a key, a
    /// name, and two sets of three cards for PVP and ranking. HttpRequest also sets InitUserId,
    /// which no other request shown here sets.
    /// </summary>
    public string DeviceId;

    public ReqRegDevice()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_REG_DEVICE;
        MustWebServer = true;
        InitUserId = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("deviceid", DeviceId);
        return req;
    }
}

public class RecRegDevice :RecWebBase
{
    public string Uid;
    public string Key;
    public string Name;
    public CardInfo PvpCard1;
    public CardInfo PvpCard2;
    public CardInfo PvpCard3;
    public CardInfo RankCard1;
    public CardInfo RankCard2;
    public CardInfo RankCard3;
    public RecRegDevice()
    { }
}
