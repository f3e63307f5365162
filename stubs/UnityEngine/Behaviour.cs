// Stand-in for Unity 4's UnityEngine API (not the engine): Behaviour.
namespace UnityEngine
{
    public class Behaviour : Component
    {
    }
}
