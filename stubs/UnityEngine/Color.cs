// Stand-in for Unity 4's UnityEngine API (not the engine): Color.
namespace UnityEngine
{
    public struct Color
    {
    }
}
