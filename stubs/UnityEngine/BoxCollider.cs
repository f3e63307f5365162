// Stand-in for Unity 4's UnityEngine API (not the engine): BoxCollider.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
    }
}
