// Stand-in for Unity 4's UnityEngine API (not the engine): ParticleSystem.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
    }
}
