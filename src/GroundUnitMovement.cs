using Navigation;
using UnityEngine;

/// <summary>
/// Drives a ground unit along a route of its RouteType, or off the route to a point where it
/// stops; a hit can slow it down or make it lose control for a moment.
/// </summary>
public class GroundUnitMovement : UnityBehaviour
{
    public RouteType RouteType;
    public float Speed = 10f;
    public float SlowDownFactor = 0.5f;
    public float SlowDownTime = 3f;
    public float LoseControlTime = 1.5f;

    private Route route;
    private int targetIndex;
    private bool onRoute;
    private bool navigationAllowed = true;
    private Vector3 pointTarget;
    private float slowDownTimer;
    private float loseControlTimer;

    /// <summary>
    /// Takes a route of the unit's type (a random one of several) and joins it at the closest point.
    /// </summary>
    public void Reset()
    {
        route = MissionManager.GetRouteOfType(RouteType);
        slowDownTimer = 0;
        loseControlTimer = 0;
        BackToRoute();
    }

    public void BackToRoute()
    {
        onRoute = true;
        navigationAllowed = true;
        if (route != null)
        {
            // SampleToPath leaves the index as it is when the closest point is the last one.
            PointInfo point = null;
            targetIndex = route.path.Length;
            route.SampleToPath(Transform.position, ref point, ref targetIndex);
        }
    }

    public void MoveTo(Vector3 point)
    {
        onRoute = false;
        navigationAllowed = true;
        pointTarget = point;
    }

    public void SetNavigationAllowed(bool allowed)
    {
        navigationAllowed = allowed;
    }

    public void SlowDown()
    {
        slowDownTimer = SlowDownTime;
    }

    public void LoseControlHadling()
    {
        loseControlTimer = LoseControlTime;
    }

    void Update()
    {
        float step = Speed * (slowDownTimer > 0 ? SlowDownFactor : 1f) * Time.deltaTime;
        slowDownTimer -= Time.deltaTime;

        if (loseControlTimer > 0)
        {
            // Skids round in a half circle a second, then steers for its target again.
            loseControlTimer -= Time.deltaTime;
            Transform.Rotate(0, 180 * Time.deltaTime, 0);
            Transform.position += Transform.forward * step;
            return;
        }

        if (!navigationAllowed || (onRoute && (route == null || targetIndex >= route.path.Length)))
        {
            return;
        }

        Vector3 target = onRoute ? route.path[targetIndex].WsCenter : pointTarget;
        Vector3 toTarget = target - Transform.position;
        if (toTarget.magnitude <= step)
        {
            // A point off the route is the end of the way: the unit waits there, and steers back
            // to it after a skid.
            Transform.position = target;
            if (onRoute)
            {
                targetIndex++;
            }
            return;
        }

        Transform.position += toTarget.normalized * step;
        toTarget.y = 0;
        if (toTarget != Vector3.zero)
        {
            Transform.forward = toTarget;
        }
    }
}
