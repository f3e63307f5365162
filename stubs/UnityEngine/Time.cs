// Stand-in for Unity 4's UnityEngine API (not the engine): Time (a fixed 1/30 s step set by the frame loop).
namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 30f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            deltaTime = time = 0f;
            frameCount = 0;
            timeScale = 1f;
        }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = Step * timeScale;
            time += deltaTime;
        }
    }
}
