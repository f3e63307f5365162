// Stand-in for Unity 4's UnityEngine API (not the engine): Transform.
namespace UnityEngine
{
    public class Transform : Component
    {
    }
}
