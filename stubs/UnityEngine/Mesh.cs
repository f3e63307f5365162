// Stand-in for Unity 4's UnityEngine API (not the engine): Mesh (data kept, nothing drawn).
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Mesh, vertices, uv and triangles can't be set, so vertexCount stays 0; colors
    /// is read-only.
    /// </summary>
    public class Mesh : Object
    {
        private Vector3[] verts = new Vector3[0];
        private Vector2[] uvs = new Vector2[0];
        private Color32[] cols = new Color32[0];
        private int[] tris = new int[0];
        public Bounds bounds;
        internal MeshFilter owner;

        public Mesh()
        {
            name = "";
        }

        internal Mesh(Mesh source)
        {
            name = source.name + " Instance";
            verts = source.verts;
            uvs = source.uvs;
            cols = source.cols;
            tris = source.tris;
            bounds = source.bounds;
        }

        public int vertexCount { get { return verts.Length; } }
        public Color32[] colors32 { get { return (Color32[])cols.Clone(); } set { cols = (Color32[])value.Clone(); } }

        public Color[] colors
        {
            get
            {
                var c = new Color[cols.Length];
                for (int i = 0; i < c.Length; i++)
                    c[i] = cols[i];
                return c;
            }
        }
    }
}
