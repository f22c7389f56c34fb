/*
 * Fetches the PVP ranking list from the web server with no extra form fields. Each RankInfo has a
 * uid, name, rank, PVP points, total and wins. Its three cards are held as strings rather than
 * CardInfo.
 */
using System.Collections.Generic;

/// <summary>
/// 请求排行榜
/// </summary>
public class ReqRank : ReqWebBase
{
    public ReqRank()
    { }
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_RANK;
        MustWebServer = true;
        base.HttpRequest();
    }
}
/// <summary>
/// 排行榜
/// </summary>
public class RecRank : RecWebBase
{
    public List<RankInfo> ranklist;
    public RecRank() { }
}
public class RankInfo
{
    public string uid;
    public int total;
    public string card1;
    public string card2;
    public string card3;
    public int pvppoint;
    public string name;
    public int rank;
    public int win;
}
