/*
 * Asks the web server to refresh the cross-server PVP opponents. Unlike the get-opponent request,
 * it sends no version field. The reply holds Adversary records. Its ToString writes each one with
 * the same fields and order as RecJiFenShaiGetOpponent, followed by attack, defence and health.
 */
using System.Collections.Generic;

/// <summary>
/// 跨服pvp刷新对手
/// </summary>
public class ReqJiFenShaiRefreshOpponent : ReqWebBase
{

    public ReqJiFenShaiRefreshOpponent()
    {

    }

    public override void HttpRequest()
    {
        MustWebServer = true;
        WebMsgType = WEB_MSG_TYPE.REQ_JIFENSHAI_REFRESH_OPPONENT;
        base.HttpRequest();
    }
}

public class RecJiFenShaiRefreshOpponent : RecWebBase
{
    public List<Adversary> Adversary;

    public override string ToString()
    {
        string ret = string.Empty;
        if (Adversary == null)
            ret = "Adversary == null";
        else
        {
            foreach (var v in Adversary)
            {
                ret += v.Lv + "\n";
                ret += v.Uid + "\n";
                ret += v.Name + "\n";
                // Each entry needs all three cards set, since they are dereferenced without a
                // check and a missing one throws during the dump.
                ret += v.card1.CardId + "\t" + v.card1.CardStar + "\n";
                ret += v.card2.CardId + "\t" + v.card2.CardStar + "\n";
                ret += v.card3.CardId + "\t" + v.card3.CardStar + "\n";
                ret += v.Point + "\n";
                ret += v.Rank + "\n";
                ret += v.attack + "\n";
                ret += v.defence + "\n";
                ret += v.health + "\n";
            }
        }

        return ret;
    }
}
