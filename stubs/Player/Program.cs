// Player stand-in (the engine's player is not available here): runs the game's frame loop in real time and takes the
// typed commands of Session (one a line) on standard input; "wait" lets the game run on for that many seconds.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        var lines = new BlockingCollection<string>();
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();

        var session = new Session(true);
        var clock = Stopwatch.StartNew();
        double last = 0, waitUntil = 0;
        while (!Engine.QuitRequested)
        {
            double now = clock.Elapsed.TotalSeconds;
            session.Frame((float)Math.Min(now - last, 0.1));
            last = now;
            string line;
            if (now >= waitUntil && lines.TryTake(out line))
            {
                line = line.Trim();
                if (line.StartsWith("wait "))
                {
                    waitUntil = now + double.Parse(line.Substring(5), CultureInfo.InvariantCulture);
                    continue;
                }
                try
                {
                    string output = session.Run(line);
                    if (output == null) break;
                    Console.Write(output);
                }
                catch (Exception e) { Console.Error.WriteLine("command failed: " + e.Message); }
            }
            else if (now >= waitUntil && lines.IsCompleted) break;
            Thread.Sleep(15);
        }
        session.Stop();
        return 0;
    }
}
