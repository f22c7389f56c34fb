// Stand-in for the Loom thread helper (not available here): work on a background thread, results back on the main thread.
using System;
using System.Threading;

public class Loom
{
    // An exception on the thread is logged, as Unity does, instead of ending the process.
    public static Thread RunAsync(Action a)
    {
        var thread = new Thread(() =>
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e.ToString());
            }
        });
        thread.IsBackground = true;
        thread.Start();
        return thread;
    }

    // Runs the action at the start of a coming frame, on the main thread.
    public static void QueueOnMainThread(Action action)
    {
        UnityEngine.Engine.Post(action);
    }
}
