/*
 * Carries the result of one round: the winning user id at key 0 and a result flag at key 1,
 * decoded in BuildMessage and written back under the same keys.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

public class RecThisKofRoundOver : MsgBase
{
    public int WinUserId;
    public byte ResultFlag;

    public RecThisKofRoundOver()//构造函数
    {
        _msgType = MSG_TYPE.REC_THIS_KOF_ROUND_OVER;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        // Unlike RecGameOver, no loser id or score fields are read here.
        WinUserId = (int)(param[(byte)0]);
        ResultFlag = (byte)(param[(byte)1]);
        base.BuildMessage(param);
        return this;
    }

    public override void SendMessage()
    {
        Dictionary<byte, object> sendDic = new Dictionary<byte, object>();
        sendDic.Add((byte)0, (object)WinUserId);
        sendDic.Add((byte)1, (object)ResultFlag);
        SendMessage(sendDic);
    }
}
