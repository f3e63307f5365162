/*
 * Central lookup and pooling for projectiles: it maps each projectile type to a prefab and a
 * speed, keeps the hit-effect prefab set each projectile class registers, and reuses hit-effect
 * instances per projectile type and hit layer. ShowProjectileHitEffect only works after
 * RegisterHitEffetcs has stored effects for that type; it then takes an instance from the pool in
 * HitEffectsCache, creating one when none is free, and initialises it at the hit point.
 * HitEffectOnDestroy removes a destroyed instance from that pool so it is not handed out again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Scripts.Utils;

public class ProjectileHelper
{
    /// <summary>
    /// Loaded through Resources.Load when the class is first used; P1 and FShells share one prefab.
    /// </summary>
    private static Dictionary<ProjectileType, GameObject> ProjectilesObjects = new Dictionary<ProjectileType, GameObject>()
    {
        {ProjectileType.Bullet,(GameObject)Resources.Load("Prefabs/WeaponsProjectiles/BulletPrefab")},
        {ProjectileType.P1,(GameObject)Resources.Load("Prefabs/WeaponsProjectiles/FShellsPrefab")},
        {ProjectileType.Rail,(GameObject)Resources.Load("Prefabs/WeaponsProjectiles/RailPrefab")},
        {ProjectileType.Ray,(GameObject)Resources.Load("Prefabs/WeaponsProjectiles/RayPrefab")},
        {ProjectileType.Rocket,(GameObject)Resources.Load("Prefabs/WeaponsProjectiles/RocketPrefab")},
        {ProjectileType.FShells,(GameObject)Resources.Load("Prefabs/WeaponsProjectiles/FShellsPrefab")},
        {ProjectileType.Shells,(GameObject)Resources.Load("Prefabs/WeaponsProjectiles/ShellPrefab")},
    };

    private static Dictionary<ProjectileType, ProjectileHitEffects> ProjectileHitEffectsPrefabs = new Dictionary<ProjectileType, ProjectileHitEffects>();

    /// <summary>
    /// Pool keyed by projectile type, then by hit layer, holding the effect instances created so
    /// far.
    /// </summary>
    private static Dictionary<ProjectileType, Dictionary<int,List<HitEffectBase>>> HitEffectsCache = new Dictionary<ProjectileType, Dictionary<int, List<HitEffectBase>>>();

    public static GameObject GetProjectilePrefab(ProjectileType type)
    {
        if (ProjectilesObjects.ContainsKey(type))
        {
            return ProjectilesObjects[type];
        }
        Debug.LogError("Error: Doesn't have prefab for projectile: \"" + type + "\"");
        return null;
    }

    public static float GetProjectileSpeed(ProjectileType type)
    {
        switch (type)
        {
            case ProjectileType.Bullet:
            case ProjectileType.Ray:
                return 700.0f;
            case ProjectileType.Shells:
            case ProjectileType.FShells:
                return 500.0f;
            case ProjectileType.Rail:
                return 1000.0f;
            case ProjectileType.Rocket:
                return 100.0f;
            // Any type not listed moves at the bullet speed of 700.
            default:
                return 700.0f;
        }
    }

    /// <summary>
    /// The first registration for a type wins and later ones only warn; true is returned in both
    /// cases, so each class's static flag is set after its first attempt.
    /// </summary>
    public static bool RegisterHitEffetcs(ProjectileType type, ProjectileHitEffects phe)
    {
        if (!ProjectileHitEffectsPrefabs.ContainsKey(type))
        {
            ProjectileHitEffectsPrefabs.Add(type, phe);
        }
        else
        {
            Debug.LogWarning("Warning: effects already registered");
        }
        return true;
    }

    public static void ShowProjectileHitEffect(ProjectileBase projectile, Vector3 point, int whatWeHit, Vector3 normal)
    {
        ProjectileType type = projectile.ProjectileType;
        // Squared distances are compared, so hits more than 600 units from the camera show
        // nothing: 600 * 600 = 360000.
        if (GameViewCamera.SqrDistanceToMe(point) > 600 * 600)
        {
            return;
        }
        if (!ProjectileHitEffectsPrefabs.ContainsKey(type))
        {
            Debug.LogError("Error: projectile: \"" + type + "\" doesn't register its hit effects!");
            return;
        }
        var prefabTypes = ProjectileHitEffectsPrefabs[type];

        HitEffectBase effect = null;

        // Three paths: a type never seen gets its layer map and first instance; a known type and
        // layer draws from the pool; a known type with a new layer gets a new list.
        if (!HitEffectsCache.ContainsKey(type))// if there is not such type of projectile in cache, creates it
        {
            var typeHitCache = new Dictionary<int, List<HitEffectBase>>(); // cache for HitEffects for this projectileType
            var effObj = InstantiateHitEffect(prefabTypes, whatWeHit); //gets effect prefab by type
            if (effObj == null)
            {
                Debug.LogError("Error: effect for projectile: \"" + projectile.ProjectileType + "\" which hit layer: \"" + ((Layer)whatWeHit)+"\" doesn't exist!");
                return;
            }
            effect = effObj.GetComponent<HitEffectBase>();
            if (effect == null)
            {
                Debug.LogError("Error: effect object: \"" + effObj.name + "\" doesn't have \"HitEffectBase\" script attached");
                return;
            }
            // This first list is created with capacity MaxAllowedEffects, while lists added for
            // later layers use the default capacity.
            typeHitCache.Add(whatWeHit, new List<HitEffectBase>(prefabTypes.MaxAllowedEffects) { effect });
            HitEffectsCache.Add(projectile.ProjectileType, typeHitCache);
        }
        else
        {
            var typeHitCache = HitEffectsCache[type];
            if (typeHitCache.ContainsKey(whatWeHit))
            {
                var InstantiatedEffects = typeHitCache[whatWeHit];
                effect = FindFirstInactiveOrInstantiateNew(InstantiatedEffects, prefabTypes, whatWeHit, type);
                if (effect == null)
                {
                    return;
                }
            }
            else
            {
                var effObj = InstantiateHitEffect(prefabTypes, whatWeHit);
                if (effObj == null)
                {
                    Debug.LogError("Error: effect for projectile: \"" + projectile.ProjectileType + "\" which hit layer: \"" + ((Layer)whatWeHit) + "\" doesn't exist!");
                    return;
                }
                effect = effObj.GetComponent<HitEffectBase>();
                if (effect == null)
                {
                    Debug.LogError("Error: effect object: \"" + effObj.name + "\" doesn't have \"HitEffectBase\" script attached");
                    return;
                }
                typeHitCache.Add(whatWeHit, new List<HitEffectBase>() { effect });
            }
        }
        if (effect == null)
        {
            Debug.LogError("Косяки в кеше. Срочно сука правь!");
            return;
        }

        effect.Init(projectile, whatWeHit, point, normal);
    }

    public static void HitEffectOnDestroy(ProjectileType type, int effectLayer, HitEffectBase effect)
    {
        // The type entry itself is kept even when its last layer is removed, so later hits take
        // the known-type path.
        if (HitEffectsCache.ContainsKey(type))
        {
            var typeHitCache = HitEffectsCache[type];
            if (typeHitCache.ContainsKey(effectLayer))
            {
                if (typeHitCache[effectLayer].Contains(effect))
                {
                    typeHitCache[effectLayer].Remove(effect);
                }
                // Dropping an emptied list means every list left in the cache holds at least one
                // instance, which the recycling step in FindFirstInactiveOrInstantiateNew depends
                // on.
                if (typeHitCache[effectLayer].Count == 0)
                {
                    typeHitCache.Remove(effectLayer);
                }
            }
        }
    }

    private static GameObject InstantiateHitEffect(ProjectileHitEffects phe, int whatWeHit)
    {
        // Jammer, helicopter and ground unit hits share the unit prefab; ProjectileHitWater is not
        // chosen by any case, and other layers or an empty slot give null.
        switch (whatWeHit)
        {
            case (int)Layer.JammerHitBoxes:
            case (int)Layer.HelicopterHitBoxes:
            case (int)Layer.GroundUnitHitBoxes:
                if (phe.ProjectileHitUnit != null)
                    return (GameObject)GameObject.Instantiate(phe.ProjectileHitUnit);
                break;
            case (int)Layer.Ground:
                if (phe.ProjectileHitGround != null)
                    return (GameObject)GameObject.Instantiate(phe.ProjectileHitGround);
                break;
            case (int)Layer.MapShields:
                if (phe.ProjectileHitShield != null)
                    return (GameObject)GameObject.Instantiate(phe.ProjectileHitShield);
                break;
        }

        return null;
    }

    private static HitEffectBase FindFirstInactiveOrInstantiateNew(List<HitEffectBase> InstantiatedEffects,
        ProjectileHitEffects phe, int whatWeHit, ProjectileType type)
    {
        HitEffectBase effect = null;
        // The whole list is scanned, so the last inactive effect found is the one reused.
        foreach(var e in InstantiatedEffects)
        {
            if(!e.IsActive)
            {
                effect = e;
            }
        }
        if (effect == null)
        {
            // Below the cap a new instance is created and pooled; a null prefab or missing
            // HitEffectBase returns null and ShowProjectileHitEffect draws nothing.
            if (InstantiatedEffects.Count < phe.MaxAllowedEffects)
            {
                var effObj = InstantiateHitEffect(phe, whatWeHit); //gets effect prefab by type
                if (effObj == null)
                {
                    Debug.LogError("Error: effect for projectile: \"" + type + "\" which hit layer: \"" + ((Layer)whatWeHit) + "\" doesn't exist!");
                    return null;
                }
                effect = effObj.GetComponent<HitEffectBase>();
                if (effect == null)
                {
                    Debug.LogError("Error: effect object: \"" + effObj.name + "\" doesn't have \"HitEffectBase\" script attached");
                    return null;
                }
                InstantiatedEffects.Add(effect);
            }
            else
            {
                // At the cap the front entry is recycled and moved to the end, giving round-robin
                // reuse: with a cap of 3 and all busy, [A, B, C] hands out A and becomes [B, C,
                // A].
                effect = InstantiatedEffects[0];
                InstantiatedEffects.RemoveAt(0);
                InstantiatedEffects.Add(effect);
            }
        }
        return effect;
    }
}
