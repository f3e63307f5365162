/// <summary>
/// Common base of every gun: the player's weapons, the ground units' weapons and the allies'
/// support weapons. Projectiles keep it as their owner.
/// </summary>
public abstract class WeaponBase : UnityBehaviour
{
    public abstract WeaponsFraction Fraction { get; }

    public abstract PlayersWeapons GetPlayerWeaponType();

    public abstract GroundUnitsWeapons GetUnitWeaponType();
}
