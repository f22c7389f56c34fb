/*
 * Decodes the start-of-battle data as four arrays, user ids, character ids, weapon ids and skin
 * ids, and can write them back in the same key order.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

//开始战斗
public class RecStartBattle : MsgBase
{
    public int[] UserIds;
    public byte[] CharIds;
    public int[] WeaponIds;
    public int[] SkinIds;


    public RecStartBattle()//构造函数
    {
        _msgType = MSG_TYPE.REC_START_BATTLE;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }


    /// <summary>
    /// Keys 0 to 3 are decoded, matching the keys SendMessage writes.
    /// </summary>
    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        //物理byte转实际数据
        UserIds = (int[])param[(byte)0];
        // Character ids arrive as byte[] while the other three are int[]; each cast must match the
        // exact array type delivered or it throws InvalidCastException.
        CharIds = (byte[])param[(byte)1];
        WeaponIds = (int[])param[(byte)2];
        SkinIds = (int[])param[(byte)3];

        base.BuildMessage(param);
        return this;
    }

    public override void SendMessage()
    {
        Dictionary<byte, object> sendDic = new Dictionary<byte, object>();

        sendDic.Add((byte)0, (object)UserIds);
        sendDic.Add((byte)1, (object)CharIds);
        sendDic.Add((byte)2, (object)WeaponIds);
        sendDic.Add((byte)3, (object)SkinIds);

        SendMessage(sendDic);
    }
}
