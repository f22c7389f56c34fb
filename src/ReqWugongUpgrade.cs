/// <summary>
/// Two requests for raising a wugong, one for level and one for step, each built on ReqWebBase.
/// Each sets its message type before the base dedupe and send, then appends its own fields to the
/// base form. Those fields are added before the base hash is computed, so the hash covers them.
/// </summary>
public class ReqWuGongUpgradeLevel : ReqWebBase
{
    public int WuGongId;
    public bool IsOneKey;

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_LEVEL;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest request = base.CreateRequest();
        request.AddField("wugongid", WuGongId.ToString());
        // bool.ToString() sends "True" or "False".
        request.AddField("isonekey", IsOneKey.ToString());
        return request;
    }
}

public class RecWuGongUpgradeLevel : RecWebBase { }

public class ReqWuGongUpgradeStep : ReqWebBase
{
    public int WuGongId;
    public bool IsOneKey;
    public bool CostMoney;  
    public override void HttpRequest()
    {
        // The type must be set before base.HttpRequest, which uses it for the in-flight check.
        WebMsgType = WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_STEP;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest request = base.CreateRequest();
        request.AddField("wugongid", WuGongId.ToString());
        request.AddField("isonekey", IsOneKey.ToString());
        // Sent after the base fields in the same way, so the hash covers this field as well.
        request.AddField("costmoney", CostMoney.ToString());
        return request;
    }
}

public class RecWugongUpgradeStep : RecWebBase { }
