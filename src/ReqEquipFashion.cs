/*
 * Equips a fashion item on a card. HttpRequest tags the message type before the base call, and
 * CreateRequest adds cardid, itemtype and fashionid to the base request. RecEquipWeapon carries
 * only base fields.
 */
using BestHTTP;

public class ReqEquipFashion : ReqWebBase
{
    public byte CardId;
    public int ItemType;
    public int FashionId;
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_EQUIP_FASHION;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("cardid", this.CardId.ToString());
        retRequest.AddField("itemtype", this.ItemType.ToString());
        retRequest.AddField("fashionid", this.FashionId.ToString());
        return retRequest;
    }
}

public class RecEquipWeapon : RecWebBase
{
}
