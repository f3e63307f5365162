/*
 * Holds read-only stats for a support weapon, set once through the constructor.
 */
using UnityEngine;

public class AircraftSupportWeaponInfo
{
    public float Duration { get; private set; }
    public float Damage { get; private set; }
    public float Radius { get; private set; }
    public float CoolDown { get; private set; }

    /// <summary>
    /// The arguments come in the order damage, radius, duration, cooldown, which differs from the
    /// property order.
    /// </summary>
    public AircraftSupportWeaponInfo(float d, float r, float dr, float cd)
    {
        Duration = dr;
        Damage = d;
        Radius = r;
        CoolDown = cd;
    }
}
