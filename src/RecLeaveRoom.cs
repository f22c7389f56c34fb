/*
 * Decodes the id of a user who left the room from key 0 and can write it back under the same key.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;


//离开房间
public class RecLeaveRoom : MsgBase
{
    public int UserId;


    public RecLeaveRoom()//构造函数
    {
        _msgType = MSG_TYPE.REC_LEAVE_ROOM;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        //物理byte转实际数据
        UserId = (int)param[(byte)0];
 

        base.BuildMessage(param);
        return this;
    }

    public override void SendMessage()
    {
        Dictionary<byte, object> sendDic = new Dictionary<byte, object>();

        // Key 0 matches the key BuildMessage reads, so a round trip keeps the user id.
        sendDic.Add((byte)0, (object)UserId);
        SendMessage(sendDic);
    }
}
