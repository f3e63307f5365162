// Stand-in for Unity 4's UnityEngine API (not the engine): Component.
namespace UnityEngine
{
    public class Component : Object
    {
    }
}
