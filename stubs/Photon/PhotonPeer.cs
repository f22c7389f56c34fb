// Stand-in for the Photon client's PhotonPeer (library not available here): a real TCP connection to the room server stand-in.
//
// Wire format (ours, not Photon's): one TCP connection; each message is a 4-byte big-endian length N, then N bytes:
//   byte kind, byte code, int16 returnCode, string debugMessage, parameter table
// where kind is PhotonWire.Connect (1, client->server, debugMessage = application name), Connected (2, server->client:
// only then does the client report StatusCode.Connect), Operation (3, client->server, code = operation code), Response
// (4, server->client, code = operation code, returnCode, debugMessage), Event (5, server->client, code = event code) or
// Disconnect (6, either way; from the server code 0/1/2 = DisconnectByServer/...ServerLogic/...ServerUserLimit).
// Unused fields are 0 / "" / an empty table. The parameter table is int16 count, then per entry byte key + value; a
// value is a type tag byte + data (BinaryWriter: little-endian, strings length-prefixed UTF-8): 0 null, 'b' byte,
// 'k' short, 'i' int, 'l' long, 'f' float, 'd' double, 'o' bool, 's' string, 'x' byte[], 'K' short[], 'n' int[],
// 'L' long[], 'F' float[], 'a' string[] (arrays: int32 length + items), 'D' Dictionary<byte,object> (a nested table).
// PhotonWire reads and writes all of this. The "host:port" address goes through UnityEngine.Network.MapUrl.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte
    {
        Udp = 0,
        Tcp = 1
    }

    public enum DebugLevel : byte
    {
        OFF = 0,
        ERROR = 1,
        WARNING = 2,
        INFO = 3,
        ALL = 5
    }

    public enum StatusCode
    {
        SecurityExceptionOnConnect = 1022,
        ExceptionOnConnect = 1023,
        Connect = 1024,
        Disconnect = 1025,
        Exception = 1026,
        TimeoutDisconnect = 1040,
        DisconnectByServer = 1041,
        DisconnectByServerUserLimit = 1042,
        DisconnectByServerLogic = 1043
    }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);

        void OnOperationResponse(OperationResponse operationResponse);

        void OnStatusChanged(StatusCode statusCode);

        void OnEvent(EventData eventData);
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters;

        public object this[byte parameterCode]
        {
            get { object v; return Parameters != null && Parameters.TryGetValue(parameterCode, out v) ? v : null; }
            set { Parameters[parameterCode] = value; }
        }
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters;

        public object this[byte key]
        {
            get { object v; return Parameters != null && Parameters.TryGetValue(key, out v) ? v : null; }
            set { Parameters[key] = value; }
        }
    }

    public class PhotonPeer
    {
        private const int ConnectTimeoutMs = 5000;
        private const int DefaultPort = 5055;

        private readonly IPhotonPeerListener _listener;
        private readonly ConcurrentQueue<Action> _incoming = new ConcurrentQueue<Action>();
        private readonly object _sendLock = new object();
        private readonly object _serviceLock = new object();
        private TcpClient _client;
        private NetworkStream _stream;
        private bool _connected;
        private volatile bool _closing;

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            _listener = listener;
        }

        // Starts connecting on a socket thread; the outcome arrives as OnStatusChanged through Service().
        public bool Connect(string serverAddress, string applicationName)
        {
            string host;
            int port;
            if (_client != null || !TryMapAddress(serverAddress, out host, out port))
            {
                return false;
            }
            _closing = false;
            var thread = new Thread(() => Run(host, port, applicationName));
            thread.IsBackground = true;
            thread.Name = "PhotonPeer";
            thread.Start();
            return true;
        }

        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            return Send(new PhotonWire.Message { Kind = PhotonWire.Operation, Code = customOpCode, Parameters = customOpParameters });
        }

        // Runs the callbacks that arrived since the last call, on the caller's thread.
        public void Service()
        {
            lock (_serviceLock)
            {
                Action a;
                while (_incoming.TryDequeue(out a))
                {
                    a();
                }
            }
        }

        public void Disconnect()
        {
            if (_closing)
            {
                return;
            }
            _closing = true;
            Send(new PhotonWire.Message { Kind = PhotonWire.Disconnect });
            Close();
            _incoming.Enqueue(() => _listener.OnStatusChanged(StatusCode.Disconnect));
        }

        private bool Send(PhotonWire.Message m)
        {
            lock (_sendLock)
            {
                if (!_connected || _stream == null)
                {
                    return false;
                }
                try
                {
                    PhotonWire.Write(_stream, m);
                    return true;
                }
                catch (Exception e)
                {
                    Report(DebugLevel.ERROR, "Send failed: " + e.Message);
                    return false;
                }
            }
        }

        private void Run(string host, int port, string applicationName)
        {
            var client = new TcpClient();
            NetworkStream stream;
            try
            {
                client.NoDelay = true;
                if (!client.ConnectAsync(host, port).Wait(ConnectTimeoutMs))
                {
                    throw new TimeoutException("no answer from " + host + ":" + port);
                }
                stream = client.GetStream();
                lock (_sendLock)
                {
                    _client = client;
                    _stream = stream;
                    PhotonWire.Write(stream, new PhotonWire.Message { Kind = PhotonWire.Connect, DebugMessage = applicationName });
                }
            }
            catch (Exception e)
            {
                client.Dispose();
                Report(DebugLevel.ERROR, "Connect failed: " + e.Message);
                _incoming.Enqueue(() => _listener.OnStatusChanged(StatusCode.ExceptionOnConnect));
                return;
            }
            StatusCode end = StatusCode.DisconnectByServer;
            try
            {
                PhotonWire.Message m;
                while (!_closing && (m = PhotonWire.Read(stream)) != null)
                {
                    if (m.Kind == PhotonWire.Connected)
                    {
                        lock (_sendLock)
                        {
                            _connected = true;
                        }
                        _incoming.Enqueue(() => _listener.OnStatusChanged(StatusCode.Connect));
                    }
                    else if (m.Kind == PhotonWire.Response)
                    {
                        var r = new OperationResponse { OperationCode = m.Code, ReturnCode = m.ReturnCode, DebugMessage = m.DebugMessage, Parameters = m.Parameters };
                        _incoming.Enqueue(() => _listener.OnOperationResponse(r));
                    }
                    else if (m.Kind == PhotonWire.Event)
                    {
                        var ev = new EventData { Code = m.Code, Parameters = m.Parameters };
                        _incoming.Enqueue(() => _listener.OnEvent(ev));
                    }
                    else if (m.Kind == PhotonWire.Disconnect)
                    {
                        end = m.Code == 1 ? StatusCode.DisconnectByServerLogic : m.Code == 2 ? StatusCode.DisconnectByServerUserLimit : StatusCode.DisconnectByServer;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                if (!_closing)
                {
                    Report(DebugLevel.ERROR, "Receive failed: " + e.Message);
                }
            }
            bool byServer = !_closing;
            _closing = true;
            Close();
            if (byServer)
            {
                _incoming.Enqueue(() => _listener.OnStatusChanged(end));
            }
        }

        private void Close()
        {
            lock (_sendLock)
            {
                _connected = false;
                if (_client != null)
                {
                    _client.Dispose();
                }
                _client = null;
                _stream = null;
            }
        }

        private void Report(DebugLevel level, string message)
        {
            _incoming.Enqueue(() => _listener.DebugReturn(level, message));
        }

        // "host:port" (port 5055 if left out), after the machine-wide host mapping.
        private static bool TryMapAddress(string address, out string host, out int port)
        {
            host = null;
            port = DefaultPort;
            if (string.IsNullOrEmpty(address))
            {
                return false;
            }
            string mapped = UnityEngine.Network.MapUrl(address);
            int colon = mapped.LastIndexOf(':');
            if (colon >= 0 && !int.TryParse(mapped.Substring(colon + 1), out port))
            {
                return false;
            }
            host = colon >= 0 ? mapped.Substring(0, colon) : mapped;
            return host.Length > 0;
        }
    }
}
