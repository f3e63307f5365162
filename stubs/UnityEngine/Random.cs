// Stand-in for Unity 4's UnityEngine API (not the engine): Random.
namespace UnityEngine
{
    public static class Random
    {
    }
}
