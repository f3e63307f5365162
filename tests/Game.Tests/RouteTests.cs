/*
 * Loads Level0's fast route from its XML resource through Route.Deserialize, then checks the ends
 * and orientation of its path and how SampleToPath projects a point onto it.
 */
using System.IO;
using System.Xml;
using Navigation;
using UnityEngine;
using Xunit;

public class RouteTests
{
    [Fact]
    public void TheLevelRoutesReadFromResourcesGiveEachTypeItsPathAndSampleAlongIt()
    {
        // No game is started, so the engine is only reset before the resource is read.
        EngineHost.Reset();
        var asset = (TextAsset)Resources.Load("Missions/Routes_Level0");
        var routes = Route.Deserialize(XmlReader.Create(new MemoryStream(asset.bytes)));

        var fast = routes[RouteType.Fast][0];
        Assert.True(fast.path.Length > 1);
        Assert.Equal(fast.path[0].WsCenter, fast.StartPoint);
        Assert.Equal(fast.path[fast.path.Length - 1].WsCenter, fast.EndPoint);
        // A loaded point's right is a quarter turn clockwise from its forward, seen from above.
        Assert.All(fast.path, p => Assert.True(Vector3.Dot(p.WsRight, Quaternion.Euler(0, 90, 0) * p.WsForward) > 0.9f));

        PointInfo next = null;
        int index = 0;
        // Sampling one unit above the start snaps down to the start and moves on to the next path
        // point, index 1.
        var onPath = fast.SampleToPath(fast.StartPoint + Vector3.up, ref next, ref index);
        Assert.Equal(fast.StartPoint, onPath);
        Assert.Equal(1, index);
        Assert.Same(fast.path[1], next);
    }
}
