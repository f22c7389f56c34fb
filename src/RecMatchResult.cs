/*
 * Carries a single byte match result, read from and written to key 0.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

public class RecMatchResult : MsgBase
{
    public byte MatchResult;

    public RecMatchResult()//构造函数
    {
        _msgType = MSG_TYPE.REC_MATCH_RESULT;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        //物理byte转实际数据
        MatchResult = (byte)(param[(byte)0]);

        base.BuildMessage(param);
        return this;
    }

    public override void SendMessage()
    {
        Dictionary<byte, object> sendDic = new Dictionary<byte, object>();

        // The value is boxed as a byte, the exact type BuildMessage unboxes on receipt.
        sendDic.Add((byte)0, (object)MatchResult);
        SendMessage(sendDic);
    }
}
