/*
 * Decodes a join-room notice from keys 0 to 5: the joining user, arrays of character ids and X and
 * Y positions, the team and the fight mode. SendMessage writes the same keys back in the same
 * order.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;


//加入房间
public class RecJoinRoom : MsgBase
{
    public int UserId;
    public byte[] CharId;

    public short[] PosX;
    public short[] PosY;
    public byte FightTeam;
    public byte FightMode;//1双人模式 2三人模式 0表示房间人数不够，不能开始战斗

    public RecJoinRoom()//构造函数
    {
        _msgType = MSG_TYPE.REC_JOIN_ROOM;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        // The constructor sets RECEIVE, so on an instance as constructed this guard is passed and
        // every key is decoded.
        if (_commucationType == MSG_COMMUCATION_TYPE.SEND)
        {
            return this;
        }
        //物理byte转实际数据
        UserId = (int)param[(byte)0];
        CharId = (byte[]) param[(byte)1];
        PosX = (short[])param[(byte)2];
        PosY = (short[])param[(byte)3];
        FightTeam = (byte) param[(byte)4];
        FightMode = (byte)param[(byte)5];


        base.BuildMessage(param);
        return this;
    }

    public override void SendMessage()
    {
        Dictionary<byte, object> sendDic = new Dictionary<byte, object>();


        sendDic.Add((byte)0, (object)UserId);
        sendDic.Add((byte)1, (object)CharId);
        sendDic.Add((byte)2, (object)PosX);
        sendDic.Add((byte)3, (object)PosY);
        sendDic.Add((byte)4, (object)FightTeam);
        sendDic.Add((byte)5, (object)FightMode);

        SendMessage(sendDic);
    }
}
