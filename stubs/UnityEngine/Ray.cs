// Stand-in for Unity 4's UnityEngine API (not the engine): Ray.
namespace UnityEngine
{
    public struct Ray
    {
    }
}
