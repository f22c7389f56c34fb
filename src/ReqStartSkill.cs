/*
 * Outgoing skill start request with the same six fields and keys 0 to 5 as RecStartSkill: user,
 * character, skill id, short X and Y and a flip byte.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

/// <summary>
/// 技能开启
/// </summary>
public class ReqStartSkill : MsgBase
{
    public int UserId;
    public byte CharId;
    public int SkillId;
    public short PosX;
    public short PosY;
    public byte Flipped;

    public ReqStartSkill()//构造函数
    {
        _msgType = MSG_TYPE.REQ_START_SKILL;
        _commucationType = MSG_COMMUCATION_TYPE.SEND;
    }

    /// <summary>
    /// No SEND guard, so keys 0 to 5 are read even though the constructor sets SEND.
    /// </summary>
    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        //物理byte转实际数据
        UserId = (int)param[(byte)0];
        CharId = (byte)param[(byte)1];
        SkillId = (int)param[(byte)2];
        PosX = (short)param[(byte)3];
        PosY = (short)param[(byte)4];
        // Flipped travels as a byte rather than a bool, so the unboxing cast needs a byte on the
        // wire.
        Flipped = (byte)param[(byte)5];


        base.BuildMessage(param);
        return this;
    }

    public override void SendMessage()
    {
        Dictionary<byte, object> sendDic = new Dictionary<byte, object>();


        sendDic.Add((byte)0, (object)UserId);
        sendDic.Add((byte)1, (object)CharId);
        sendDic.Add((byte)2, (object)SkillId);
        sendDic.Add((byte)3, (object)PosX);
        sendDic.Add((byte)4, (object)PosY);
        sendDic.Add((byte)5, (object)Flipped);

        SendMessage(sendDic);
    }
}
