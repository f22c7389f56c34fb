/*
 * Holds a PVP server reply with its session id, room address, result code and message. Debug
 * writes each of the four fields through LogError, one line per field.
 */
using UnityEngine;

public class RecGetPvp
{
    public string SessionId
    {
        set;
        get;
    }

    public string RoomIp
    {
        set;
        get;
    }

    public int OpResult
    {
        set;
        get;
    }

    public string ResultMessage
    {
        set;
        get;
    }

    public void Debug()
    {
        UnityEngine.Debug.LogError("SessionId : " + this.SessionId);
        UnityEngine.Debug.LogError("OpResult : " + this.OpResult);
        UnityEngine.Debug.LogError("RoomIp : " + this.RoomIp);
        UnityEngine.Debug.LogError("ResultMessage : " + this.ResultMessage);
    }
}
