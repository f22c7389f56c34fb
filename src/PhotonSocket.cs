/*
 * Wraps one Photon UDP peer: it connects, pumps the peer on a 20 ms timer, sends custom operations
 * and turns what the peer delivers into broadcast messages. Connect must run first; it stores the
 * peer and, on success, starts a background thread whose only job is to create the timer that
 * calls peer.Service. Photon invokes the listener methods from inside Service, so responses and
 * events reach MsgReceiver.CreateMsg and BroadCast on the timer's thread, and status changes are
 * wrapped in RecPhotonStatus. Disconnect clears the peer and disposes the timer.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using System.Threading;
using UnityEngine;

using Newtonsoft.Json;
using Broadcast;

public class PhotonSocket : ExitGames.Client.Photon.IPhotonPeerListener
{
    //基本对象
    private static PhotonSocket _instance;
    public static PhotonSocket Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PhotonSocket();
            }
            return _instance;
        }
    }


    //属性

    private StatusCode _statusCode;
    public StatusCode StatusCode
    {
        get { return _statusCode; }
    }

    //对象
    private PhotonPeer _peer;

    //线程
    private Thread _thread;

    //计时器
    private System.Threading.Timer _timer;


   

    /// <summary>
    /// 连接服务端
    /// </summary>
    /// <param name="photonAddress"></param>
    /// <param name="serverApplicationName"></param>
    public void Connect(string photonAddress, string serverApplicationName)
    {
        _peer = new PhotonPeer(this, ConnectionProtocol.Udp);
        // When Connect returns false no thread or timer is created, so Service never runs and
        // Disconnect later stops at the null-thread check.
        if (_peer.Connect(photonAddress, serverApplicationName))
        {
            _thread = new System.Threading.Thread(StartingThread);
            _thread.IsBackground = true;
            _thread.Start();
        }
        else
        {
            Debug.LogError("Unknown hostname!");
        }
    }

    public void None()
    {
        
    }
	
	/// <summary>
    /// 计时器（20ms）
    /// </summary>
    private void StartingThread()
    {
        // A due time of 0 and a period of 20 give a first Service call at once and then about 50
        // per second; the timer outlives this thread because _timer references it.
        _timer = new System.Threading.Timer(Service, null, 0, 20);
    }

    private void Service(object obj)
    {
        // Copies the field first so a Disconnect that nulls _peer between the check and the call
        // cannot cause a NullReferenceException.
        PhotonPeer peer = _peer;
        if (peer != null)
        {
            peer.Service();
        }
    }

   /* 定义了一个返回网络层调试信息的接口，便于第三方服务器和客户端的调试 */
   //当你调用PhotonPeer.DebugOut属性，将接收到从技术层面的debug消息。
    public void DebugReturn(DebugLevel level, string message)
    {
        UnityEngine.Debug.LogError("Debug message : " + message);
    }

   /* 处理从网络层发送上来的对于Operation的请求步骤，理论上可以自己实现一个封包解包的协议，通过此函数来告诉上层这里收到了网络封包 */
    //接受服务器返回值
    public void OnOperationResponse(OperationResponse operationResponse)
    {
        // The operation code is cast straight to MSG_TYPE, so enum values must equal the server's
        // byte codes.
        MsgBase msgObj = MsgReceiver.CreateMsg((MSG_TYPE)operationResponse.OperationCode, operationResponse.Parameters);
        if (msgObj != null)
        {
            msgObj.BroadCast();
        }
    }

    /// <summary>
    /// 向服务端发送消息
    /// </summary>
    /// <param name="Code"></param>
    /// <param name="param"></param>
    public void SendMessage(byte Code, Dictionary<byte, object> param)
    {
        if (_peer == null)
        {
            return;
        }
        // The final true asks for reliable delivery over UDP; calls made before Connect or after
        // Disconnect are dropped by the null check above.
        _peer.OpCustom(Code, param, true);

    }

    /* 处理客户端网络状态发生变化的事件，包括断线这些发生网络状态改变的事件 */
    public void OnStatusChanged(StatusCode statusCode)
    {
        _statusCode = statusCode;


        RecPhotonStatus msgBase = new RecPhotonStatus();
        msgBase.StatusCode = (int)_statusCode;
        msgBase.BroadCast();
    }

  /* 处理自定义的服务器推送的自定义事件（主动发送）。 */	
    public void OnEvent(EventData eventData)
    {
        MsgBase msgObj = MsgReceiver.CreateMsg((MSG_TYPE)eventData.Code, eventData.Parameters);
        if (msgObj != null)
        {
            msgObj.BroadCast();
        }
    }

    /// <summary>
    /// 断开服务器连接
    /// </summary>
    public void Disconnect()
    {
        if (_peer != null)
        {
            _peer.Disconnect();
            _peer = null;
        }

        if (_thread == null)
        {
            return;
        }

        // The thread has finished once it created the timer (Thread.Abort is not supported on
        // .NET): disposing the timer is what stops the Service calls.
        if (_timer != null)
        {
            _timer.Dispose();
        }
        _thread = null;
        _timer = null;
    }
}
