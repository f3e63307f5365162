// Stand-in for Unity 4's UnityEngine API (not the engine): Material.
namespace UnityEngine
{
    public class Material : Object
    {
    }
}
