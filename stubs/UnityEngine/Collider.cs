// Stand-in for Unity 4's UnityEngine API (not the engine): Collider.
namespace UnityEngine
{
    public class Collider : Component
    {
    }
}
