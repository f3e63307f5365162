// Stand-in for Unity 4's UnityEngine API (not the engine): Rect.
namespace UnityEngine
{
    public struct Rect
    {
    }
}
