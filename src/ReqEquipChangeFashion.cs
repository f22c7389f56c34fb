/*
 * Sends the equipped weapon map and skin map in one call. CreateRequest serializes each dictionary
 * to JSON with Newtonsoft and adds them as the wp and ws fields.
 */
using System.Collections.Generic;
using BestHTTP;
using Newtonsoft.Json;

public class ReqEquipChangeFashion : ReqWebBase
{
    public Dictionary<byte, int> EquipWeapons;
    public Dictionary<byte, int> EquipSkins;

    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_EQUIP_CHANGE_FASHION;
        this.MustWebServer = true;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        // Byte keys become JSON property names, so a map with key 3 and value 101 is sent as
        // {"3":101}, and a null map is sent as null.
        retRequest.AddField("wp", JsonConvert.SerializeObject(EquipWeapons));
        retRequest.AddField("ws", JsonConvert.SerializeObject(EquipSkins));
        return retRequest;
    }
}

public class RecEquipChangeFashion : RecWebBase
{
}
