// Stand-in for Unity 4's UnityEngine API (not the engine): Bounds.
namespace UnityEngine
{
    public struct Bounds
    {
    }
}
