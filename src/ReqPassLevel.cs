/*
 * Reports a cleared stage. The item map and star conditions are serialized with
 * ProxyGameStaticData.Serialize, then posted with the stage id, the clear count and the gold
 * spent.
 */
using System.Collections.Generic;

/// <summary>
/// 通关请求
/// </summary>
public class ReqPassLevel : ReqWebBase
{
    public Dictionary<int, int> Items; //key-item id, v-item count
    public int LevelId;
    public int CostGold;
    public List<LevelStarConditionType> StarConditionType = new List<LevelStarConditionType>();

    /// <summary>
    /// Defaults to 1, so a single clear needs no assignment.
    /// </summary>
    public int Count = 1;

    public ReqPassLevel()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_PASS_LEVEL;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        // Items has no initializer, unlike StarConditionType, so callers must set it before the
        // request is built; both serializations run before the base request is created.
        string items = ProxyGameStaticData.Serialize(Items);
        string starConditionType = ProxyGameStaticData.Serialize(StarConditionType);
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("items", items);
        req.AddField("stage", LevelId.ToString());
        req.AddField("count", Count.ToString());
        req.AddField("costgold", CostGold.ToString());
        req.AddField("starconditiontype", starConditionType.ToString());
        return req;
    }
}

public class RecPassLevel : RecWebBase
{
}
