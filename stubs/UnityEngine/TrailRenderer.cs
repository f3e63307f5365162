// Stand-in for Unity 4's UnityEngine API (not the engine): TrailRenderer.
namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        public float time = 5;
    }
}
