/*
 * Requests matched cross-server PVP opponents from the web server, sending the client version as
 * "version". The reply deserializes into a list of Adversary records, and its ToString dumps them
 * as text for logging.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 跨服pvp领取匹配对手
/// </summary>
public class ReqJiFenShaiGetOpponent : ReqWebBase
{

    public ReqJiFenShaiGetOpponent()
    {

    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_JIFENSHAI_GET_OPPONENT;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("version", ConfigManager.Instance.Version);
        return req;
    }
}

public class RecJiFenShaiGetOpponent : RecWebBase
{
    public List<Adversary> Adversary;

    /// <summary>
    /// Builds a newline-separated dump for each adversary in this order: level, uid, name, three
    /// card lines of id TAB star, then point and rank. Attack, defence and health are not included
    /// here. A null list yields the marker text "Adversary == null" instead of an empty string.
    /// </summary>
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
                // card1 to card3 must all be set on every entry; each one is dereferenced
                // directly, so a missing card throws here.
                ret += v.card1.CardId + "\t" + v.card1.CardStar + "\n";
                ret += v.card2.CardId + "\t" + v.card2.CardStar + "\n";
                ret += v.card3.CardId + "\t" + v.card3.CardStar + "\n";
                ret += v.Point + "\n";
                ret += v.Rank + "\n";
            }
        }

        return ret;
    }
}

public class Adversary
{
    public int Lv;
    public int Uid;
    public string Name;
    public CardInfo card1;
    public CardInfo card2;
    public CardInfo card3;
    public int Point;
    public int Rank;
    public int attack;
    public int defence;
    public int health;
}
