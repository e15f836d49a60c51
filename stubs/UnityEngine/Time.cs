// Stand-in for Unity's Time: a fixed frame step of 1/60 s so that runs are repeatable; timeScale scales
// time and deltaTime, the unscaled values go on.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FixedFrameStep = 1f / 60f;
        internal static float s_LevelLoadTime;

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float smoothDeltaTime { get { return deltaTime; } }

        public static float fixedDeltaTime { get; set; } = FixedFrameStep;

        public static float fixedTime { get { return time; } }

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; private set; }

        public static float realtimeSinceStartup { get { return unscaledTime; } }

        public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = FixedFrameStep;
            unscaledTime += FixedFrameStep;
            deltaTime = FixedFrameStep * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = s_LevelLoadTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
