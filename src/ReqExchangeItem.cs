/*
 * Exchanges items. CreateRequest serializes the deduct and gain maps with ProxyGameStaticData,
 * then adds both strings and the two rates to the base request.
 */
using System.Collections.Generic;
using BestHTTP;

public class ReqExchangeItem : ReqWebBase
{
    public Dictionary<int, int> DeductItem;
    public Dictionary<int, int> GainItem;
    public float SaleRate;
    public float GainRate;

    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_EXCHANGE_ITEM;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        // DeductItem and GainItem have no initializer, so they are null unless a caller assigns
        // them before this runs.
        string DeductItems = ProxyGameStaticData.Serialize<Dictionary<int, int>>(this.DeductItem);
        string GainItems = ProxyGameStaticData.Serialize<Dictionary<int, int>>(this.GainItem);
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("deductitem", DeductItems);
        retRequest.AddField("gainitem", GainItems);
        // float.ToString follows the current culture, so 0.5 may go out as 0.5 or as 0,5.
        retRequest.AddField("salerate", this.SaleRate.ToString());
        retRequest.AddField("gainrate", this.GainRate.ToString());
        return retRequest;
    }
}


public class RecExchangeItem : RecWebBase
{
}
