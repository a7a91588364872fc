// Stand-in for Unity's Time, Application, Input and Debug: clocks advanced only by Host.Frame, console logging.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaled;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static int frameCount;

        internal static void Reset()
        {
            now = unscaled = 0;
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public static class Application
    {
        // Host API: tests and the example set the data folder; OpenURL records every URL here.
        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
        public static readonly List<string> OpenedUrls = new List<string>();
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            // Nothing is opened in this stub; Unity passes the URL to the platform's browser or
            // handler.
            Debug.Log("OpenURL " + url);
            OpenedUrls.Add(url);
        }
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
    }

    public static class Debug
    {
        /// <summary>
        /// Goes to standard output only, where Unity writes to the player log and the Console
        /// window with a stack trace.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
    }
}
