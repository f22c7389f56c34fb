/// <summary>
/// Sends the achievement data message with no extra form fields. The reply type adds nothing.
/// </summary>
public class ReqSendAchievementData : ReqWebBase
{

    public ReqSendAchievementData()
    {

    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_SEND_ACHIEVEMENT_DATA;
        base.HttpRequest();
    }
}

public class RecSendAchievementData : RecWebBase
{
}
