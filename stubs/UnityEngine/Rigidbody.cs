// Stand-in for Unity 4's UnityEngine API (not the engine): Rigidbody (a plain holder; nothing moves it).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }
}
