/// <summary>
/// 跨服pvp改变队伍成员
/// </summary>
public class ReqJiFenShaiChangeMember : ReqWebBase
{
    /// <summary>
    /// Changes the cross-server PVP team on the web server. Three card ids and their star counts
    /// are held as separate ints, but CreateRequest packs each pair into a single field (card1 to
    /// card3) as "id:star". HttpRequest sets MustWebServer before the base send.
    /// </summary>
    public int Card1;
    public int Card2;
    public int Card3;
    public int Card1Star;
    public int Card2Star;
    public int Card3Star;

    public ReqJiFenShaiChangeMember()
    {

    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_JIFENSHAI_CHANGE_MEMBER;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        // For example, Card1 = 12 and Card1Star = 3 send card1 = "12:3". ReqPvpChangeMember sends
        // the same data as six separate fields instead.
        req.AddField("card1", Card1.ToString() + ":" + Card1Star.ToString());
        req.AddField("card2", Card2.ToString() + ":" + Card2Star.ToString());
        req.AddField("card3", Card3.ToString() + ":" + Card3Star.ToString());
        return req;
    }
}

public class RecJiFenShaiChangeMember : RecWebBase
{

}
