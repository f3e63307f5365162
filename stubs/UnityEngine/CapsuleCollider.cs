// Stand-in for Unity 4's UnityEngine API (not the engine): CapsuleCollider.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2;
        public int direction = 1;

        // The world segment between the two end-sphere centres, and the world radius.
        private void Shape(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = Abs(transform.lossyScale);
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float along = direction == 0 ? s.x : direction == 2 ? s.z : s.y;
            r = radius * (direction == 0 ? System.MathF.Max(s.y, s.z) : direction == 2 ? System.MathF.Max(s.x, s.y) : System.MathF.Max(s.x, s.z));
            Vector3 half = transform.rotation * axis * System.MathF.Max(height * along * 0.5f - r, 0);
            Vector3 c = transform.TransformPoint(center);
            a = c - half;
            b = c + half;
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 a, b;
                float r;
                Shape(out a, out b, out r);
                return new Bounds((a + b) * 0.5f, Abs(b - a) + Vector3.one * (2 * r));
            }
        }

        internal override bool RayTest(Vector3 o, Vector3 d, float margin, out float dist, out Vector3 normal)
        {
            Vector3 a, b;
            float r;
            Shape(out a, out b, out r);
            r += margin;
            dist = float.PositiveInfinity;
            normal = Vector3.zero;
            if ((ClosestOnSegment(o, a, b) - o).sqrMagnitude < r * r)
                return false;
            Vector3 u = b - a;
            float len = u.magnitude;
            if (len > 1e-6f)
            {
                u /= len;
                Vector3 w = o - a, dp = d - u * Vector3.Dot(d, u), wp = w - u * Vector3.Dot(w, u);
                float qa = Vector3.Dot(dp, dp), qb = Vector3.Dot(dp, wp), qc = Vector3.Dot(wp, wp) - r * r, disc = qb * qb - qa * qc;
                if (qa > 1e-12f && disc >= 0)
                {
                    float t = (-qb - System.MathF.Sqrt(disc)) / qa, s = Vector3.Dot(w + d * t, u);
                    if (t >= 0 && s >= 0 && s <= len)
                    {
                        dist = t;
                        normal = (o + d * t - (a + u * s)) / r;
                    }
                }
            }
            foreach (Vector3 c in new[] { a, b })
            {
                float t;
                Vector3 n;
                if (RaySphere(o, d, c, r, out t, out n) && t < dist)
                {
                    dist = t;
                    normal = n;
                }
            }
            return dist < float.PositiveInfinity;
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 a, b;
            float r;
            Shape(out a, out b, out r);
            Vector3 c = ClosestOnSegment(p, a, b), v = p - c;
            return v.sqrMagnitude <= r * r ? p : c + v.normalized * r;
        }
    }
}
