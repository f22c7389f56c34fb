// Player stand-in (the engine's player is not available here): one run of the game with the server stand-in beside it,
// driven by the typed commands that stand in for the touch screen:
//   click|press|release <path>, drag <path> <dx> <dy>, type <path> <text>, key <KeyCode>, gui <text>,
//   wait <seconds>, show [path] (the scene's name first, then the active objects), quit
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

public class Session
{
    const float FrameTime = 0.02f;
    readonly Server.GameServer _server;

    /// <summary>
    /// Starts the server stand-in and the game. With fixedPorts the server takes the ports of Resources/hosts.map, and
    /// when another player already runs one there, this game uses that one (two players on one machine); otherwise free
    /// ports, and the map's targets are pointed at them (tests).
    /// </summary>
    public Session(bool fixedPorts)
    {
        string dataDir = Path.Combine(Application.persistentDataPath, "server");
        try
        {
            _server = fixedPorts ? Server.GameServer.Start(dataDir, 18080, 18055) : Server.GameServer.Start(dataDir);
        }
        catch (System.Net.Sockets.SocketException e) when (fixedPorts && e.SocketErrorCode == System.Net.Sockets.SocketError.AddressAlreadyInUse)
        {
            Console.Error.WriteLine("the server stand-in of another player runs on the fixed ports: this game uses it");
        }
        if (!fixedPorts) MapHosts(_server.HttpPort, _server.RoomPort);
        Scenes.Start();
    }

    /// <summary>Starts the game only, against a server stand-in already running on these ports (a second player in a test).</summary>
    public Session(int httpPort, int roomPort)
    {
        MapHosts(httpPort, roomPort);
        Scenes.Start();
    }

    public int HttpPort { get { return _server.HttpPort; } }
    public int RoomPort { get { return _server.RoomPort; } }

    static void MapHosts(int httpPort, int roomPort)
    {
        Network.ClearMappings();
        foreach (var line in File.ReadAllLines(Path.Combine(Engine.ResourcesRoot, "hosts.map")).Reverse())
        {
            string[] fromTo = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (fromTo.Length == 2)
                Network.AddMapping(fromTo[0], fromTo[1].Replace(":18080", ":" + httpPort).Replace(":18055", ":" + roomPort));
        }
    }

    public void Frame(float dt)
    {
        Engine.Step(dt);
    }

    /// <summary>Runs one command and returns what it prints; "wait" runs the frames at once (game time), and "quit" returns null.</summary>
    public string Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return "";
        string[] w = line.Split(new[] { ' ' }, 2);
        string rest = w.Length > 1 ? w[1].Trim() : "";
        switch (w[0])
        {
            case "quit": return null;
            case "wait":
                for (float t = float.Parse(rest, CultureInfo.InvariantCulture); t > 0f; t -= FrameTime)
                {
                    Frame(FrameTime);
                    Thread.Sleep(2);
                }
                break;
            case "click": UIClick.Click(Find(rest)); break;
            case "press": UIClick.Press(Find(rest), true); break;
            case "release": UIClick.Press(Find(rest), false); break;
            case "drag":
                string[] d = rest.Split(' ');
                int n = d.Length;
                UIClick.Drag(Find(string.Join(" ", d, 0, n - 2)), new Vector2(float.Parse(d[n - 2], CultureInfo.InvariantCulture), float.Parse(d[n - 1], CultureInfo.InvariantCulture)));
                break;
            case "type":
                // The path may hold spaces ("UI Root/..."): it ends at the first space after which an object is found.
                int sp = rest.IndexOf(' ');
                while (sp >= 0 && Engine.FindByPath(rest.Substring(0, sp)) == null) sp = rest.IndexOf(' ', sp + 1);
                Find(sp >= 0 ? rest.Substring(0, sp) : rest).GetComponent<UIInput>().value = sp >= 0 ? rest.Substring(sp + 1) : "";
                break;
            case "key": Input.SimulateKeyPress((KeyCode)Enum.Parse(typeof(KeyCode), rest)); break;
            case "gui": GUI.Press(rest); break;
            case "show": return Show(rest);
            default: throw new ArgumentException("unknown command: " + w[0]);
        }
        return "";
    }

    public void Stop()
    {
        Engine.SendToAll("OnApplicationQuit");
        if (_server != null) _server.Stop();
    }

    static GameObject Find(string path)
    {
        var go = Engine.FindByPath(path);
        if (go == null || !go.activeInHierarchy) throw new ArgumentException("no active object at " + path);
        return go;
    }

    static string Show(string path)
    {
        var sb = new StringBuilder();
        if (path.Length == 0) sb.Append("scene ").AppendLine(Application.loadedLevelName);
        var roots = path.Length > 0 ? new[] { Find(path) } : Engine.Roots.Where(r => r.activeSelf).ToArray();
        foreach (var r in roots) Show(r.transform, 0, sb);
        foreach (var g in GUI.Drawn) sb.Append("gui ").AppendLine(g);
        return sb.ToString();
    }

    static void Show(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf) return;
        sb.Append(' ', depth * 2).Append(t.gameObject.name);
        var label = t.GetComponent<UILabel>();
        if (label != null && label.enabled) sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
        var input = t.GetComponent<UIInput>();
        if (input != null) sb.Append(" [input: ").Append(input.value).Append(']');
        var toggle = t.GetComponent<UIToggle>();
        if (toggle != null) sb.Append(toggle.value ? " [x]" : " [ ]");
        var slider = t.GetComponent<UISlider>();
        if (slider != null) sb.Append(" [").Append(slider.value.ToString("0.00", CultureInfo.InvariantCulture)).Append(']');
        if (t.GetComponent<UIButton>() != null) sb.Append(" (button)");
        sb.AppendLine();
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, sb);
    }
}
