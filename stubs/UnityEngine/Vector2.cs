// Stand-in for Unity 4's UnityEngine API (not the engine): Vector2.
namespace UnityEngine
{
    public struct Vector2
    {
    }
}
