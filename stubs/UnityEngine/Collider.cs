// Stand-in for Unity 4's UnityEngine API (not the engine): Collider.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();
        /// <summary>
        /// enabled is a plain field here rather than Unity's property, so changing it runs nothing
        /// at once; queries see it only through Live.
        /// </summary>
        public bool enabled = true;
        public bool isTrigger;

        protected Collider()
        {
            all.Add(this);
        }

        public abstract Bounds bounds { get; }

        // Distance along a unit ray to where it enters this collider grown by margin; false when
        // it misses or starts inside.
        internal abstract bool RayTest(Vector3 o, Vector3 d, float margin, out float dist, out Vector3 normal);

        internal abstract Vector3 ClosestPoint(Vector3 p);

        internal bool Live
        {
            get { return !destroyed && enabled && go != null && !go.isAsset && go.activeInHierarchy; }
        }

        internal static Vector3 Abs(Vector3 v)
        {
            return new Vector3(System.MathF.Abs(v.x), System.MathF.Abs(v.y), System.MathF.Abs(v.z));
        }

        internal static float MaxAbs(Vector3 v)
        {
            return System.MathF.Max(System.MathF.Abs(v.x), System.MathF.Max(System.MathF.Abs(v.y), System.MathF.Abs(v.z)));
        }

        internal static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float dist, out Vector3 normal)
        {
            dist = 0;
            normal = Vector3.zero;
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - r * r, disc = b * b - cc;
            if (cc < 0 || disc < 0 || b > 0)
                return false;
            dist = -b - System.MathF.Sqrt(disc);
            normal = (o + d * dist - c) / r;
            return true;
        }
    }
}
