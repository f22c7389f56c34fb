/*
 * Outgoing leave-room request carrying only the user id at key 0; unlike ReqCharMove it has no
 * SEND guard, so BuildMessage decodes key 0 even on a SEND instance.
 */
using System.Collections.Generic;

/// <summary>
/// 离开房间
/// </summary>
public class ReqLeaveRoom : MsgBase
{
    public int UserId;

    public ReqLeaveRoom()//构造函数
    {
        _msgType = MSG_TYPE.REQ_LEAVE_ROOM;
        _commucationType = MSG_COMMUCATION_TYPE.SEND;
    }

    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        UserId = (int)(param[(byte)0]);
        base.BuildMessage(param);
        return this;
    }

    public override void SendMessage()
    {
        Dictionary<byte, object> sendDic = new Dictionary<byte, object>();
        sendDic.Add((byte)0, (object)UserId);
        SendMessage(sendDic);
    }
}
