// Stand-in for UnityEngine.Time: simulated time advanced by Engine.Step, one frame of
// Engine.FrameTime at a time (scaled by timeScale for scaled time); never the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        private static double scaledTime;
        private static double unscaledTimeValue;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float realtimeSinceStartup => (float)unscaledTimeValue;

        internal static double timeAsDouble => scaledTime;
        internal static double realtimeAsDouble => unscaledTimeValue;

        internal static void BeginFrame()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameTime;
            deltaTime = Engine.FrameTime * timeScale;
            unscaledTimeValue += unscaledDeltaTime;
            scaledTime += deltaTime;
        }

        internal static void ResetTime()
        {
            scaledTime = 0;
            unscaledTimeValue = 0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
