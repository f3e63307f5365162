// Stand-in for Unity 4's UnityEngine API (not the engine): LODGroup.
namespace UnityEngine
{
    public class LODGroup : Component
    {
    }
}
