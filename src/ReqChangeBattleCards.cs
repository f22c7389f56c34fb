/*
 * Equips or unequips a battle card. HttpRequest tags the message type and calls the base, and
 * CreateRequest sends the byte CardId and the IsEquip flag as form fields.
 */
using BestHTTP;

public class ReqChangeBattleCards : ReqWebBase
{
    public byte CardId;

    public bool IsEquip;

    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_CHANGE_BATTLE_CARDS;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("wugongid", this.CardId.ToString());
        // IsEquip goes out as True or False.
        retRequest.AddField("isequip", this.IsEquip.ToString());
        return retRequest;
    }
}


public class RecChangeBattleCards : RecWebBase
{
}
