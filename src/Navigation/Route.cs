/*
 * Holds an ordered array of PointInfo for one route, with its type and cached world start and end
 * points. Deserialize reads an XML document whose root children are route elements and groups the
 * routes by type. ReadRoute builds each route's world-space points and links them with
 * SetNextPoint so that PercentageToNext works. Serealize writes the attribute layout that
 * ReadRoute expects. SampleToPath finds the nearest path point and hands the caller the following
 * point as the next target.
 */
using System;
using System.Globalization;
using System.Xml;
using UnityEngine;
using System.Collections.Generic;

namespace Navigation
{
    public class Route
    {
        RouteType type;
        public PointInfo[] path;
        public Vector3[] corners;

        public Vector3 StartPoint { get; private set; }
        public Vector3 EndPoint { get; private set; }
        public RouteType Type { get { return this.type; } }
        /// <summary>
        /// Maps each distinct world center to its first point. Duplicates are counted and logged
        /// but stay in path.
        /// </summary>
        Dictionary<Vector3, PointInfo> CornersNormals = new Dictionary<Vector3, PointInfo>();

        /// <summary>
        /// An empty list makes the path[0] read throw IndexOutOfRangeException.
        /// </summary>
        public Route(RouteType routeType, List<PointInfo> routeWithNormals)
        {
            type = routeType;

            CornersNormals = new Dictionary<Vector3, PointInfo>(routeWithNormals.Count);
            path = routeWithNormals.ToArray();

            int dupPoints = 0;
            foreach (var item in routeWithNormals)
            {
                if (!CornersNormals.ContainsKey(item.WsCenter))
                {
                    CornersNormals.Add(item.WsCenter, item);
                }
                else
                {
                    dupPoints++;
                }
            }
            if (dupPoints > 0)
            {
                Debug.LogWarning("Warning: Generated route has " + dupPoints + " duplicated points");
            }

            // Captured as world centers now, so later parent movement does not update them.
            this.StartPoint = path[0].WsCenter;
            this.EndPoint = path[path.Length - 1].WsCenter;
        }

        /// <summary>
        /// finding closest point on enemy route(path) so enemy know where he exactly stayed
        /// </summary>
        public Vector3 SampleToPath(Vector3 worldPosition, ref PointInfo targetFromPoint, ref int targetIndex)
        {
            // Compares the world position with the stored Center, which is a world position only
            // for points without a parent, such as those ReadInfo returns.
            int closestPointIndex = this.ClosestPointIndex(worldPosition);
            Vector3 onPathPosition = Vector3.zero;
            if (closestPointIndex >= 0)
            {
                onPathPosition = this.path[closestPointIndex].Center;
            }
            // When the closest point is the last one, the ref arguments keep the caller's previous
            // values.
            if (closestPointIndex + 1 < this.path.Length)
            {
                targetIndex = closestPointIndex + 1;
                targetFromPoint = this.path[targetIndex];
            }

            return onPathPosition;
        }

