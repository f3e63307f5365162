// Stand-in for Unity 4's UnityEngine API (not the engine): Screen (1280x720 unless the host sets it).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static float dpi { get { return 96f; } }
    }
}
