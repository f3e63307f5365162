// Stand-in for Unity 4's UnityEngine API (not the engine): Shader.
namespace UnityEngine
{
    public class Shader : Object
    {
    }
}
