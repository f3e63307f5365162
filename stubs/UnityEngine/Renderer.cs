// Stand-in for Unity 4's UnityEngine API (not the engine): Renderer (nothing is drawn).
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public bool isPartOfStaticBatch;
        private Material[] shared = new Material[0];

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        // The mesh's bounds moved into the world (an axis-aligned box), or a point at the position.
        public Bounds bounds
        {
            get
            {
                MeshFilter mf = GetComponent<MeshFilter>();
                Mesh mesh = mf != null ? mf.sharedMesh : null;
                if (mesh == null)
                    return new Bounds(transform.position, Vector3.zero);
                Bounds b = mesh.bounds;
                Vector3 c = transform.TransformPoint(b.center), e = b.extents;
                Vector3 x = transform.TransformPoint(b.center + new Vector3(e.x, 0, 0)) - c;
                Vector3 y = transform.TransformPoint(b.center + new Vector3(0, e.y, 0)) - c;
                Vector3 z = transform.TransformPoint(b.center + new Vector3(0, 0, e.z)) - c;
                return new Bounds(c, (Collider.Abs(x) + Collider.Abs(y) + Collider.Abs(z)) * 2);
            }
        }

        // True when an active camera that draws this layer has the bounds' centre in its view.
        public bool isVisible
        {
            get
            {
                if (!enabled || this == null || !gameObject.activeInHierarchy)
                    return false;
                Vector3 p = bounds.center;
                return Camera.allCameras.Any(cam =>
                {
                    Vector3 v = cam.WorldToViewportPoint(p);
                    return (cam.cullingMask & (1 << gameObject.layer)) != 0 && v.z >= cam.nearClipPlane && v.z <= cam.farClipPlane
                        && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
                });
            }
        }
    }
}
