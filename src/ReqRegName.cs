/// <summary>
/// 请求正式注册玩家的名字
/// </summary>
public class ReqRegName : ReqWebBase
{
    /// <summary>
    /// Registers the player's name with the web server. It posts the name, device id, uid, client
    /// version, platform, third-party account and account type, and channel. Uid and both
    /// third-party fields default to "-1", and Channel defaults to "unknown", so only Name,
    /// DeviceId and ClientVersion start unset. The reply returns a uid, a key and the name.
    /// </summary>
    public string Name;
    public string DeviceId;
    public string Uid = "-1";
    public string ClientVersion;
    public string ThirdPlatformAccount = "-1";
    public string Channel = "unknown";
    public string ThirdPlatformAccountType = "-1";
    public ReqRegName()
    { }
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_REG_NAME;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("name", Name);
        req.AddField("deviceid", DeviceId);
        req.AddField("uid", Uid);
        req.AddField("cliversion", ClientVersion);
        // The platform comes from ConfigManager, not from a field on this request.
        req.AddField("plf", ConfigManager.Instance.GetPlatform());
        req.AddField("thirdpltaccount", ThirdPlatformAccount);
        req.AddField("thirdaccounttype", ThirdPlatformAccountType);
        req.AddField("ch", Channel);
        return req;
    }
}

public class RecRegName : RecWebBase
{
    public string Uid;
    public string Key;
    public string Name;
    public RecRegName()
    { }
}
