using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine, its own PlayerPrefs folder, and the tables read from
/// src/Resources as the scenes set it (ConfigManager.UseLocalData).
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        string dir = Path.Combine(Path.GetTempPath(), "wuxia-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Engine.Reset();
        ConfigManager.Instance.UseLocalData = true;
    }

    public void Dispose()
    {
        Engine.Reset();
    }
}
