/// <summary>
/// Changes the regular PVP team on the web server. It posts three card ids and their star counts as
/// six separate decimal fields (card1, card1star and so on), whereas the cross-server variant packs
/// each pair as "id:star". HttpRequest sets MustWebServer, and the reply type carries nothing
/// extra.
/// </summary>
public class ReqPvpChangeMember : ReqWebBase
{
    public int Card1;
    public int Card1Star;
    public int Card2;
    public int Card2Star;
    public int Card3;
    public int Card3Star;

    public ReqPvpChangeMember()
    {

    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_PVP_CHANGE_MEMBER;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("card1", Card1.ToString());
        req.AddField("card1star", Card1Star.ToString());
        req.AddField("card2", Card2.ToString());
        req.AddField("card2star", Card2Star.ToString());
        req.AddField("card3", Card3.ToString());
        req.AddField("card3star", Card3Star.ToString());
        return req;
    }
}
public class RecPvpChangeMember : RecWebBase
{
}
