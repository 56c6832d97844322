// Stand-in for UnityEngine.Time: a fixed frame step in game time, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        public const float frameStep = 0.02f;
        internal static float fixedAccumulator;
        static float levelStart;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeSinceLevelLoad { get { return time - levelStart; } }
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            // Each frame is exactly frameStep long here, unlike Unity, which measures the real
            // time that has passed.
            unscaledDeltaTime = frameStep;
            deltaTime = frameStep * timeScale;
            unscaledTime += frameStep;
            time += deltaTime;
        }

        internal static void LevelLoaded() { levelStart = time; }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = levelStart = fixedAccumulator = 0f;
            fixedDeltaTime = 0.02f;
        }
    }
}
