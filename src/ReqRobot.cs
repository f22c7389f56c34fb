/*
 * Requests a PVP robot opponent from the web server, attaching the client version. The reply
 * describes the robot: its name, three cards, attack, defence and health, uid and point. Log
 * formats these fields as readable text.
 */
using System;

/// <summary>
/// 请求机器人信息
/// </summary>
public class ReqRobot : ReqWebBase
{
    public ReqRobot()
    {

    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_ROBOT;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("version", ConfigManager.Instance.Version);
        return req;
    }
}
/// <summary>
/// 请求机器人成功
/// </summary>
public class RecRobot : RecWebBase
{
    public string name;
    public CardInfo card1;
    public CardInfo card2;
    public CardInfo card3;
    public int attack;
    public int defence;
    public int health;
    public int uid;
    public int point;
    public RecRobot()
    { }

    /// <summary>
    /// Builds a multi-line report of the robot. Each card line looks the card up with
    /// DataManager.CardData.GetObject to show its level as a CARD_LEVEL value next to the id and
    /// the star count. For example, card id 5 with 3 stars prints its id, its looked-up level and 3
    /// on one line. card1 to card3 must all be set, since each one is dereferenced.
    /// </summary>
    public string Log()
    {
        string robot = string.Empty;
        robot += "机器人消息\n-----------\n";
        robot += "uid : " + uid + "\n";
        robot += "昵称 : " + name + "\n";
        robot += "分数 : " + point + "\n";
        robot += string.Format("角色1 : {0}({1}级{2}星)\n", card1.CardId, (CARD_LEVEL)DataManager.CardData.GetObject((int)card1.CardId, true).Level, card1.CardStar);
        robot += string.Format("角色2 : {0}({1}级{2}星)\n", card2.CardId, (CARD_LEVEL)DataManager.CardData.GetObject((int)card2.CardId, true).Level, card2.CardStar);
        robot += string.Format("角色3 : {0}({1}级{2}星)\n", card3.CardId, (CARD_LEVEL)DataManager.CardData.GetObject((int)card3.CardId, true).Level, card3.CardStar);
        return robot;
    }
}
