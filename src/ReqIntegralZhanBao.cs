/*
 * Fetches the cross-server battle history from the web server with no extra form fields. The reply
 * is a list of IntegralZhanBaoData records, each describing one fight: its end time, result, type,
 * score change, power, opponent and kill score.
 */
using System.Collections.Generic;

/// <summary>
/// 获取跨服战报
/// </summary>
public class ReqIntegralZhanBao : ReqWebBase
{

    public ReqIntegralZhanBao()
    {

    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_INTEGRAL_ZHANBAO;
        MustWebServer = true;
        base.HttpRequest();
    }
}

public class RecIntegralZhanBao : RecWebBase
{
    public List<IntegralZhanBaoData> history;
}

public class IntegralZhanBaoData
{
    /// <summary>
    /// The time arrives as a string rather than a DateTime, so any date comparison has to parse it
    /// first.
    /// </summary>
    public string time;                 //战斗结束时间 格式"YYYY-mm-dd HH:MM:SS"如"2016-11-08 15:16:25"。
    public int result;                  //战斗结果，胜利或失败
    public int type;                    //战斗类型 主动挑衅=1,主动防守=2,被挑战=3,被防守=4
    public int point;                   //变化分数
    public int cp;                      //战力
    public int opponent_uid;            //对手ID
    public string name;                 //对手昵称
    /// <summary>
    /// Holds all three opponent roles in one string, so split it on '|' to get the individual ids.
    /// </summary>
    public string chars;                //对手角色1|2|3
    public int dtpoint;                 //击杀分数
}
