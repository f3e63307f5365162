using UnityEngine;

/// <summary>
/// Tilt controls: the device's attitude at calibration is the rest position, and the tilt from it
/// turns the turret like a stick, up to 1 at MaxTilt.
/// </summary>
public static class AccelerometerControl
{
    public static float MaxTilt = 0.5f;

    private static Vector3 rest;

    public static void Calibrate()
    {
        rest = Input.acceleration;
    }

    public static Vector2 GetAxises()
    {
        Vector3 tilt = Input.acceleration - rest;
        return new Vector2(Mathf.Clamp(tilt.x / MaxTilt, -1, 1), Mathf.Clamp(tilt.y / MaxTilt, -1, 1));
    }
}
