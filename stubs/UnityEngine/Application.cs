// Stand-in for Unity 4's UnityEngine API (not the engine): Application (levels, platform, paths, quit).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static RuntimePlatform? platformSet;
        internal static int? pendingLevel;

        public static RuntimePlatform platform
        {
            get
            {
                if (platformSet.HasValue) return platformSet.Value;
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>
        /// Always true here; in Unity it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static int loadedLevel { get; internal set; }

        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "TurretDefence");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static void LoadLevel(int index)
        {
            if (EngineHost.scenes.Exists(s => s.index == index)) pendingLevel = index;
            else Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
        }

        public static void LoadLevel(string name)
        {
            var s = EngineHost.scenes.Find(x => x.name == name);
            if (s != null) pendingLevel = s.index;
            else Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
        }

        public static void Quit() { EngineHost.quit = true; }

        /// <summary>
        /// Only prints the address to the console, where Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }
}
