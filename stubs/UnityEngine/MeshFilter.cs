// Stand-in for Unity 4's UnityEngine API (not the engine): MeshFilter.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        // As in Unity, the first read gives this filter its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (sharedMesh != null && !ReferenceEquals(sharedMesh.owner, this))
                    sharedMesh = new Mesh(sharedMesh) { owner = this };
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }
}
