// Stand-in for Unity 4's UnityEngine API (not the engine): GameObject.
namespace UnityEngine
{
    public class GameObject : Object
    {
    }
}
