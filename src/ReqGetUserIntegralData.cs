/*
 * Loads the player's cross-server standing from the web server for one device. HttpRequest sets
 * MustWebServer, and CreateRequest adds the device id as "deviceid". The reply's UserIntegralData
 * carries score, combat power, three team cards, rank, medals, attack, defence and health bonuses,
 * a kill count, and a map of integer welfare flags.
 */
using System.Collections.Generic;
using BestHTTP;

/// <summary>
/// 获取用户跨服数据
/// </summary>
public class ReqGetUserIntegralData : ReqWebBase
{
    public string DeviceId;

    public ReqGetUserIntegralData()
    {

    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_USER_INTEGRAL_DATA;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest req = base.CreateRequest();
        // DeviceId has no initializer, so it starts null; assign it before the request is built.
        req.AddField("deviceid", DeviceId);
        return req;
    }
}



public class RecGetUserIntegralData : RecWebBase
{
    public UserIntegralData info;
}

public class UserIntegralData
{
    public int uid;                         //用户ID
    public int point;                       //分数
    public int cp;                          //战力
    public CardInfo Card1;                  //战队1
    public CardInfo Card2;                  //战队2
    public CardInfo Card3;                  //战队3
    public int rank;                        //排名
    public int metal;                       //勋章
    public Dictionary<int, int> flag;      //福利标记
    public int attack;      //攻击加成
    public int defence;      //攻击防御
    public int health;      //攻击血量
    public int dc;          //击杀次数
}
