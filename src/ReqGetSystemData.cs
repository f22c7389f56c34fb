/*
 * Fetches stored system settings with no extra form fields. The reply's gamedata holds music and
 * sound volume as floats.
 */
using BestHTTP;

public class ReqGetSystemData : ReqWebBase
{

    public ReqGetSystemData()
    {

    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_SYSTEM_DATA;
        base.HttpRequest();
    }
}

public class RecGetSystemData : RecWebBase
{
    public System_Data gamedata;
}

public class System_Data
{
    public float musicVolume;
    public float soundVolume;
}
