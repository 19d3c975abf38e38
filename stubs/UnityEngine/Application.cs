// Stand-in for Unity's Application, Screen/Resolution, Cursor and QualitySettings: plain values the driver can read and set.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum RuntimePlatform { WindowsPlayer = 2, LinuxPlayer = 13 }

    public static class Application
    {
        static string _persistentDataPath;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterReset()
        {
            EngineHooks.reset += () =>
            {
                isQuitting = false; targetFrameRate = -1;
                internetReachability = NetworkReachability.NotReachable;
                Screen.ResetState(); Cursor.visible = true; QualitySettings.ResetState();
            };
        }

        // GAME_DATA_PATH if set, else <temp>/game-data; the driver may assign another folder.
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    _persistentDataPath = !string.IsNullOrEmpty(env) ? env : Path.Combine(Path.GetTempPath(), "game-data");
                }
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            set { _persistentDataPath = value; }
        }

        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static bool isEditor => false;
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate = -1;
        public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
        public static bool isQuitting;      // stand-in only: set by Quit()
        public static void Quit() { isQuitting = true; }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        public static Resolution[] resolutions;
        public static Resolution currentResolution;
        public static int width, height;
        public static bool fullScreen;

        static Screen() { ResetState(); }

        internal static void ResetState()
        {
            resolutions = new[]
            {
                new Resolution { width = 1280, height = 720, refreshRate = 60 },
                new Resolution { width = 1600, height = 900, refreshRate = 60 },
                new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            };
            currentResolution = resolutions[resolutions.Length - 1];
            width = currentResolution.width; height = currentResolution.height; fullScreen = true;
        }

        public static void SetResolution(int width, int height, bool fullscreen) => SetResolution(width, height, fullscreen, 0);
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width; Screen.height = height; fullScreen = fullscreen;
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class QualitySettings
    {
        public static string[] names = { "Low", "Medium", "High" };
        static int level = 2;
        internal static void ResetState() { level = 2; }
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            level = Math.Max(0, Math.Min(index, names.Length - 1));
        }
    }
}