        /// <summary>
        /// Returns the normal of the point before targetIndex, which is the start of the segment
        /// being travelled. Index 0 or an index out of range gives zero.
        /// </summary>
        public Vector3 GetNormal(int targetIndex)
        {
            if (targetIndex > 0 && targetIndex < path.Length)
            {
                return path[targetIndex - 1].WsNormal;
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Linear scan where accuracy is a squared distance: 400 means 20 units. It stops at the
        /// first new minimum inside that radius, so for points 15 and then 5 units away it returns
        /// the first one.
        /// </summary>
        int ClosestPointIndex(Vector3 closedTo, float accuracy = 400)
        {
            float minDistance = float.MaxValue;
            int closestIndex = -1;

            Vector3 diff = closedTo;
            for (int i = 0; i < this.path.Length; i++)
            {
                diff = closedTo;
                diff.x -= this.path[i].Center.x;
                diff.y -= this.path[i].Center.y;
                diff.z -= this.path[i].Center.z;
                float sq = diff.sqrMagnitude;
                if (sq < minDistance)
                {
                    closestIndex = i;
                    minDistance = sq;
                    if (sq < accuracy)
                    {
                        break;
                    }
                }
            }
            return closestIndex;
        }

        /// <summary>
        /// Each point becomes an element named Point_ plus its Id, and ReadRoute reads only the
        /// attributes, not the names. Start and end are written out, but reading only checks that
        /// they exist.
        /// </summary>
        public void Serealize(XmlDocument doc, XmlElement parent)
        {
            XmlElement route = doc.CreateElement("Route");
            route.SetAttribute("type", ((int)this.type).ToString());
            route.SetAttribute("start", this.StartPoint.ToString());
            route.SetAttribute("end", this.EndPoint.ToString());
            foreach (var item in this.path)
            {
                XmlElement node = doc.CreateElement("Point_" + item.Id.ToString());
                node.SetAttribute("WSCenter", item.WsCenter.ToString());
                node.SetAttribute("WSNormal", item.WsNormal.ToString());
                node.SetAttribute("WSForward", item.WsForward.ToString());
                node.SetAttribute("CAngle", item.CornerAngle.ToString());
                route.AppendChild(node);
            }
            parent.AppendChild(route);
        }

        /// <summary>
        /// Every root child is cast to XmlElement, so a non-element child such as a comment throws
        /// InvalidCastException. Routes whose type is not numeric are skipped. The reader is closed
        /// only when loading succeeds.
        /// </summary>
        public static Dictionary<RouteType, List<Route>> Deserialize(XmlReader reader)
        {
            Dictionary<RouteType, List<Route>> Routes = new Dictionary<RouteType, List<Route>>();
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);
            XmlNode root = doc.DocumentElement;
            foreach (XmlElement routeNode in root.ChildNodes)
            {
                RouteType rType = RouteType.Any;
                int iType = -1;
                if (int.TryParse(routeNode.GetAttribute("type"), out iType))
                {
                    rType = (RouteType)iType;
                }
                else
                {
                    continue;
                }

                if (Routes.ContainsKey(rType))
                {
                    Routes[rType].Add(ReadRoute(routeNode));
                }
                else
                {
                    Routes.Add(rType, new List<Route>() { ReadRoute(routeNode) });
                }
            }

            reader.Close();
            return Routes;
        }

        /// <summary>
        /// Throws when start, end or type is missing. Points that ReadInfo rejects are left out,
        /// and their neighbours are linked directly.
        /// </summary>
        static Route ReadRoute(XmlNode routeNode)
        {
            string type = string.Empty;
            List<PointInfo> route = new List<PointInfo>(routeNode.ChildNodes.Count);
            if (routeNode.Attributes["start"] == null)
            {
                throw new Exception("route has no startpoint");
            }
            if (routeNode.Attributes["end"] == null)
            {
                throw new Exception("route has no endpoint");
            }
            RouteType routeType = RouteType.Any;
            if (routeNode.Attributes["type"] != null)
            {
                type = routeNode.Attributes["type"].Value;
                // When called from Deserialize, TryParse has already checked this value.
                routeType = (RouteType)int.Parse(type);

                PointInfo tmpPoint = null;
                PointInfo prev = null;
                foreach (XmlNode node in routeNode.ChildNodes)
                {
                    tmpPoint = ReadInfo(node);
                    if (tmpPoint != null)
                    {
                        route.Add(tmpPoint);
                        if (prev != null)
                        {
                            prev.SetNextPoint(tmpPoint);
                        }
                        prev = tmpPoint;
                    }
                }
            }
            else
            {
                throw new Exception("route has no type");
            }
            return new Route(routeType, route);
        }

        /// <summary>
        /// All four attributes are required; any missing one logs a warning and gives null. CAngle
        /// is parsed with the current culture, while the vectors use the invariant culture.
        /// </summary>
        static PointInfo ReadInfo(XmlNode pointNode)
        {
            if (pointNode.Attributes["WSCenter"] == null)
            {
                Debug.LogWarning("Corner point has no attribute \"WSCenter\"");
                return null;
            }
            if (pointNode.Attributes["WSNormal"] == null)
            {
                Debug.LogWarning("Corner point has no attribute \"WSNormal\"");
                return null;
            }
            if (pointNode.Attributes["CAngle"] == null)
            {
                Debug.LogWarning("Corner point has no attribute \"CAngle\"");
                return null;
            }
            if (pointNode.Attributes["WSForward"] == null)
            {
                Debug.LogWarning("Corner point has no attribute \"WSForward\"");
                return null;
            }
            Vector3 wscenter = ParseVector3(pointNode.Attributes["WSCenter"].Value);
            Vector3 wsnormal = ParseVector3(pointNode.Attributes["WSNormal"].Value);
            Vector3 wsForward = ParseVector3(pointNode.Attributes["WSForward"].Value);
            float angle = float.Parse(pointNode.Attributes["CAngle"].Value);

            return new PointInfo(wscenter, wsnormal, wsForward, angle);
        }

        /// <summary>
        /// Splits on commas and parentheses and drops empty parts, so "(1.5, -2, 3)" gives "1.5", "
        /// -2" and " 3", and the leading spaces parse. Any count other than three parts silently
        /// returns zero. A parse error is logged, and the components parsed before it are kept.
        /// </summary>
        internal static Vector3 ParseVector3(string str)
        {
            Vector3 res = Vector3.zero;
            string[] parts = str.Split(new char[] { ',', ')', '(' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 3)
            {
                try
                {
                    res.x = float.Parse(parts[0], CultureInfo.InvariantCulture);
                    res.y = float.Parse(parts[1], CultureInfo.InvariantCulture);
                    res.z = float.Parse(parts[2], CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    Debug.LogError("Cannot parse vector3 from string:\"" + str + "\"" + System.Environment.NewLine + e.Message);
                }
            }
            return res;
        }
    }
}
