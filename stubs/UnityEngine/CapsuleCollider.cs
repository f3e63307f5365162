// Stand-in for Unity 4's UnityEngine API (not the engine): CapsuleCollider.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
    }
}
