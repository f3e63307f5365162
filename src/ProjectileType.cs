/// <summary>
/// Projectile kinds, numbered by position from zero: Bullet is 0, ACSTurret is 12.
/// </summary>
public enum ProjectileType
{
    Bullet,
    Rail,
    Ray,
    Rocket,
    FShells,
    Shells,
    P1,
    Artillery,
    ACSArtillery,
    ACSLaserBeam,
    ACSMine,
    ACSRockets,
    ACSTurret,
}
