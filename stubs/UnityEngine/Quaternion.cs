// Stand-in for Unity 4's UnityEngine API (not the engine): Quaternion.
namespace UnityEngine
{
    public struct Quaternion
    {
    }
}
