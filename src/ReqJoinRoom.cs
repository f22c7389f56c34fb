/*
 * Outgoing join-room request: user id, character ids, a session key string, fight mode type, team,
 * and weapon and skin id arrays, under keys 0 to 6 in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

/// <summary>
/// 加入房间
/// </summary>
public class ReqJoinRoom : MsgBase
{
    public int UserId;
    public byte[] CharId;
    public string SessionKey;
    public byte FightModeType;
    public byte FightTeam;
    public int[] WeaponIds;
    public int[] SkinIds;

    public ReqJoinRoom()//构造函数
    {
        _msgType = MSG_TYPE.REQ_JOIN_ROOM;
        _commucationType = MSG_COMMUCATION_TYPE.SEND;
    }

    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        // The constructor sets SEND, so this returns before any key is read; the decoding below is
        // skipped on an instance as constructed.
        if (_commucationType == MSG_COMMUCATION_TYPE.SEND)
        {
            return this;
        }
        //物理byte转实际数据
        UserId = (int)param[(byte)0];
        CharId = (byte[])(param[(byte)1]);
        SessionKey = (string)(param[(byte)2]);
        FightModeType = (byte)(param[(byte)3]);
        FightTeam = (byte)(param[(byte)4]);
        WeaponIds = (int[])param[(byte)5];
        SkinIds = (int[])param[(byte)6];
  
        base.BuildMessage(param);
        return this;
    }

    public override void SendMessage()
    {
        Dictionary<byte, object> sendDic = new Dictionary<byte, object>();
        sendDic.Add((byte)0, (object)UserId);
        sendDic.Add((byte)1, (object)CharId);
        // A null SessionKey is still added under key 2, since the dictionary accepts null values.
        sendDic.Add((byte)2, (object)SessionKey);
        sendDic.Add((byte)3, (object)FightModeType);
        sendDic.Add((byte)4, (object)FightTeam);
        sendDic.Add((byte)5, (object)WeaponIds);
        sendDic.Add((byte)6, (object)SkinIds);

        SendMessage(sendDic);
    }
}
