// Stand-in for Unity 4's UnityEngine API (not the engine): MonoBehaviour.
namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
    }
}
