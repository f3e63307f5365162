/*
 * Keeps process-wide static caches for ground unit weapons: one GroundunitWeaponInfo per weapon
 * type with its accuracy bands, damage, fire rate and ranges, one projectile prefab per type
 * loaded from Resources, and a bounded pool of projectile instances per type. GroundUnitWeapon
 * calls InitWeaponInfo from Awake, GetAccuracyBySqrDistance for each hit roll and GroundUnitShoot
 * to launch the visual projectile, which in turn uses GetProjectilePrefab and GetProjectileSpeed.
 * Init clears the prefab and pool caches but leaves the info cache in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GroundUnitWeaponHelper
{
    /// <summary>
    /// Filled lazily by InitWeaponInfo; entries are never replaced, so every weapon of a type
    /// shares one info object.
    /// </summary>
    private static Dictionary<GroundUnitsWeapons, GroundunitWeaponInfo> Infos = new Dictionary<GroundUnitsWeapons, GroundunitWeaponInfo>();
    private static Dictionary<GroundUnitsWeapons, GameObject> ProjectilePrefabs = new Dictionary<GroundUnitsWeapons, GameObject>();
    /// <summary>
    /// Projectile pools per weapon type; list order matters because the entry at index 0 is the one
    /// recycled when the pool is full.
    /// </summary>
    private static Dictionary<GroundUnitsWeapons, List<ProjectileBase>> GroundUnitsProjectilesByWeapon = new Dictionary<GroundUnitsWeapons, List<ProjectileBase>>();
    /// <summary>
    /// Per-type pool limits; a type without an entry gets a limit of 20 in GroundUnitShoot.
    /// </summary>
    private static Dictionary<GroundUnitsWeapons, Int32> MaximumAllowedGroundUnitsGameObjects = new Dictionary<GroundUnitsWeapons, int>();
    static string DefaultProjectilePrefabPath = "prefabs/GroundUnitsWeapons/GroundUnitProjectile";
    static string ArtilleryProjectilePrefabPath = "prefabs/GroundUnitsWeapons/GroundUnitArtilleryProjectile";
    static string RocketProjectilePrefabPath = "prefabs/GroundUnitsWeapons/GroundUnitRocket";
    static string TankProjectilePrefabPath = "prefabs/GroundUnitsWeapons/GroundUnitTankProjectile";

    /// <summary>
    /// Drops the loaded prefabs and pooled projectile references; Infos and the pool limits are
    /// kept.
    /// </summary>
    public static void Init()
    {
        ProjectilePrefabs = new Dictionary<GroundUnitsWeapons, GameObject>();
        GroundUnitsProjectilesByWeapon = new Dictionary<GroundUnitsWeapons, List<ProjectileBase>>();
    }

    /// <summary>
    /// Picks an accuracy band from the ratio of squared distance to squared maximum range, so the
    /// thresholds 0.2 and 0.5 match about 45% and 71% of the maximum range. For m16 (max 300,
    /// squared 90000), a target 100 units away gives 10000/90000 = 0.11, the near band, 0.8; at 250
    /// units the ratio is 0.69, the far band, 0.2.
    /// </summary>
    public static float GetAccuracyBySqrDistance(GroundUnitsWeapons InstalledWeapon, float sqrDistance)
    {
        // A type never passed to InitWeaponInfo yields accuracy 0, so its shots never hit.
        if (!Infos.ContainsKey(InstalledWeapon))
        {
            Debug.LogError("Error: can't get accuracy:\"" + InstalledWeapon.ToString() + "\" hasn't been initialized");
            return 0f;
        }
            
        float distanceRelation = sqrDistance / Infos[InstalledWeapon].SqrMaxShootingDistance;
        if (distanceRelation > 1f)
        {
            Debug.LogWarning("Warning: weapon shoot out of it's max distance");
            return 0f;
        }
        if (distanceRelation <= 0.2f)
        {
            return Infos[InstalledWeapon].AccuracyNear;
        }
        if (distanceRelation <= 0.5f)
        {
            return Infos[InstalledWeapon].AccuracyMiddle;
        }
        return Infos[InstalledWeapon].AccuracyFar;
    }

    /// <summary>
    /// Builds a weapon type's info once and caches it. Later calls return the cached object and
    /// ignore their deltaDamage, so the damage bonus of the first unit of a type applies to every
    /// unit sharing it. Types outside the six cases log an error, return null and are not cached.
    /// </summary>
    public static GroundunitWeaponInfo InitWeaponInfo(GroundUnitsWeapons type, float deltaDamage)
    {
        if (Infos.ContainsKey(type))
        {
            return Infos[type];
        }

        GroundunitWeaponInfo newInfo = new GroundunitWeaponInfo();
        switch (type)
        {
            case GroundUnitsWeapons.m16:
                newInfo.AccuracyFar = 0.2f;
                newInfo.AccuracyMiddle = 0.5f;
                newInfo.AccuracyNear = 0.8f;
                newInfo.MaxShootingDistance = 300;
                newInfo.NeedCheckLineOfSight = true;
                newInfo.ShootingRate = 0.5f;
                newInfo.WeaponDamage = 1f + deltaDamage;
                break;

            case GroundUnitsWeapons.m134Minigun:
                newInfo.AccuracyFar = 0.1f;
                newInfo.AccuracyMiddle = 0.2f;
                newInfo.AccuracyNear = 0.5f;
                newInfo.WeaponDamage = 10f + deltaDamage;
                newInfo.ShootingRate = 0.2f;
                newInfo.MaxShootingDistance = 300f;
                newInfo.NeedCheckLineOfSight = true;            
                break;
            
            case GroundUnitsWeapons.BrauningM2:
                newInfo.AccuracyFar = 0.2f;
                newInfo.AccuracyMiddle = 0.5f;
                newInfo.AccuracyNear = 0.7f;
                newInfo.WeaponDamage = 3f + deltaDamage;
                newInfo.ShootingRate = 0.3f;
                newInfo.MaxShootingDistance = 400f;
                newInfo.NeedCheckLineOfSight = true;            
                break;
            
            case GroundUnitsWeapons.m256:
                newInfo.AccuracyFar = 0.5f;
                newInfo.AccuracyMiddle = 0.7f;
                newInfo.AccuracyNear = 0.95f;
                newInfo.WeaponDamage = 60f + deltaDamage;
                newInfo.ShootingRate = 10f;
                newInfo.MaxShootingDistance = 1000f;
                newInfo.NeedCheckLineOfSight = true; 
                break;
            
            case GroundUnitsWeapons.m126:
                newInfo.AccuracyFar = 0.85f;
                newInfo.AccuracyMiddle = 0.9f;
                newInfo.AccuracyNear = 0.95f;
                newInfo.WeaponDamage = 80f + deltaDamage;
                newInfo.ShootingRate = 12f;
                newInfo.MaxShootingDistance = 2000f;
                newInfo.NeedCheckLineOfSight = false;
                break;
            
            // The only type with a minimum range; the others keep MinShootingDistance at 0.
            case GroundUnitsWeapons.UUR:
                newInfo.AccuracyFar = 0.8f;
                newInfo.AccuracyMiddle = 1f;
                newInfo.AccuracyNear = 1f;
                newInfo.WeaponDamage = 30f + deltaDamage;
                newInfo.ShootingRate = 30f;
                newInfo.MaxShootingDistance = 400f;
                newInfo.MinShootingDistance = 100f;
                newInfo.NeedCheckLineOfSight = false;            
                break;
            
            default:
                Debug.LogError("Error: no info for type: \"" + type.ToString() + "\"");
                return null;
        }
                
        Infos.Add(type, newInfo);
        return newInfo;
    }
    
    
    /// <summary>
    /// Loads a type's prefab on first request and caches it; the three named types get their own
    /// resource paths and all others share the default projectile.
    /// </summary>
    public static GameObject GetProjectilePrefab(GroundUnitsWeapons weapon)
    {
        if (!ProjectilePrefabs.ContainsKey(weapon))
        {
            if (weapon == GroundUnitsWeapons.m126)
            {
                ProjectilePrefabs.Add(weapon, (GameObject)Resources.Load(ArtilleryProjectilePrefabPath));
            }
            else if (weapon == GroundUnitsWeapons.UUR)
            {
                ProjectilePrefabs.Add(weapon, (GameObject)Resources.Load(RocketProjectilePrefabPath));
            }
            else if (weapon == GroundUnitsWeapons.m256)
            {
                ProjectilePrefabs.Add(weapon, (GameObject)Resources.Load(TankProjectilePrefabPath));
            }
            else
            {
                ProjectilePrefabs.Add(weapon, (GameObject)Resources.Load(DefaultProjectilePrefabPath));
            }
        }

        return ProjectilePrefabs[weapon];
    }

    /// <summary>
    /// Reuses the first inactive pooled projectile of the weapon's type. If none is free and the
    /// pool is under its limit, it instantiates a new one; otherwise it reinitialises the entry at
    /// index 0 and moves it to the end. The first shot of a type creates the pool with one
    /// projectile. The damage passed to Init is 0; damage is applied in GroundUnitWeapon.Shoot.
    /// </summary>
    public static void GroundUnitShoot(WeaponBase groundUnitWeaponBase, Vector3 from, Vector3 direction)
    {
        float speed = GetProjectileSpeed(groundUnitWeaponBase);
        GroundUnitsWeapons weaponType = groundUnitWeaponBase.GetUnitWeaponType();
        if (GroundUnitsProjectilesByWeapon.ContainsKey(weaponType))
        {
            int maximumWeaponProjectiles = 20;
            if (MaximumAllowedGroundUnitsGameObjects.ContainsKey(weaponType))
            {
                maximumWeaponProjectiles = MaximumAllowedGroundUnitsGameObjects[weaponType];
            }
            
            List<ProjectileBase> projectilesList = GroundUnitsProjectilesByWeapon[weaponType];
            foreach (var projectileBase in projectilesList)
            {
                if (!projectileBase.IsActive)
                {
                    projectileBase.Init(groundUnitWeaponBase, from, direction, speed, 0f);
                    return;
                }
            }
            if (projectilesList.Count < maximumWeaponProjectiles) 
            {
                GameObject prefab = GetProjectilePrefab(weaponType);
                ProjectileBase newProjectile = ((GameObject)GameObject.Instantiate(prefab)).GetComponent<ProjectileBase>();
                if (newProjectile == null)
                {
                    Debug.LogError("Error: Incorrect projectile prefab, there is no ProjectileBaseComponent attached");
                    return;
                }
                newProjectile.Init(groundUnitWeaponBase, from, direction, speed, 0f);
                projectilesList.Add(newProjectile);
            }
            else
            {
                // Recycling at capacity: with [A, B, C] and limit 3, appending A gives [A, B, C,
                // A], the last entry is reinitialised, and removing index 0 leaves [B, C, A], even
                // if A was still active.
                projectilesList.Add(projectilesList[0]);
                projectilesList[projectilesList.Count-1].Init(groundUnitWeaponBase, @from, direction, speed, 0f);
                projectilesList.RemoveAt(0);
            }
        }
        else
        {
            GroundUnitsProjectilesByWeapon.Add(weaponType, new List<ProjectileBase>());
            GameObject prefab = GetProjectilePrefab(weaponType);
            ProjectileBase newProjectile = ((GameObject)GameObject.Instantiate(prefab)).GetComponent<ProjectileBase>();
            if (newProjectile == null)
            {
                Debug.LogError("Error: Incorrect projectile prefab, there is no ProjectileBaseComponent attached");
                return;
            }
            newProjectile.Init(groundUnitWeaponBase, from, direction, speed, 0f);
            GroundUnitsProjectilesByWeapon[weaponType].Add(newProjectile);
        }
    }

    /// <summary>
    /// Per-type travel speed handed to the projectile; types not listed get 100.
    /// </summary>
    private static float GetProjectileSpeed(WeaponBase weapon)
    {
        GroundUnitsWeapons weaponType = weapon.GetUnitWeaponType();
        switch (weaponType)
        {
            case GroundUnitsWeapons.m16:
            case GroundUnitsWeapons.m134Minigun:
            case GroundUnitsWeapons.BrauningM2:
                return 700f;
            
            case GroundUnitsWeapons.m126:
                return 200f;
            
            case GroundUnitsWeapons.UUR:
                return 100f;
            
            case GroundUnitsWeapons.m256:
                return 0f;
            
            default:
                return 100f;
        }
    }

}
