using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;

/// <summary>
/// One run of the game as the player starts it (stubs/Player's Session, with the server stand-in on free loopback
/// ports), in an assembly context of its own so that each run starts with fresh static state, as a new process would.
/// Commands are the player's typed commands; "wait" runs game time at once.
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

    sealed class GameContext : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            return Array.IndexOf(Own, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
        }
    }
}
