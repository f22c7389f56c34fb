/*
 * Outgoing end-of-move message with the same four fields and keys as ReqCharMove: user id,
 * character id and final X and Y as shorts.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

/// <summary>
/// 角色移动结束
/// </summary>
public class ReqCharMoveEnd : MsgBase
{
    public int UserId;
    public byte CharId;
    public short PosX;
    public short PosY;

    public ReqCharMoveEnd()//构造函数
    {
        _msgType = MSG_TYPE.REQ_CHAR_MOVE_END;
        _commucationType = MSG_COMMUCATION_TYPE.SEND;
    }

    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        // As constructed this is SEND, so decoding is skipped and base.BuildMessage never runs; an
        // instance from MsgReceiver.CreateMsg therefore has UserId 0, CharId 0 and position (0,
        // 0).
        if (_commucationType == MSG_COMMUCATION_TYPE.SEND)
        {
            return this;
        }
        //物理byte转实际数据
        UserId = (int)(param[(byte)0]);
        CharId = (byte)(param[(byte)1]);
        PosX = (short)(param[(byte)2]);
        PosY = (short)(param[(byte)3]);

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
        SendMessage(sendDic);
    }
}
