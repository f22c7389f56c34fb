/*
 * Outgoing room-ready request with the user id at key 0, decoded by BuildMessage without a SEND
 * guard.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

/// <summary>
/// 请求房间准备
/// </summary>
public class ReqRoomReady : MsgBase
{
    public int UserId;

    public ReqRoomReady()
    {
        _msgType = MSG_TYPE.REQ_ROOM_READY;
        _commucationType = MSG_COMMUCATION_TYPE.SEND;
    }

    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        //物理byte转实际数据
        UserId = (int)(param[(byte)0]);
        base.BuildMessage(param);
        return this;
    }

    public override void SendMessage()
    {
        Dictionary<byte, object> sendDic = new Dictionary<byte, object>();
        sendDic.Add((byte)0, (object)UserId);
        // The base prefix is explicit here; other classes reach the same inherited overload by
        // calling SendMessage(sendDic).
        base.SendMessage(sendDic);
    }
}
