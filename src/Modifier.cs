/*
 * Tracks the remaining charges of one ammo modifier and maps modifier effects to sprite names,
 * localization keys and default projectile types. Instances count charges down through Shoot. The
 * static methods are lookups, with GetCurrentModifierSpriteName reading the current profile.
 * Unknown effects fall back to an empty string or, for the projectile type, a warning and P1.
 */
using System;
using Secure;

public class Modifier
{
    /// <summary>
    /// Stored as SecureInt32, which the code converts to and from int in assignment, += and
    /// comparisons.
    /// </summary>
    public SecureInt32 ModifiersCount { get; protected set; }
    public ProjectileType AffectProjectiles { get; protected set; }
    public ModifierEffect Effect { get; protected set; }

    public Modifier(int count, ModifierEffect effect, ProjectileType typeProj)
    {
        Effect = effect;
        ModifiersCount = count;
        AffectProjectiles = typeProj;
    }

    public void AddCount(int count)
    {
        // No bound is checked here; a negative count lowers the total.
        ModifiersCount += count;
    }

    /// <summary>
    /// Consumes one charge when any remain and reports whether charges are left afterwards: count 2
    /// gives 1 and true, count 1 gives 0 and false, and count 0 stays 0 and returns false.
    /// </summary>
    public bool Shoot()
    {
        if (ModifiersCount > 0)
        {
            --ModifiersCount;
        }

        return ModifiersCount > 0;
    }

    public static string GetCurrentModifierSpriteName()
    {
        string spriteName;
        // Reads the profile's selected effect instead of taking a parameter.
        switch (Profile.Current.GetCurrentModifierEffect())
        {
            case ModifierEffect.BulletPlusOne:
                spriteName = "bullet_bulletmod_1";
                break;
            case ModifierEffect.BulletPlusTwo:
                spriteName = "bullet_bulletmod_2";
                break;
            case ModifierEffect.BulletSlowing:
                // BulletSlowing, FShellEmp and ShellEMP all share this sprite.
                spriteName = "bullet_buckshotmod_2";
                break;
            case ModifierEffect.FShellEmp:
                spriteName = "bullet_buckshotmod_2";
                break;
            case ModifierEffect.FShellFiftyPercent:
                spriteName = "bullet_buckshotmod_1";
                break;
            case ModifierEffect.RayExpandFiftyPercent:
                spriteName = "bullet_beammod_2";
                break;
            case ModifierEffect.RayPlusOne:
                spriteName = "bullet_beammod_1";
                break;
            case ModifierEffect.RocketEmp:
                spriteName = "bullet_rocketmod_2";
                break;
            case ModifierEffect.RocketFurious:
                spriteName = "bullet_rocketmod_1";
                break;
            case ModifierEffect.ShellEMP:
                spriteName = "bullet_buckshotmod_2";
                break;
            case ModifierEffect.ShellTenPercent:
                spriteName = "bullet_shellmod_1";
                break;
            case ModifierEffect.ShellUranimThirtyPercent:
                spriteName = "bullet_shellmod_2";
                break;
            case ModifierEffect.none:
                // Only none gets the plain bullet sprite; an unlisted effect gets an empty name.
                spriteName = "bullet";
                break;
            default:
                spriteName = String.Empty;
                break;
        }
        return spriteName;
    }

    public static string GetModifierName(ModifierEffect effect)
    {
        string nameKey;
        switch (effect)
        {
            case ModifierEffect.BulletPlusOne:
                // The returned values are localization keys; ModifiersHelper passes them to
                // Localization.Get and appends "_name" for the alert title.
                nameKey = "modifier_armored_bullets";
                break;
            case ModifierEffect.BulletPlusTwo:
                nameKey = "modifier_uranium_bullets";
                break;
            case ModifierEffect.BulletSlowing:
                nameKey = "modifier_EMP_bullets";
                break;
            case ModifierEffect.FShellEmp:
                nameKey = "modifier_EMP_shell";
                break;
            case ModifierEffect.FShellFiftyPercent:
                nameKey = "modifier_additional_buckshot";
                break;
            case ModifierEffect.RayExpandFiftyPercent:
                nameKey = "modifier_expansion_ray";
                break;
            case ModifierEffect.RayPlusOne:
                nameKey = "modifier_strengthening_ray";
                break;
            case ModifierEffect.RocketEmp:
                nameKey = "modifier_electromagnetic_missile";
                break;
            case ModifierEffect.RocketFurious:
                nameKey = "modifier_furious_missile";
                break;
            case ModifierEffect.ShellEMP:
                nameKey = "modifier_EMP_projectile";
                break;
            case ModifierEffect.ShellTenPercent:
                nameKey = "modifier_armor_piercer";
                break;
            case ModifierEffect.ShellUranimThirtyPercent:
                nameKey = "modifier_uranium_projectile";
                break;

            // ModifierEffect.none has no case here, so it returns an empty key.
            default:
                nameKey = String.Empty;
                break;
        }
        return nameKey;
    }

    public static ProjectileType GetDefaultProjectileType(ModifierEffect effect)
    {
        switch (effect)
        {
            // Same grouping as ModifiersHelper's TypeModifiers table, whose lookup falls back to
            // Bullet where this one falls back to P1.
            case ModifierEffect.BulletPlusOne:
            case ModifierEffect.BulletPlusTwo:
            case ModifierEffect.BulletSlowing:
                return ProjectileType.Bullet;

            case ModifierEffect.FShellEmp:
            case ModifierEffect.FShellFiftyPercent:
                return ProjectileType.FShells;

            case ModifierEffect.RayExpandFiftyPercent:
            case ModifierEffect.RayPlusOne:
                return ProjectileType.Ray;

            case ModifierEffect.RocketEmp:
            case ModifierEffect.RocketFurious:
                return ProjectileType.Rocket;

            case ModifierEffect.ShellEMP:
            case ModifierEffect.ShellTenPercent:
            case ModifierEffect.ShellUranimThirtyPercent:
                return ProjectileType.Shells;

            default:
                // Logs and returns P1, so callers receive a value even for an unmapped effect.
                UnityEngine.Debug.LogWarning("Warning: cannot find default Projectile for modifier \"" + effect + "\"");
                return ProjectileType.P1;
        }
    }
}
