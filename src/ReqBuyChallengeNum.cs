/*
 * Buys extra challenges. HttpRequest sets MustWebServer and the message type before the base call,
 * CreateRequest sends BuyNum under the key addnum, and the reply carries CurNum.
 */
using BestHTTP;

public class ReqBuyChallengeNum : ReqWebBase {
    public int BuyNum;

    public override void HttpRequest() {
        this.MustWebServer = true;
        this.WebMsgType = WEB_MSG_TYPE.REQ_BUY_CHANNENGE_NUM;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("addnum", this.BuyNum.ToString());
        return retRequest;
    }
}

public class RecBuyChallengeNum : RecWebBase {
    public  int CurNum;
}
