/*
 * Sends a praise for another player by uid, marked MustWebServer, and declares CombatPowerRankInfo
 * as a plain data holder.
 */
using BestHTTP;

public class ReqCombatPowerParise : ReqWebBase
{
    public int TargetUid;
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_COMBAT_POWER_PRAISE;
        this.MustWebServer = true;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("targetuid", this.TargetUid.ToString());
        return retRequest;
    }
}


public class RecCombatPowerParise : RecWebBase
{
        
}

/// <summary>
/// Plain data for one player: uid, name, level, rank, a count and combat power.
/// </summary>
public class CombatPowerRankInfo
{
    public int uid;
    public string name;
    public int lv;
    public int rank;
    public int cnt;
    public int cp;
}
