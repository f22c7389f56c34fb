/*
 * Reports a PVP fight against a robot. The robot uid and the winner uid are sent as strings
 * together with the client version. The reply gives the score change for the winner and for the
 * loser.
 */
using System;

public class ReqPvpRobotBattleResult : ReqWebBase
{
    public string RobotUid;
    public string WinUid;

    public ReqPvpRobotBattleResult()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_PVP_ROBOT_BATTLE_RESULT;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("robotuid", RobotUid);
        req.AddField("winuid", WinUid);
        req.AddField("version", ConfigManager.Instance.Version);
        return req;
    }
}

public class RecPvpRobotBattleResult : RecWebBase
{
    public int WinAddScore;
    public int LoseAddScore;
}
