// Stand-in for UnityEngine.Debug: the log goes to a list and, for errors (or all with GAME_LOG=1), to standard error.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly bool verbose = Environment.GetEnvironmentVariable("GAME_LOG") == "1";
        /// <summary>
        /// Unity has no such list; Log and LogWarning reach standard error only when GAME_LOG is 1.
        /// </summary>
        public static readonly List<string> log = new List<string>();

        static void Write(string kind, object message, bool always)
        {
            string line = kind + (message == null ? "Null" : message.ToString());
            log.Add(line);
            if (log.Count > 2000) log.RemoveRange(0, 1000);
            if (always || verbose) Console.Error.WriteLine(line);
        }
        public static void Log(object message) { Write("", message, false); }
        public static void LogWarning(object message) { Write("Warning: ", message, false); }
        public static void LogError(object message) { Write("Error: ", message, true); }
        public static void LogException(Exception e)
        {
            EngineHost.errors.Add(e);
            Write("Exception: ", e, true);
        }
    }
}
