/*
 * Decodes a room state update: the user id, the fight mode type, a playing flag and the list of
 * room users, which arrives as a JSON string at key 3 and is deserialized with Json.NET into
 * RoomUserInfo objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;
using Newtonsoft.Json;


//实时房间信息（不返回给自己的信息）
public class RecRoomState : MsgBase
{
    public int UserId;
    public byte FightModeType;
    public byte IsPlaying;
    public RoomUserInfo[] RoomUserInfos;

    public RecRoomState()//构造函数
    {
        _msgType = MSG_TYPE.REC_ROOM_STATE;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }


    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        //物理byte转实际数据
        UserId = (int)param[(byte)0];
        FightModeType = (byte)param[(byte)1];
        IsPlaying = (byte)(param[(byte)2]);
        // The string cast means key 3 must hold text; a JSON array with two user objects yields a
        // two-element RoomUserInfo array.
        RoomUserInfos = JsonConvert.DeserializeObject<RoomUserInfo[]>((string)param[(byte)3]);

        Debugggg();
        base.BuildMessage(param);
        return this;
    }

    public override void SendMessage()
    {
        Dictionary<byte, object> sendDic = new Dictionary<byte, object>();


        sendDic.Add((byte)0, (object)UserId);
        sendDic.Add((byte)1, (object)FightModeType);
        sendDic.Add((byte)2, (object)IsPlaying);
        sendDic.Add((byte)3, (object)RoomUserInfos);

        SendMessage(sendDic);
    }

    public void Debugggg()
    {
    }
}
