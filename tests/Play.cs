using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using Newtonsoft.Json.Linq;

/// <summary>
/// One run of the game as the player starts it (stubs/Player's Session, with the server stand-in on free loopback
/// ports), in an assembly context of its own so that each run starts with fresh static state, as a new process would.
/// Commands are the player's typed commands; "wait" runs game time at once.
/// Below the run itself: what the tests share (the huds' paths, a device set up through its saved profile, the way into
/// the town and into a fight); a test file takes the paths with `using static Play;`.
/// </summary>
public sealed class Play : IDisposable
{
    static readonly string[] Own = { "Player", "Game", "Stubs", "Server" };
    readonly object _session;
    readonly MethodInfo _run;
    readonly TextWriter _stderr = Console.Error;
    readonly StringWriter _errors = new StringWriter();

    public string DataDir { get; private set; }

    /// <summary>Starts the game; a run given the data folder of an earlier one is the same device starting again.</summary>
    public Play(string dataDir = null) : this(dataDir, null)
    {
    }

    /// <summary>Starts a second game (another device: set GAME_DEVICE_ID first) against serverOf's server stand-in.</summary>
    public Play(string dataDir, Play serverOf)
    {
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "wuxia-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Console.SetError(_errors);
        var context = new GameContext();
        var session = context.LoadFromAssemblyName(new AssemblyName("Player")).GetType("Session");
        _session = Activator.CreateInstance(session, serverOf == null ? new object[] { false } : new object[] { serverOf.Port("HttpPort"), serverOf.Port("RoomPort") });
        _run = session.GetMethod("Run");
    }

    int Port(string name) { return (int)_session.GetType().GetProperty(name).GetValue(_session); }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        Console.SetError(_errors);
        var output = new StringBuilder();
        foreach (var c in commands)
        {
            try { output.Append((string)_run.Invoke(_session, new object[] { c })); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }
        return output.ToString();
    }

    /// <summary>What the game wrote to standard error (Debug.LogError, exceptions).</summary>
    public string Errors { get { return _errors.ToString(); } }

    public string Prefs { get { return File.ReadAllText(Path.Combine(DataDir, "prefs.json")); } }

    public void Dispose()
    {
        _session.GetType().GetMethod("Stop").Invoke(_session, null);
        Console.SetError(_stderr);
    }

    // ---- shared by the tests ----

    public const string Huds = "UI Root/AllHuds/ShowHudRoot";
    public const string Menu = Huds + "/HudMainMenu";
    /// <summary>The town's own panels (HudMain with no other screen open).</summary>
    public const string Town = Huds + "/HudMain/NoNestCommonPanel";
    public const string Top = Town + "/MainTopPanel";
    public const string Tips = Huds + "/HudTips/ParentRoot/m_tipslabel";
    public const string Skills = Huds + "/HudBattleTest/RootOffset/Skills";
    public const string Joystick = Huds + "/HudBattleTest/RootOffset/Joystick";
    public const string Result = Huds + "/HudLevelResult";
    /// <summary>The first day of the tests' server clock (GAME_SERVER_TIME).</summary>
    public const string Day1 = "2030-01-02 10:00:00";

    /// <summary>
    /// A new player's device: the game started once (on a new data folder, or the given one) and sent to the first fight;
    /// then its saved profile has adventure levels 1..stages passed once with the given stars won (as
    /// WebServerMonitor.OnPassLevel records them), its UserInfo changed further by edit.
    /// </summary>
    public static string Device(int stages, Action<JObject> edit = null, string stars = "", string dir = null)
    {
        using (var first = new Play(dir))
        {
            first.Do("wait 2", "click " + Menu + "/StartGame/PlayButton", "wait 2");
            dir = first.DataDir;
        }
        EditUserInfo(dir, info =>
        {
            var stage = new JObject();
            for (int i = 1; i <= stages; i++)
            {
                stage[i.ToString()] = JObject.Parse("{\"PassCount\":1,\"StarConditionType\":[" + stars + "]}");
            }
            info["Stage"] = stage;
            if (edit != null) edit(info);
        });
        return dir;
    }

