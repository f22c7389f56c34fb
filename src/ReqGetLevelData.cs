/*
 * Fetches level data with no extra fields. The reply's Level_Data holds the current level, the TJL
 * scores and their count, per-level scores and a level id.
 */
using System.Collections.Generic;
using BestHTTP;

public class ReqGetLevelData : ReqWebBase
{
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_GET_LEVEL_DATA;
        base.HttpRequest();
    }
}


public class RecGetLevelData : RecWebBase
{
    public Level_Data gamedata;
}

public class Level_Data
{
    public int CurrLevel;

    public List<int> TJLScore;

    public int TJLSize;

    public Dictionary<int, int> LevelScore;

    public int LevelId;
}
