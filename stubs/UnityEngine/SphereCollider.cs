// Stand-in for Unity 4's UnityEngine API (not the engine): SphereCollider.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
    }
}
