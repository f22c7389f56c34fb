/*
 * Sends the weekly daily reward message. CreateRequest returns the base request unchanged, and the
 * reply type adds no fields.
 */
using BestHTTP;

public class ReqGetWeekDailyReward : ReqWebBase
{

    public ReqGetWeekDailyReward()
    {

    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_WEEK_DAILY_REWARD;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest req = base.CreateRequest();
        return req;
    }
}

public class RecGetWeekDailyReward : RecWebBase
{
}
