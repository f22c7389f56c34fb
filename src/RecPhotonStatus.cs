/*
 * Carries a Photon connection status as an int. PhotonSocket.OnStatusChanged fills StatusCode
 * directly and broadcasts it without BuildMessage, while a server message with this code is
 * decoded from key 0.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

public class RecPhotonStatus : MsgBase
{
    public int StatusCode;

    public RecPhotonStatus()//构造函数
    {
        _msgType = MSG_TYPE.REC_PHOTON_STATUS;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        //物理byte转实际数据
        StatusCode = (int)(param[(byte)0]);

        base.BuildMessage(param);
        return this;
    }

    public override void SendMessage()
    {
        Dictionary<byte, object> sendDic = new Dictionary<byte, object>();

        sendDic.Add((byte)0, (object)StatusCode);
        SendMessage(sendDic);
    }
}
