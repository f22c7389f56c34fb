/*
 * Upgrades the step of one piece of equipment. It sends the same equipid field as the level
 * upgrade, but under its own message type.
 */
using BestHTTP;

public class ReqEquipUpgradeStep : ReqWebBase
{
    public int EquipId;

    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_STEP;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("equipid", this.EquipId.ToString());
        return retRequest;
    }
}

public class RecEquipUpgradeStep : RecWebBase
{
    
}
