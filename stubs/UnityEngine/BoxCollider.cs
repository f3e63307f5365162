// Stand-in for Unity 4's UnityEngine API (not the engine): BoxCollider (an oriented box).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        private Vector3 HalfExtents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Abs(new Vector3(size.x * s.x, size.y * s.y, size.z * s.z)) * 0.5f;
            }
        }

        /// <summary>
        /// Computed even when the collider or its object is off, where Unity gives empty bounds.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Quaternion q = transform.rotation;
                Vector3 h = HalfExtents;
                Vector3 e = Abs(q * new Vector3(h.x, 0, 0)) + Abs(q * new Vector3(0, h.y, 0)) + Abs(q * new Vector3(0, 0, h.z));
                return new Bounds(transform.TransformPoint(center), e * 2);
            }
        }

        internal override bool RayTest(Vector3 o, Vector3 d, float margin, out float dist, out Vector3 normal)
        {
            dist = 0;
            normal = Vector3.zero;
            Quaternion q = transform.rotation, inv = Quaternion.Inverse(q);
            Vector3 lo = inv * (o - transform.TransformPoint(center)), ld = inv * d, hv = HalfExtents;
            float[] po = { lo.x, lo.y, lo.z }, pd = { ld.x, ld.y, ld.z }, h = { hv.x + margin, hv.y + margin, hv.z + margin };
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            float sign = 1;
            for (int i = 0; i < 3; i++)
            {
                if (System.MathF.Abs(pd[i]) < 1e-9f)
                {
                    if (System.MathF.Abs(po[i]) > h[i])
                        return false;
                    continue;
                }
                float t1 = (-h[i] - po[i]) / pd[i], t2 = (h[i] - po[i]) / pd[i];
                if (System.MathF.Min(t1, t2) > tmin)
                {
                    tmin = System.MathF.Min(t1, t2);
                    axis = i;
                    sign = pd[i] > 0 ? -1 : 1;
                }
                tmax = System.MathF.Min(tmax, System.MathF.Max(t1, t2));
            }
            if (tmin > tmax || tmin < 0)
                return false;
            dist = tmin;
            normal = q * new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
            return true;
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Quaternion q = transform.rotation;
            Vector3 c = transform.TransformPoint(center), l = Quaternion.Inverse(q) * (p - c), h = HalfExtents;
            l = new Vector3(System.Math.Clamp(l.x, -h.x, h.x), System.Math.Clamp(l.y, -h.y, h.y), System.Math.Clamp(l.z, -h.z, h.z));
            return c + q * l;
        }
    }
}