    /// <summary>A new player's device (as above) with UserInfo values (a JSON object) merged in.</summary>
    public static string Device(int stages, string userInfo, string stars = "")
    {
        return Device(stages, info => info.Merge(JObject.Parse(userInfo), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace }), stars);
    }

    /// <summary>Both heroes (102, 138) owned, in the lineup and in the fight.</summary>
    public static void BothHeroesInBattle(JObject info)
    {
        info["Cards"] = JObject.Parse("{\"102\":1,\"138\":1}");
        info["BattleCards"] = JArray.Parse("[102,138]");
        info["CurCard2"] = 138;
    }

    /// <summary>The saved login reply of a device (prefs.json's REQ_LOGIN_WEB, the local server's answer holding UserInfo).</summary>
    public static JObject Profile(string dir)
    {
        var prefs = JObject.Parse(File.ReadAllText(Path.Combine(dir, "prefs.json")));
        return JObject.Parse(prefs["REQ_LOGIN_WEB"][1].ToString());
    }

    /// <summary>Changes the saved profile's UserInfo of a device.</summary>
    public static void EditUserInfo(string dir, Action<JObject> edit)
    {
        string path = Path.Combine(dir, "prefs.json");
        var prefs = JObject.Parse(File.ReadAllText(path));
        var login = JObject.Parse(prefs["REQ_LOGIN_WEB"][1].ToString());
        edit((JObject)login["UserInfo"]);
        prefs["REQ_LOGIN_WEB"][1] = login.ToString();
        File.WriteAllText(path, prefs.ToString());
    }

    /// <summary>The running game's saved UserInfo.</summary>
    public JObject UserInfo { get { return (JObject)Profile(DataDir)["UserInfo"]; } }

    /// <summary>Starts the device's game and presses start on the main menu to reach the town (at the given server time, when one is given).</summary>
    public static Play InTown(string dir, string serverTime = null)
    {
        return AtServerTime(serverTime, () =>
        {
            var play = new Play(dir);
            play.Do("wait 2", "click " + Menu + "/StartGame/PlayButton", "wait 6");
            return play;
        });
    }

    /// <summary>Runs start with the server stand-in's clock set to time (GAME_SERVER_TIME); a null time leaves the clock as it is.</summary>
    public static T AtServerTime<T>(string time, Func<T> start)
    {
        if (time == null) return start();
        Environment.SetEnvironmentVariable("GAME_SERVER_TIME", time);
        try { return start(); }
        finally { Environment.SetEnvironmentVariable("GAME_SERVER_TIME", null); }
    }

    /// <summary>From the town through the chapter map and the level's preparation into its fight.</summary>
    public void EnterLevelFight(int level)
    {
        Do("click " + Town + "/MainBottomPanel/LevelMap", "wait 1",
            "click " + Huds + "/HudLevelMap/Root/MapItemsRoot/" + level + "(Clone)", "wait 1",
            "click " + Huds + "/HudLevelReady/LevelReadyBottomPanel/GoBtn", "wait 2.5");
    }

    /// <summary>Whether the path shows the text (false when the path is not there).</summary>
    public bool Shows(string path, string text)
    {
        try { return Do("show " + path).Contains(text); }
        catch (ArgumentException) { return false; }
    }

    /// <summary>
    /// Presses the attack button until the path shows the text (at most 60 strikes); true when it did. With buttonMayHide
    /// a press on the hidden button (while a director plot plays) is no fault.
    /// </summary>
    public bool AttackUntil(string path, string text, bool buttonMayHide = false)
    {
        for (int i = 0; i < 60; i++)
        {
            if (Shows(path, text)) return true;
            try { Do("click " + Skills + "/Attack"); }
            catch (ArgumentException) when (buttonMayHide) { }
            Do("wait 0.5");
        }
        return Shows(path, text);
    }

    sealed class GameContext : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            return Array.IndexOf(Own, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
        }
    }
}
