// Stand-in for Unity 4's UnityEngine API (not the engine): Object.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }
}
