/*
 * One navigation waypoint, made of a center, a surface normal and a forward direction. Its data is
 * either relative to a parent Transform (IsOsDataValid true) or already in world space with a
 * corner angle. Points are chained with SetNextPoint, which stores the next point and caches the
 * world distance to it. PercentageToNext then measures progress along that segment. Both data
 * constructors take a fresh Id from a static counter.
 */
using UnityEngine;

namespace Navigation
{
    public class PointInfo
    {
        /// <summary>
        /// Leaves Id at 0, the vectors at zero and the distance at -1.
        /// </summary>
        public PointInfo()
        {

        }

        public PointInfo(Vector3 c, Vector3 n, Vector3 f, Transform ParentRelative)
        {
            this.center = c;
            this.normal = n;
            // Both inputs are normalized, but the cross product is unit length only when normal
            // and forward are perpendicular.
            this.right = Vector3.Cross(n.normalized, f.normalized);
            this.parent = ParentRelative;
            this.forward = f;
            this.Id = ++idGenerator;
            this.IsOsDataValid = true;
        }

        public PointInfo(Vector3 wsC, Vector3 wsN, Vector3 wsF, float angle)
        {
            this.center = wsC;
            this.normal = wsN;
            this.parent = null;
            this.forward = wsF;
            this.right = Vector3.Cross(wsN.normalized, wsF.normalized);
            this.CornerAngle = angle;
            this.Id = ++idGenerator;
            this.IsOsDataValid = false;
        }

        /// <summary>
        /// Static, shared by all points and never reset, so ids start at 1 and keep rising for the
        /// whole run.
        /// </summary>
        static int idGenerator = 0;
        public int Id;

        Vector3 center;
        Vector3 normal;
        Vector3 right, forward;
        Transform parent;
        /// <summary>
        /// Stays -1 until SetNextPoint is called.
        /// </summary>
        float distanceToNext = -1;
        PointInfo nextPoint;

        public Vector3 WsCenter
        {
            get
            {
                if (parent == null)
                {
                    return center;
                }
                else
                {
                    return parent.TransformPoint(center);
                }
            }
        }

        /// <summary>
        /// returns normal in world space
        /// </summary>
        public Vector3 WsNormal
        {
            get
            {
                if (parent == null)
                {
                    return normal;
                }
                else
                {
                    return parent.TransformDirection(this.normal);
                }
            }
        }

        /// <summary>
        /// Unlike the center and the normal, these return the stored vectors without applying the
        /// parent transform.
        /// </summary>
        public Vector3 WsRight
        {
            get { return right; }
        }

        public Vector3 WsForward
        {
            get { return forward; }
        }

        public float DistanceToNextPoint
        {
            get { return distanceToNext; }
        }

        /// <summary>
        /// Raw stored values, which are local coordinates when a parent is set.
        /// </summary>
        public Vector3 Center
        {
            get { return center; }
        }

        public Vector3 Normal
        {
            get { return normal; }
        }

        public float CornerAngle { get; private set; }
        public bool IsOsDataValid { get; private set; }

        public void SetAngle(float angle)
        {
            this.CornerAngle = angle;
        }

        public void SetNextPoint(PointInfo nextPoint)
        {
            this.nextPoint = nextPoint;
            // Measured between world centers at call time. If the parent moves later, the cached
            // value is not updated.
            this.distanceToNext = (this.WsCenter - nextPoint.WsCenter).magnitude;
        }

        /// <summary>
        /// Projects position onto the line from this center to the next one and returns the part of
        /// the segment covered. On a 10-unit segment, a projection 4 units along gives 0.4. Past
        /// the end it returns 1, and behind the start it returns 0. It also returns 0 when no next
        /// point is set.
        /// </summary>
        public float PercentageToNext(Vector3 position)
        {
            if (this.nextPoint != null)
            {
                Vector3 BA = this.nextPoint.WsCenter - this.WsCenter;
                Vector3 CA = position - WsCenter;
                Vector3 p = Vector3.Project(CA, BA) + WsCenter;
                float distFromP = (WsCenter - p).magnitude;
                float pToSegEndDist = (p - this.nextPoint.WsCenter).magnitude;
                if (distFromP > distanceToNext && pToSegEndDist < distFromP)
                {
                    return 1;
                }
                if (pToSegEndDist > distanceToNext && pToSegEndDist > distFromP)
                {
                    return 0;
                }
                return (distFromP / this.distanceToNext);
            }
            return 0;
        }


        /// <summary>
        /// Averages the centers, normals and forwards, normalizes the two directions and keeps p1's
        /// parent.
        /// </summary>
        public static PointInfo MakeCentral(PointInfo p1, PointInfo p2)
        {
            return new PointInfo((p1.center + p2.center) / 2, ((p1.normal + p2.normal) / 2).normalized,
                ((p1.forward + p2.forward) / 2).normalized, p1.parent);
        }

    }
}
