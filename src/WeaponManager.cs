/*
 * A singleton that pools projectiles per player weapon type and preloads one inactive Weapon per
 * prefab under itself. It hands out unique weapon ids that are saved through ProfileManager, and
 * it switches the turret's weapon by cycling through the current profile's list. Awake runs Init,
 * which destroys any second copy, resets the pools and preloaded weapons, restores the last id and
 * registers the manager. PreLoadWeapons needs Instance to be set, and SetWeapon only shows weapons
 * that were preloaded. The pools and the cycling index are static, so they outlive a single
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponManager : UnityBehaviour
{
    public static WeaponManager Instance { get; private set; }
    public List<GameObject> WeaponsPrefabs = new List<GameObject>();

    /// <summary>
    /// Shared across instances and scenes; it indexes Profile.Current.Weapons, and each step brings
    /// it back inside that list when the list has changed.
    /// </summary>
    static int WeaponsIndexer = 0;

    static Dictionary<PlayersWeapons, Weapon> PreLoadedWeapons = new Dictionary<PlayersWeapons, Weapon>();
    /// <summary>
    /// This cap applies to each weapon type that has no entry in MaximumAllowedGameObjects.
    /// </summary>
    static int MaximumAllowedProjectilesDefault = 100;
    static Dictionary<PlayersWeapons, int> MaximumAllowedGameObjects = new Dictionary<PlayersWeapons, int>();

    static Dictionary<PlayersWeapons, List<ProjectileBase>> ProjectilesByWeapon
        = new Dictionary<PlayersWeapons, List<ProjectileBase>>();

    static int lastUniqueWeaponId = 0;
    /// <summary>
    /// Each read increments and saves the counter, so reading it twice uses up two ids.
    /// </summary>
    public static int NextUniqueWeaponId
    {
        get
        {
            lastUniqueWeaponId++;

            ProfileManager.SetLastWeaponUniqueId(lastUniqueWeaponId);
            return lastUniqueWeaponId;
        }
    }

    /// <summary>
    /// Reuses an inactive pooled projectile if there is one. Otherwise it creates a new one while
    /// the pool is under its cap, and once the cap is reached it recycles the projectile at the
    /// front of the pool.
    /// </summary>
    public static ProjectileBase Shoot(Weapon weapon, Vector3 from, Vector3 direction, GameObject projectilePrefab, float projectileDamage, float projectileSpeed)
    {
        if (ProjectilesByWeapon.ContainsKey(weapon.WeaponType) == true)
        {
            int currentMaximum = MaximumAllowedProjectilesDefault;
            if (MaximumAllowedGameObjects.ContainsKey(weapon.WeaponType))
                currentMaximum = MaximumAllowedGameObjects[weapon.WeaponType];

            List<ProjectileBase> list = ProjectilesByWeapon[weapon.WeaponType];
            foreach (var projectile in list)
            {
                // The first inactive entry in list order is taken and re-initialised for this
                // shot.
                if (projectile.IsActive == false)
                {
                    projectile.Init(weapon, from, direction, projectileSpeed, projectileDamage);
                    return projectile;
                }

            }
            // For example, with a cap of 100 and 100 active projectiles, this check fails and the
            // front projectile is recycled.
            if (list.Count < currentMaximum)
            {
                ProjectileBase newProjectile = ((GameObject)GameObject.Instantiate(projectilePrefab)).GetComponent<ProjectileBase>();
                if (newProjectile == null)
                {
                    Debug.LogError("Error: Incorrect projectile prefab, there is no ProjectileBaseComponent attached");
                    return null;
                }
                newProjectile.Init(weapon, from, direction, projectileSpeed, projectileDamage);
                list.Add(newProjectile);
                return newProjectile;
            }

            // The front entry is moved to the back and fired again. It is added before it is
            // removed, so the count returns to the cap and the back of the list holds the
            // projectile just fired.
            list[0].CheckInfiniteHit();
            list.Add(list[0]);
            list[list.Count - 1].Init(weapon, from, direction, projectileSpeed, projectileDamage);
            list.RemoveAt(0);
            return list[list.Count - 1];
        }
        // The first shot of a type creates its pool. If the prefab lacks the component, the pool
        // stays empty, and the next shot takes the creation path above.
        ProjectilesByWeapon.Add(weapon.WeaponType, new List<ProjectileBase>());
        {
            ProjectileBase newProjectile = ((GameObject)GameObject.Instantiate(projectilePrefab)).GetComponent<ProjectileBase>();
            if (newProjectile == null)
            {
                Debug.LogError("Error: Incorrect projectile prefab, there is no ProjectileBaseComponent attached");
                return null;
            }
            newProjectile.Init(weapon, from, direction, projectileSpeed, projectileDamage);
            ProjectilesByWeapon[weapon.WeaponType].Add(newProjectile);
            return newProjectile;
        }
    }

    public static void PreLoadWeapons()
    {
        if (Instance != null)
        {
            // Preloading happens only while the dictionary is empty, so repeated calls keep the
            // existing weapons.
            if (PreLoadedWeapons == null
                || PreLoadedWeapons.Count == 0)
            {
                PreLoadedWeapons = new Dictionary<PlayersWeapons, Weapon>();

                foreach (var weapon in Instance.WeaponsPrefabs)
                {
                    GameObject weaponObject = (GameObject)GameObject.Instantiate(weapon);
                    weaponObject.transform.parent = Instance.Transform;
                    Weapon w = weaponObject.GetComponent<Weapon>();


                    // Each weapon is instantiated as a child of the manager and left inactive.
                    Active(weaponObject, false);

                    // Prefabs must have distinct WeaponType values, because Add throws when a key
                    // is duplicated.
                    PreLoadedWeapons.Add(w.WeaponType, w);

                    // In campaign mode weapons are not initialised here; InitAllWeapons or
                    // ReInitWeapon do that.
                    if (MissionManager.IsCampaign == false)
                        w.Init();
                }
            }
        }
        else
            Debug.LogError("Error: Weapon manager PreLoadWeapons() called without weapon manager initialization, maybe weaponmanagerobject doesn't exist in scene");
    }

    public static void InitAllWeapons()
    {
        if (PreLoadedWeapons != null)
        {
            foreach (var weapon in PreLoadedWeapons.Values)
            {
                weapon.Init();
            }
        }
    }

    public static void ReInitWeapon(PlayersWeapons weaponType)
    {
        if (Instance != null)
        {
            if (PreLoadedWeapons != null
                && PreLoadedWeapons.ContainsKey(weaponType))
            {
                PreLoadedWeapons[weaponType].Init();
            }
        }
    }

    public static void NextWeapon()
    {
        if (Profile.Current.Weapons.Count > 0)
        {
            WeaponsIndexer++;

            // For example, with 3 weapons, index 2 wraps to 0.
            if (WeaponsIndexer >= Profile.Current.Weapons.Count)
                WeaponsIndexer = 0;

            SetWeapon(Profile.Current.Weapons[WeaponsIndexer]);
        }
    }

    public static void PreviousWeapon()
    {
        if (Profile.Current.Weapons.Count > 0)
        {
            WeaponsIndexer--;

            // This also catches an index left past the end after the list shrank and moves it to
            // the last weapon. For example, with 3 weapons, index 0 goes to 2.
            if (WeaponsIndexer < 0 || WeaponsIndexer >= Profile.Current.Weapons.Count)
                WeaponsIndexer = Profile.Current.Weapons.Count - 1;

            SetWeapon(Profile.Current.Weapons[WeaponsIndexer]);
        }
    }

    public static void SetWeapon(PlayersWeapons weaponType)
    {
        // The fallback shows the profile's first weapon without the achievement hook, which
        // requires the list to hold at least one weapon.
        if (Profile.Current.HasWeapon(weaponType, MissionManager.IsCampaign))
        {
            ShowWeapon(weaponType);
            AchievementHelper.OnChangeWeapon();
        }
        else
        {
            ShowWeapon(Profile.Current.Weapons[0]);
        }
    }


    void Init(bool force = false)
    {
        // A second manager destroys its own object and keeps the existing Instance.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        if (Instance != null
            && force == true)
        {
            Destroy(Instance.gameObject);
        }

        // Pools and preloaded weapons start empty for each new instance, while WeaponsIndexer
        // keeps its value.
        ProjectilesByWeapon = new Dictionary<PlayersWeapons, List<ProjectileBase>>();

        // The id counter resumes from the saved value, so ids keep increasing between sessions.
        lastUniqueWeaponId = ProfileManager.GetLastWeaponUniqueId();
        PreLoadedWeapons = new Dictionary<PlayersWeapons, Weapon>();
        Instance = this;
        GameContent.RegisterManager(Instance);


        GroundUnitWeaponHelper.Init();
    }

    void Awake()
    {
        Init(false);
    }

    void Update()
    {

    }

    static void ShowWeapon(PlayersWeapons weapon)
    {
        // For a type that was not preloaded, only the type is logged and the turret is not
        // switched.
        if (PreLoadedWeapons.ContainsKey(weapon) == false)
        {
            Debug.LogError(weapon);
        }
        else
            TurretHelper.SelectedTurret.WeaponSwitch(PreLoadedWeapons[weapon].transform);
    }
}
