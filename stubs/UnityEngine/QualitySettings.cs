// Stand-in for Unity 4's UnityEngine API (not the engine): QualitySettings, RenderSettings (plain values).
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int maximumLODLevel;
        public static int antiAliasing;
    }

    public static class RenderSettings
    {
        public static bool fog;
    }
}
