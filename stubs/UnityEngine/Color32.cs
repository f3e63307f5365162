// Stand-in for Unity 4's UnityEngine API (not the engine): Color32.
namespace UnityEngine
{
    public struct Color32
    {
    }
}
