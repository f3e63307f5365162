// Stand-in for Unity 4's UnityEngine API (not the engine): MeshFilter.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
    }
}
