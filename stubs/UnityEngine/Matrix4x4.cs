// Stand-in for Unity 4's UnityEngine API (not the engine): Matrix4x4.
namespace UnityEngine
{
    public struct Matrix4x4
    {
    }
}
