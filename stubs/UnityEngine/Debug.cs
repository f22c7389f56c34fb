// Stand-in for UnityEngine's Debug (engine not available here): Log/LogWarning go to standard output only when GAME_LOG=1; errors and exceptions always go to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static readonly bool _logToOut = Environment.GetEnvironmentVariable("GAME_LOG") == "1";
        private static readonly object _lock = new object();

        // Host API: number of LogError/LogException/failed Assert calls so far (tests read it).
        public static int ErrorCount;

        public static void Log(object message) { Out(message); }
        /// <summary>
        /// The context object is ignored in every overload here; Unity uses it to link the console
        /// entry to that object.
        /// </summary>
        public static void Log(object message, Object context) { Out(message); }
        public static void LogFormat(string format, params object[] args) { Out(string.Format(format, args)); }
        /// <summary>
        /// Warnings are printed just as Log messages are, with nothing marking them as warnings.
        /// </summary>
        public static void LogWarning(object message) { Out(message); }
        public static void LogWarning(object message, Object context) { Out(message); }
        public static void LogWarningFormat(string format, params object[] args) { Out(string.Format(format, args)); }
        public static void LogError(object message) { Err(message); }
        public static void LogError(object message, Object context) { Err(message); }
        public static void LogErrorFormat(string format, params object[] args) { Err(string.Format(format, args)); }
        public static void LogException(Exception exception) { Err(exception); }
        public static void LogException(Exception exception, Object context) { Err(exception); }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Err("Assertion failed");
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Err(message);
            }
        }

        private static void Out(object message)
        {
            if (_logToOut)
            {
                lock (_lock)
                {
                    Console.Out.WriteLine(message == null ? "Null" : message.ToString());
                }
            }
        }

        private static void Err(object message)
        {
            lock (_lock)
            {
                ErrorCount++;
                Console.Error.WriteLine(message == null ? "Null" : message.ToString());
            }
        }
    }
}
