using UnityEngine;

/// <summary>
/// The ammo-time indicator over a support turret; the turret fills it down over its lifetime.
/// </summary>
public class SupportTurretAmmoTime : UnityBehaviour
{
    public UIFilledSprite fg;
}
