// Stand-in for Unity 4's UnityEngine API (not the engine): Rigidbody.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }
}
