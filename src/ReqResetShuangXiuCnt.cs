/*
 * Resets the shuangxiu count for a gold cost. CreateRequest sends CostGold as costgold on top of
 * the base request, under the beauty reset message type.
 */
using BestHTTP;

public class ReqResetShuangXiuCnt : ReqWebBase
{
    public int CostGold;
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_BEAUTY_RESETSHUANGXIUCNT;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("costgold", this.CostGold.ToString());
        return retRequest;
    }
}


public class RecResetShuangXiuCnt : RecWebBase
{
   
}
