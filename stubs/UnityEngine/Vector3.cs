// Stand-in for Unity 4's UnityEngine API (not the engine): Vector3.
namespace UnityEngine
{
    public struct Vector3
    {
    }
}
