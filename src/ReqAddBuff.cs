/*
 * Outgoing buff request: target user ids and character ids as arrays, a buff type and a string
 * parameter, sent under keys 0 to 3.
 */
using Broadcast;
using System.Collections.Generic;
using UnityEngine;

public class ReqAddBuff : MsgBase
{ 
    public int[] UserId;
    public byte[] CharacterId;
    public int BuffType;
    public string BuffParam;

    public ReqAddBuff()
    {
        _msgType = MSG_TYPE.REQ_ADD_BUFF;
        // SEND is set here, but BuildMessage has no SEND guard, so instances created by
        // MsgReceiver still decode keys 0 to 3.
        _commucationType = MSG_COMMUCATION_TYPE.SEND;
    }

    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        //物理byte转实际数据
        UserId = (int[])(param[(byte)0]);
        CharacterId = (byte[])(param[(byte)1]);
        BuffType = (int)(param[(byte)2]);
        BuffParam = (string)(param[(byte)3]);



        base.BuildMessage(param);
        return this;
    }

    public override void SendMessage()
    {
        Dictionary<byte, object> sendDic = new Dictionary<byte, object>();
        sendDic.Add((byte)0, (object)UserId);
        sendDic.Add((byte)1, (object)CharacterId);
        sendDic.Add((byte)2, (object)BuffType);
        sendDic.Add((byte)3, (object)BuffParam);
        base.SendMessage(sendDic);
    }
}
