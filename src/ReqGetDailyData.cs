/*
 * Fetches daily data with a request that adds no fields. The reply's Daily_Data holds daily award
 * state, an int-to-int DailyTask map and the ids of received dailies.
 */
using System.Collections.Generic;
using BestHTTP;

public class ReqGetDailyData : ReqWebBase
{
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_GET_DAILY_DATA;
        base.HttpRequest();
    }
}


public class RecGetDailyData : RecWebBase
{
    public Daily_Data gamedata;
}

public class Daily_Data
{
    public int ShowDailyAwards;

    public bool DailyAwardsHasReceived;

    public int Last_Award_Which;

    public Dictionary<int, int> DailyTask;

    public List<int> ReceivedDaily;
}
