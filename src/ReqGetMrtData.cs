/*
 * Fetches hall-of-fame ranking data from the web server. The request sets its message type and
 * MustWebServer before the base send. The reply holds ranking lists keyed by integer, and each
 * entry is a MrtData with rank, total, PVP points, win rate, name and three cards.
 */
using System.Collections.Generic;
using BestHTTP;

public class ReqGetMrtData : ReqWebBase
{
    public ReqGetMrtData()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_MRT_DATA;
        MustWebServer = true;
        base.HttpRequest();
    }
}

public class RecGetMrtData : RecWebBase
{
    public Dictionary<int, List<MrtData>> ranklist;
}

/// <summary>
/// 名人堂数据
/// </summary>
public class MrtData
{
    public int rank;
    public int total;
    public int pvppoint;
    public float winrate;
    public string name;
    public CardInfo card1;
    public CardInfo card2;
    public CardInfo card3;
}
