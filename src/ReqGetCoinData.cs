/*
 * Fetches coin data with no extra fields. The reply's CoinData holds gold and gem counts.
 */
using BestHTTP;

public class ReqGetCoinData : ReqWebBase
{
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_GET_COIN_DATA;
        base.HttpRequest();
    }
}


public class RecGetCoinData : RecWebBase
{
    public CoinData gamedata;
}

public class CoinData
{
    public int GoldSize;
    public int GemSize;
}
