// Stand-in for Unity: Application, Screen, Input and Debug.
// Leaves out: real platform detection (the platform is always a desktop player), screen modes,
// all input polling (pointer input comes from EventSystems.ExecuteEvents), log handlers and
// stack-trace settings. Log output goes to Console.Error.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        WindowsEditor = 7,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        private static string sDataPath;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        // Host-facing setter; defaults to the working folder.
        public static string dataPath
        {
            get { return sDataPath ?? Directory.GetCurrentDirectory(); }
            set { sDataPath = value; }
        }

        public static string persistentDataPath
        {
            get { return dataPath; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static string version
        {
            get { return "1.0"; }
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        // A portrait phone screen.
        public static Resolution currentResolution
        {
            get { return new Resolution { width = 1080, height = 1920 }; }
        }
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
    }

    public static class Debug
    {
        // For the tests' check: every LogError message and every exception caught from an engine
        // message, coroutine or pointer event, in order.
        public static readonly List<string> errors = new List<string>();

        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            errors.Add(message == null ? "Null" : message.ToString());
            Console.Error.WriteLine("Error: " + message);
        }

        internal static void LogException(Exception e)
        {
            LogError(e.ToString());
        }
    }
}
