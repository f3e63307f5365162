// Stand-in for Unity 4's UnityEngine API (not the engine): SphereCollider.
namespace UnityEngine
{
    /// <summary>
    /// Internal extras feed ray tests and closest-point queries; ClosestPoint returns points inside
    /// the sphere unchanged.
    /// </summary>
    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal Vector3 WorldCenter
        {
            get { return transform.TransformPoint(center); }
        }

        internal float WorldRadius
        {
            get { return radius * MaxAbs(transform.lossyScale); }
        }

        public override Bounds bounds
        {
            get { return new Bounds(WorldCenter, Vector3.one * (2 * WorldRadius)); }
        }

        internal override bool RayTest(Vector3 o, Vector3 d, float margin, out float dist, out Vector3 normal)
        {
            return RaySphere(o, d, WorldCenter, WorldRadius + margin, out dist, out normal);
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c = WorldCenter, v = p - c;
            float r = WorldRadius;
            return v.sqrMagnitude <= r * r ? p : c + v.normalized * r;
        }
    }
}
