/*
 * Upgrades the level of one piece of equipment. HttpRequest tags the message type and calls the
 * base, and CreateRequest sends EquipId as equipid.
 */
using BestHTTP;

public class ReqEquipUpgradeLevel : ReqWebBase
{
    public int EquipId;

    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_LEVEL;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("equipid", this.EquipId.ToString());
        return retRequest;
    }
}

public class RecEquipUpgradeLevel : RecWebBase
{
}
