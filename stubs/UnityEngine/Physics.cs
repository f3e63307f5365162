// Stand-in for Unity 4's UnityEngine API (not the engine): Physics.
namespace UnityEngine
{
    public static class Physics
    {
        // Called by the frame loop once a frame: sends trigger messages.
        internal static void Step() { }
    }
}
