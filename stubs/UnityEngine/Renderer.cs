// Stand-in for Unity 4's UnityEngine API (not the engine): Renderer.
namespace UnityEngine
{
    public class Renderer : Component
    {
    }
}
