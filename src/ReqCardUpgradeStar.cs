/*
 * Asks to raise a card's star. After HttpRequest has tagged the message type and called the base,
 * CreateRequest adds only CardId, as cardid, to the base request.
 */
using BestHTTP;

public class ReqCardUpgradeStar : ReqWebBase
{
    public byte CardId;

    public bool Free = false;

    public int AppointCardStar;

    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_CARD_UPGRADE_STAR;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("cardid", this.CardId.ToString());
        return retRequest;
    }
}

public class RecCardUpgradeStar : RecWebBase
{
}
