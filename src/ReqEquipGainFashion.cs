/*
 * Acquires a fashion item and pays for it. CreateRequest adds the fashion id, its item type, the
 * cost item type and the cost value as four form fields on the base request.
 */
using BestHTTP;

public class ReqEquipGainFashion : ReqWebBase
{
    public int FashionId;
    public int ItemType;
    public int CostItemType;
    public int CostValue;

    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_EQUIP_GAIN_FASHION;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("fashionid", this.FashionId.ToString());
        retRequest.AddField("itemtype", this.ItemType.ToString());
        // The cost is given as a type plus an amount, so one request names both what is spent and
        // how much.
        retRequest.AddField("costitemtype", this.CostItemType.ToString());
        retRequest.AddField("costvalue", this.CostValue.ToString());
        return retRequest;
    }
}


public class RecEquipGainWeapon : RecWebBase
{
    
}
