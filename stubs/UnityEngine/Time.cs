// Stand-in for Unity's Time: a fixed frame step of 1/60 s so that runs are repeatable; timeScale scales
// time and deltaTime, the unscaled values go on.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FixedFrameStep = 1f / 60f;

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledTime += FixedFrameStep;
            deltaTime = FixedFrameStep * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
