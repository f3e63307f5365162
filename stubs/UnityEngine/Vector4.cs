// Stand-in for Unity 4's UnityEngine API (not the engine): Vector4.
namespace UnityEngine
{
    public struct Vector4
    {
    }
}
