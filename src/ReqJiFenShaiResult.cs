/*
 * Reports a cross-server PVP fight outcome. It posts the winner and loser uids, both teams' combat
 * power and the client version. The reply gives the score change for the winner and for the loser.
 */
using System;

/// <summary>
/// 跨服pvp请求战斗结果
/// </summary>
public class ReqJiFenShaiResult : ReqWebBase
{
    public int WinUId;
    public int LoseUId;
    public int OpponentTeamCp;
    public int UserTeamCp;

    public ReqJiFenShaiResult()
    {

    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_JIFENSHAI_RESULT;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("winuid", WinUId.ToString());
        req.AddField("loseuid", LoseUId.ToString());
        // Each power value goes under its own key, so assigning UserTeamCp and OpponentTeamCp the
        // wrong way round would swap the sides the server sees.
        req.AddField("userteamcp", UserTeamCp.ToString());
        req.AddField("opponentteamcp", OpponentTeamCp.ToString());
        req.AddField("version", ConfigManager.Instance.Version);
        return req;
    }
}

public class RecJiFenShaiResult : RecWebBase
{
    public int WinAddScore;
    public int LoseAddScore;
}
