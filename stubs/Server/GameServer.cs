// Server stand-in (the game's real server is not rebuilt): starts the web server and the duel's room server on 127.0.0.1.
//
// One HTTP port answers every address the client calls; requests are told apart by method and path:
//   POST with an "opc" field                 the web requests (WebApi), e.g. ConfigManager.HttpPathForDev 203.0.113.35:2345/
//   /plugin/servertime.php                   "DATE:yyyy-MM-dd HH:mm:ss" (ServerTime); servertime_2.php?dt=X answers "DATE:X"
//   .../waterplanet/control.php, custom_control_ios.php, game_control.php   "Info|0|" (SpecificFunction: no channel features)
//   /control.php (ServerTest)                "OK|state:1|" (server state Normal)
//   .../VersionMD5.txt (PathTool.versionfileurl)   {"version":0,"versiondata":{}}: nothing to download
//   anything else (CDN pictures, UILoadImage)  a blank 1x1 PNG; for a ".zip" the same PNG LZMA-packed as LoadImageController unpacks it
// The client's fixed hosts stay as written; the engine stand-in's host map (UnityEngine.Network.MapUrl, src/Resources/hosts.map)
// must send these to HttpPort: 203.0.113.35:2345, 203.0.113.10, plugin.example, devserver.example, status.example,
// resources.example, res.game.example, resources.game.example, images.example. The room server's address is handed out in the
// REQ_START_PVP reply (RoomAddress, default 127.0.0.1:RoomPort), so it needs no mapping.
// State (users, saves, mails, PvP and integral data, gift codes) lives in <dataDir>/server.json and survives a restart.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using SharpCompress.Compressors.LZMA;

namespace Server
{
    public class GameServer
    {
        private static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
        private static byte[] _packedPng;

        private HttpListener _http;

        internal ServerState State;
        internal WebApi Web;
        public RoomServer Rooms { get; private set; }

        public int HttpPort { get; private set; }
        public int RoomPort { get { return Rooms.Port; } }

        // What REQ_START_PVP tells the client to connect to (goes through the client's host map).
        public string RoomAddress;

        // Called with one line per request answered, when set (e.g. Console.Error.WriteLine).
        public Action<string> Log;

        public static GameServer Start(string dataDir, int httpPort = 0, int roomPort = 0)
        {
            var s = new GameServer();
            s.State = ServerState.Load(dataDir);
            s.Web = new WebApi(s);
            s.Rooms = new RoomServer(s);
            s.Rooms.Start(roomPort);
            s.RoomAddress = "127.0.0.1:" + s.RoomPort;
            s.HttpPort = httpPort != 0 ? httpPort : FreePort();
            s._http = new HttpListener();
            s._http.Prefixes.Add("http://127.0.0.1:" + s.HttpPort + "/");
            s._http.Prefixes.Add("http://localhost:" + s.HttpPort + "/");
            s._http.Start();
            new Thread(s.Listen) { IsBackground = true, Name = "GameServerHttp" }.Start();
            return s;
        }

        public void Stop()
        {
            try
            {
                _http.Stop();
                _http.Close();
            }
            catch (ObjectDisposedException)
            {
            }
            Rooms.Stop();
            lock (State)
            {
                State.Persist();
            }
        }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private void Listen()
        {
            while (_http.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = _http.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Task.Run(() => Answer(ctx));
            }
        }

        private void Answer(HttpListenerContext ctx)
        {
            try
            {
                string path = ctx.Request.Url.AbsolutePath;
                Dictionary<string, string> form = null;
                if (ctx.Request.HttpMethod == "POST")
                {
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    form = new Dictionary<string, string>();
                    var nv = HttpUtility.ParseQueryString(body);
                    foreach (string k in nv.AllKeys)
                    {
                        if (k != null)
                        {
                            form[k] = nv[k];
                        }
                    }
                }
                if (form != null && form.ContainsKey("opc"))
                {
                    string reply = Web.Handle(form);
                    Text(ctx, reply);
                    Log?.Invoke("web " + (reply.Length > 200 ? reply.Substring(0, 200) + "..." : reply));
                    return;
                }
                else if (path.EndsWith("/servertime.php", StringComparison.OrdinalIgnoreCase))
                {
                    Text(ctx, "DATE:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                }
                else if (path.EndsWith("/servertime_2.php", StringComparison.OrdinalIgnoreCase))
                {
                    Text(ctx, "DATE:" + (ctx.Request.QueryString["dt"] ?? ""));
                }
                else if (path.EndsWith("/VersionMD5.txt", StringComparison.OrdinalIgnoreCase))
                {
                    Text(ctx, "{\"version\":0,\"versiondata\":{}}");
                }
                else if (path.Equals("/control.php", StringComparison.OrdinalIgnoreCase))
                {
                    Text(ctx, "OK|state:1|");
                }
                else if (path.EndsWith(".php", StringComparison.OrdinalIgnoreCase))
                {
                    bool ok = ctx.Request.QueryString["hash"] == null
                        || ctx.Request.QueryString["hash"] == WebApi.Md5(ctx.Request.QueryString["idg"] + ctx.Request.QueryString["idc"] + WebApi.SecretKey);
                    Text(ctx, ok ? "Info|0|" : "Error|hash|");
                }
                else
                {
                    Bytes(ctx, path.EndsWith(".zip", StringComparison.OrdinalIgnoreCase) ? PackedPng() : BlankPng, "image/png");
                }
                Log?.Invoke(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery);
            }
            catch (Exception e)
            {
                Log?.Invoke("failed: " + e);
                try
                {
                    ctx.Response.StatusCode = 500;
                    Text(ctx, e.Message);
                }
                catch (Exception)
                {
                }
            }
        }

        private static void Text(HttpListenerContext ctx, string text)
        {
            Bytes(ctx, Encoding.UTF8.GetBytes(text), "text/plain; charset=utf-8");
        }

        private static void Bytes(HttpListenerContext ctx, byte[] data, string type)
        {
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.OutputStream.Close();
        }

        // The blank PNG as an .lzma file: 5 property bytes, the unpacked length (8 bytes, little-endian), the packed data.
        private static byte[] PackedPng()
        {
            if (_packedPng == null)
            {
                var packed = new MemoryStream();
                byte[] props;
                using (var lzma = new LzmaStream(new LzmaEncoderProperties(), false, null, packed))
                {
                    lzma.Write(BlankPng, 0, BlankPng.Length);
                    props = lzma.Properties;
                }
                var file = new MemoryStream();
                file.Write(props, 0, 5);
                file.Write(BitConverter.GetBytes((long)BlankPng.Length), 0, 8);
                byte[] data = packed.ToArray();
                file.Write(data, 0, data.Length);
                _packedPng = file.ToArray();
            }
            return _packedPng;
        }
    }
}
