/*
 * Sends an AddNumber with an auto-add flag. The message type is set ahead of the base HttpRequest
 * call, and CreateRequest appends both values to the base request.
 */
using BestHTTP;

public class ReqBeautyAddShuangXiuCnt : ReqWebBase
{
    public int AddNumber;
    public bool IsAutoAdd = true;

    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_BEAUTY_ADDSHUANGXIUCNT;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("addnumber", this.AddNumber.ToString());
        // The flag is sent as True or False, the text that bool.ToString produces.
        retRequest.AddField("isautoadd", this.IsAutoAdd.ToString());
        return retRequest;
    }
}


public class RecBeautyAddShuangXiuCnt : RecWebBase
{
   
}
