// Stand-in for Unity 4's UnityEngine API (not the engine): Mesh.
namespace UnityEngine
{
    public class Mesh : Object
    {
    }
}
