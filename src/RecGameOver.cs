/*
 * Carries the game-over result: winner and loser user ids, a result flag and the score each side
 * gains. BuildMessage and SendMessage use the same keys 0 to 4, so a message built from a
 * parameter table can be sent back with the identical layout.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

public class RecGameOver : MsgBase
{
    public int WinUserId;
    public int LoseUserId;
    public byte ResultFlag;
    public int WinAddScore;
    public int LoseAddScore;

    public RecGameOver()//构造函数
    {
        _msgType = MSG_TYPE.REC_GAME_OVER;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        //物理byte转实际数据
        WinUserId = (int)param[(byte)0];
        LoseUserId = (int)param[(byte)1];
        // Key 2 must arrive boxed as a byte; a boxed int would fail this unboxing cast.
        ResultFlag = (byte)param[(byte)2];
        WinAddScore = (int)param[(byte)3];
        LoseAddScore = (int)param[(byte)4];


        base.BuildMessage(param);
        return this;
    }

    public override void SendMessage()
    {
        Dictionary<byte, object> sendDic = new Dictionary<byte, object>();

        sendDic.Add((byte)0, (object)WinUserId);
        sendDic.Add((byte)1, (object)LoseUserId);
        sendDic.Add((byte)2, (object)ResultFlag);
        sendDic.Add((byte)3, (object)WinAddScore);
        sendDic.Add((byte)4, (object)LoseAddScore);
        SendMessage(sendDic);
    }
}
