// Stand-in for Unity 4's UnityEngine API (not the engine): TextAsset.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] data = new byte[0];

        public string text { get { return Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
    }
}
