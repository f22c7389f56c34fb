/*
 * Request tagged REQ_SERVER_CONTROL with MustWebServer set, carrying version, sub-version,
 * channel, platform, device id and old-version flag as form fields.
 */
using BestHTTP;

public class ReqServerControl : ReqWebBase
{
    /// <summary>
    /// Sent as the ch field, so it goes out as "unknown" unless the caller replaces it.
    /// </summary>
    public string Channel = "unknown";
    public string Platform = "android";
    public string DeviceId;
    public int IsOldVersionUser;

    public ReqServerControl()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_SERVER_CONTROL;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest request = base.CreateRequest();
        request.AddField("version", ConfigManager.Instance.Version);
        // Joins Version and SonVersion with a dot, e.g. "1.2" and 3 give "1.2.3".
        request.AddField("sonvs", ConfigManager.Instance.Version + "." + ConfigManager.Instance.SonVersion);
        request.AddField("ch", Channel);
        request.AddField("plf", ConfigManager.Instance.GetPlatform());
        request.AddField("deviceid", DeviceId);
        request.AddField("isoldversion", IsOldVersionUser.ToString());
        return request;
    }
}
