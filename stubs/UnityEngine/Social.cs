// Stand-in of the Unity engine's Social, and so of Game Center: it prints what it was sent and
// keeps it; nothing leaves the machine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        // Stand-in only: what it was sent, in order.
        public static readonly List<string> sent = new List<string>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Report("achievement " + achievementID + " " + progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Report("score " + score + " " + board, callback);
        }

        static void Report(string what, Action<bool> callback)
        {
            sent.Add(what);
            Console.WriteLine("Game Center: " + what);
            callback(true);
        }
    }
}
