/*
 * Request tagged REQ_SINGLEGAME_CHANGEMEMBER that posts three byte values as curcard1 to curcard3.
 */
using BestHTTP;

public class ReqSingleChangeMember : ReqWebBase
{
    public byte CurCard1;
    public byte CurCard2;
    public byte CurCard3;
    public ReqSingleChangeMember()
	{
	}

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_SINGLEGAME_CHANGEMEMBER;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // Each byte goes out as decimal text between 0 and 255, e.g. 7 becomes "7".
        request.AddField("curcard1", CurCard1.ToString());
        request.AddField("curcard2", CurCard2.ToString());
        request.AddField("curcard3", CurCard3.ToString());
        return request;
    }
}
