// Stand-in for Unity's UnityEngine.Time (engine not rebuilt here): advanced by EngineHost in 1/60 s frames scaled by timeScale.
namespace UnityEngine
{
    public class Time
    {
        internal const double Eps = 1e-6;
        internal const float FrameLength = 1f / 60f;
        internal static double timeD, unscaledTimeD, fixedTimeD;
        internal static float dt, udt;
        internal static bool inFixed;
        static float scale = 1f;

        public static float time { get { return (float)(inFixed ? fixedTimeD : timeD); } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } }
        public static float unscaledDeltaTime { get { return udt; } }
        public static float unscaledTime { get { return (float)unscaledTimeD; } }
        public static float realtimeSinceStartup { get { return (float)unscaledTimeD; } }
        public static float fixedTime { get { return (float)fixedTimeD; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float smoothDeltaTime { get { return dt; } }
        public static int frameCount { get; internal set; }
        public static float timeScale
        {
            get { return scale; }
            set { if (value >= 0f) scale = value; }
        }

        internal static void Reset()
        {
            timeD = unscaledTimeD = fixedTimeD = 0; dt = udt = 0f; inFixed = false;
            scale = 1f; fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }
}
