/*
 * Buys an integral shop item. HttpRequest raises MustWebServer, sets the message type and then
 * calls the base. CreateRequest sends the shop item id as awid and the metal cost as metalnum.
 */
using BestHTTP;

public class ReqBuyIntegralShopItem : ReqWebBase {
    public int ShopItemId;
    public int CostMetal;

    public override void HttpRequest() {
        this.MustWebServer = true;
        this.WebMsgType = WEB_MSG_TYPE.REQ_BUY_INTEGRAL_ITEM;
        base.HttpRequest();

    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("awid", this.ShopItemId.ToString());
        retRequest.AddField("metalnum", this.CostMetal.ToString());
        return retRequest;
    }
}

public class RecBuyIntegralShopItem : RecWebBase {
    public string id;
    public bool appr = false;
}
