/*
 * Request for REQ_RESET_STAGE_NUM that posts StageId and CostGold as form fields.
 */
using BestHTTP;

public class ReqResetStageNum : ReqWebBase
{
    public int CostGold;
    public int StageId;
	public ReqResetStageNum()
	{
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_RESET_STAGE_NUM;
        base.HttpRequest();
    }

    /// <summary>
    /// Both ints are sent as decimal text, e.g. StageId 12 becomes "12".
    /// </summary>
    public override HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        request.AddField("stageid", StageId.ToString());
        request.AddField("costgold", CostGold.ToString());
        return request;
    }
}
