/// <summary>
/// 跨服重置商店
/// </summary>
public class ReqResetIntegralShop : ReqWebBase
{

    /// <summary>
    /// Resets the cross-server shop through a message with no extra form fields. The reply returns
    /// an appr flag.
    /// </summary>
    public ReqResetIntegralShop()
    {

    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_RESET_INTEGRAL_SHOP;
        base.HttpRequest();
    }
}

public class RecResetIntegralShop : RecWebBase
{
    public bool appr;
}
