// The start: prefabs and scene parts the editor held (LevelWorld): enemy units, their projectiles,
// the support strikes, the stage result screens, and the mission part of a level scene.
using System;
using UnityEngine;
using static Parts;

/// <summary>
/// Registers enemy, strike and result-screen prefabs by path, and builds a level's mission objects.
/// </summary>
public static class LevelWorld
{
    public static void Register()
    {
        Unit<InfantryGroundUnit>("infantry", UnitName.Soldier, RouteType.Slow, 8, GroundUnitsWeapons.m16);
        Unit<EngineerGroundUnit>("Engineer", UnitName.Engineer, RouteType.Slow, 8, GroundUnitsWeapons.m16);
        Unit<HummerGroundUnit>("hummer", UnitName.Hummer, RouteType.Fast, 40, GroundUnitsWeapons.BrauningM2);
        Unit<LPTV7GroundUnit>("LPTV7", UnitName.LPTV7, RouteType.Middle, 30, GroundUnitsWeapons.BrauningM2);
        Unit<AbramsGroundUnit>("Abrams", UnitName.Abrams, RouteType.Slow, 20, GroundUnitsWeapons.m256);
        Unit<M109GroundUnit>("M109", UnitName.M109, RouteType.Slow, 15, GroundUnitsWeapons.m126);
        Unit<DestroyerGroundUnit>("destroyer", UnitName.Destroyer, RouteType.Middle, 25, GroundUnitsWeapons.UUR);
        Unit<GepardGroundUnit>("Gepard", UnitName.Gepard, RouteType.Middle, 25, GroundUnitsWeapons.m134Minigun);
        // GIANT is the only unit given two weapons. Each one adds its own GroundUnitWeapon and
        // tower.
        Unit<GiantGroundUnit>("GIANT", UnitName.Giant, RouteType.Any, 10, GroundUnitsWeapons.m256, GroundUnitsWeapons.UUR);
        EngineHost.RegisterPrefab("Prefabs/Helicopters/Apache", Apache);
        EngineHost.RegisterPrefab("Prefabs/Jammer", Jammer);

        EngineHost.RegisterPrefab("prefabs/GroundUnitsWeapons/GroundUnitProjectile", () =>
        {
            var p = Node("GroundUnitProjectile", null).AddComponent<GroundUnitWeaponProjectile>();
            // Model returns the node it was given, so .transform can follow directly.
            p.bulletTrans = Model(Node("Bullet", p.gameObject)).transform;
            p.smokeTrans = Model(Node("Smoke", p.gameObject)).transform;
            p.effSmokeDuration = 0.2f;
            p.effShotDuration = 0.1f;
            return p.gameObject;
        });
        EngineHost.RegisterPrefab("prefabs/GroundUnitsWeapons/GroundUnitArtilleryProjectile", () => Effect<GroundUnitArtilleryProjectile>("GroundUnitArtilleryProjectile", 1));
        EngineHost.RegisterPrefab("prefabs/GroundUnitsWeapons/GroundUnitRocket", () =>
        {
            var p = Node("GroundUnitRocket", null).AddComponent<GroundUnitRocket>();
            p.HDTail = Node("HDTail", p.gameObject).AddComponent<ParticleSystem>();
            p.LDTail = Node("LDTail", p.gameObject).AddComponent<TrailRenderer>();
            return p.gameObject;
        });
        EngineHost.RegisterPrefab("prefabs/GroundUnitsWeapons/GroundUnitTankProjectile", () =>
        {
            // Effect returns the GameObject, so the component is fetched to set its trail. The
            // trail lasts 0.3.
            var p = Effect<GroundUnitM126Projectile>("GroundUnitTankProjectile", 1).GetComponent<GroundUnitM126Projectile>();
            p.ProjectileLine = p.gameObject.AddComponent<TrailRenderer>();
            p.ProjectileLine.time = 0.3f;
            return p.gameObject;
        });

        // Every strike uses layer 0 except Mine, which uses ExplodableHitBoxes.
        Strike<AircraftWeaponArtillery>(AircraftSupportWeaponType.Artillery, 0, (s, go) =>
        {
            // A single blast object of radius 15 serves as the ground, unit and water hit.
            s.HitEffects = HitEffects(Blast<PlayerArtilleryHitEffect>(15));
            for (int i = 0; i < 6; i++)
            {
                Model(Node("Shell" + i, go));
            }
        });
        Strike<AircraftWeaponRockets>(AircraftSupportWeaponType.Rockets, 0, (s, go) =>
        {
            // Radius 0 skips the sphere, leaving a plain hit effect.
            s.HitEffects = HitEffects(Blast<HitEffectBase>(0));
            s.rocketSpeed = 80;
            for (int i = 0; i < 4; i++)
            {
                var rocket = Node("Rocket" + i, go);
                Node("HD", rocket).AddComponent<ParticleSystem>();
                Node("LD", rocket).AddComponent<TrailRenderer>();
            }
        });
        Strike<AircraftWeaponLaserbeam>(AircraftSupportWeaponType.LaserBeam, 0, (s, go) =>
        {
            s.BeamObject = Model(Node("Beam", go));
            s.BeamObject.renderer.sharedMaterial = new Material(Shader.Find("Particles/Additive"));
            // The trigger box is centred 200 ahead and is 400 long, so it spans z = 0 to 400 in a
            // 20 by 20 cross-section.
            Box(go, new Vector3(0, 0, 200), new Vector3(20, 20, 400), true);
        });
        Strike<AircraftWeaponEMP>(AircraftSupportWeaponType.EMP, 0, (s, go) => { });
        Strike<AircraftWeaponMine>(AircraftSupportWeaponType.Mine, (int)Assets.Scripts.Utils.Layer.ExplodableHitBoxes, (s, go) =>
        {
            s.HitEffects = HitEffects(Blast<PlayerArtilleryHitEffect>(15));
            // Sphere always makes a trigger, here of radius 1.5.
            Sphere(go, Vector3.zero, 1.5f);
            go.AddComponent<Explodable>();
        });
        Strike<AircraftWeaponTurret>(AircraftSupportWeaponType.TurretSupport, 0, (s, go) =>
        {
            s.HitEffects = HitEffects(Blast<HitEffectBase>(0));
            s.towerOfTurret = Model(Node("Tower", go)).transform;
            Sphere(go, new Vector3(0, 0.5f, 0), 0.9f);
            // The support turret gets 300 hit points.
            go.AddComponent<ObjectiveForEnemy>().MaxHitPoints = 300;
            var weapon = go.AddComponent<SupportWeapon>();
            weapon.InstalledWeapon = GroundUnitsWeapons.BrauningM2;
            // The third argument places the shot point relative to the tower.
            weapon.ShotEffPoint = Node("ShotPoint", s.towerOfTurret.gameObject, new Vector3(0, 1, 1)).transform;
            s.activeTargetWeapon = weapon;
            // The ammo indicator has no parent and is reached only through ammoIndicatorPrefab.
            var ammo = Node("AmmoTime", null).AddComponent<SupportTurretAmmoTime>();
            ammo.fg = Node("Fill", ammo.gameObject).AddComponent<UIFilledSprite>();
            ammo.fg.spriteName = "ammo_time";
            s.ammoIndicatorPrefab = ammo.gameObject;
        });

        EngineHost.RegisterPrefab("UI/StageCompletePrefab", StageCompleteScreen);
        EngineHost.RegisterPrefab("UI/StageFailedPrefab", () =>
        {
            var screen = Node("StageFailedPrefab", null).AddComponent<StageFailed>();
            // The title text comes from the "Stage_failed" key.
            Node("Title", screen.gameObject).AddComponent<UILabel>().gameObject.AddComponent<UILocalize>().key = "Stage_failed";
            return screen.gameObject;
        });
        EngineHost.RegisterPrefab("UI/AircraftWeaponsUIprefab", AircraftWeaponsUi);
    }

    /// <summary>
    /// The mission part of a level scene: a minor target, the spawn points and the
    /// MissionManager with the level's routes and the missions.
    /// </summary>
    public static void Build(Level level)
    {
        var depot = Node("Depot", null).AddComponent<ObjectiveForEnemy>();
        // The depot stands at x = 150, z = 250 with 300 hit points.
        depot.transform.position = new Vector3(150, 0, 250);
        depot.MaxHitPoints = 300;
        depot.DestroyObjectAfterExlode = true;

        MissionManager missions = AddMissionManager(level);
        // Enemies spawn around z = 500, with Left and Right 150 to each side. Helicopter spots are
        // 200 to each side, 80 up, at z = 600. The endpoint is at z = 120.
        missions.EnemyRespawnObject = Node("EnemyRespawn", null, new Vector3(0, 0, 500));
        Node("Left", missions.EnemyRespawnObject, new Vector3(-150, 0, 0));
        Node("Right", missions.EnemyRespawnObject, new Vector3(150, 0, 0));
        missions.HelicoptersPositionPrefab = Node("HelicoptersPositions", null);
        Node("Left", missions.HelicoptersPositionPrefab, new Vector3(-200, 80, 600));
        Node("Right", missions.HelicoptersPositionPrefab, new Vector3(200, 80, 600));
        missions.EnemyEndpointTarget = Node("EnemyEndpoint", null, new Vector3(0, 0, 120));
        missions.groundObjectsParent = Node("GroundObjects", null).transform;
        missions.triggersParent = Node("Triggers", null).transform;
    }

    /// <summary>
    /// A MissionManager with the missions and the routes of a level; the menu's reads the stage
    /// lists.
    /// </summary>
    public static MissionManager AddMissionManager(Level routes)
    {
        var missions = Node("MissionManager", null).AddComponent<MissionManager>();
        // Level0, for example, loads "Missions/Routes_Level0". The missions asset is the same for
        // every level.
        missions.RoutesAsset = (TextAsset)Resources.Load("Missions/Routes_" + routes);
        missions.LevelMissionInfoAsset = (TextAsset)Resources.Load("Missions/Missions");
        return missions;
    }

    /// <summary>
    /// For example, "hummer" is registered at "Prefabs/GroundUnits/hummer". The box is 3 tall and
    /// centred at y = 1.5, so it spans y = 0 to 3.
    /// </summary>
    static void Unit<T>(string name, UnitName type, RouteType route, float speed, params GroundUnitsWeapons[] weapons) where T : GroundUnitBase
    {
        EngineHost.RegisterPrefab("Prefabs/GroundUnits/" + name, () =>
        {
            var go = Node(name, null);
            go.layer = (int)Assets.Scripts.Utils.Layer.GroundUnitHitBoxes;
            Box(go, new Vector3(0, 1.5f, 0), new Vector3(4, 3, 6), false);
            // The body that lets a unit set off trigger zones, mines, beams and support turrets.
            go.AddComponent<Rigidbody>();
            var unit = go.AddComponent<T>();
            unit.UnitType = type;
            var model = Node("LOD0", go);
            model.AddComponent<Renderer>();
            // All clips share length 1, and the unit has exactly one model.
            Clips(model, "idle", "move", "walking", "start_walking", "end_walking", "death_1", "death_2", "death_MEGA");
            unit.GroundUnitModels = new[] { model };
            // Each unit prefab builds its own DieEffect object.
            unit.DieEffect = Effect<ExplosionEffect>("DieEffect", 1);
            var movement = go.AddComponent<GroundUnitMovement>();
            movement.RouteType = route;
            movement.Speed = speed;
            foreach (GroundUnitsWeapons w in weapons)
            {
                Weapon(go, model, w);
            }
            return go;
        });
    }

    static GameObject Apache()
    {
        var go = Node("Apache", null);
        go.layer = (int)Assets.Scripts.Utils.Layer.HelicopterHitBoxes;
        // The Apache's weapons and clips go on the root itself, because the root doubles as the
        // model.
        Box(go, Vector3.zero, new Vector3(4, 3, 12), false);
        var heli = go.AddComponent<Helicopter>();
        heli.UnitType = UnitName.Apache;
        heli.HelicopterExplosion = Effect<ExplosionEffect>("HelicopterExplosion", 1);
        go.AddComponent<HelicopterAI>();
        Weapon(go, go, GroundUnitsWeapons.UUR);
        Weapon(go, go, GroundUnitsWeapons.m134Minigun);
        Clips(go, "death_MEGA", "death_1", "death_2");
        Node("DeathEffect", go).AddComponent<ParticleSystem>();
        return go;
    }

    static GameObject Jammer()
    {
        var go = Node("Jammer", null);
        go.layer = (int)Assets.Scripts.Utils.Layer.JammerHitBoxes;
        Box(go, new Vector3(0, 3, 0), new Vector3(6, 6, 6), false);
        // The method named Jammer hides the type inside this class, so global:: is needed to reach
        // the component type.
        var jammer = go.AddComponent<global::Jammer>();
        jammer.JammerObject = Node("Model", go);
        jammer.JammerObject.AddComponent<Renderer>();
        Clips(jammer.JammerObject, "build_stage1", "build_stage2", "build_stage3");
        jammer.DieEffectPrfab = Effect<ExplosionEffect>("JammerExplosion", 1);
        return go;
    }

    /// <summary>
    /// A unit's weapon with its tower, muzzle and shot point on the model.
    /// </summary>
    static void Weapon(GameObject unit, GameObject model, GroundUnitsWeapons type)
    {
        var weapon = unit.AddComponent<GroundUnitWeapon>();
        weapon.InstalledWeapon = type;
        // The tower stands 2 up, and the shot point sits 3 ahead of the muzzle. Each LOD array
        // holds exactly one transform.
        var tower = Node("Tower" + type, model, new Vector3(0, 2, 0));
        var muzzle = Node("Muzzle", tower);
        weapon.TowerOfWeaponLODTransforms = new[] { tower.transform };
        weapon.MuzzleOfWeaponLODSTransforms = new[] { muzzle.transform };
        weapon.ShotEffectLODPoints = new[] { Node("ShotPoint", muzzle, new Vector3(0, 0, 3)).transform };
    }

    static void Strike<T>(AircraftSupportWeaponType type, int layer, Action<T, GameObject> parts) where T : AircraftSupportWeapon
    {
        // Rockets, for example, becomes "Prefabs/AircraftSupport/Rockets". parts runs after Type
        // and RegisterEffects are set.
        EngineHost.RegisterPrefab("Prefabs/AircraftSupport/" + type, () =>
        {
            var go = Node(type.ToString(), null);
            go.layer = layer;
            var strike = go.AddComponent<T>();
            strike.Type = type;
            strike.RegisterEffects = true;
            parts(strike, go);
            return go;
        });
    }

    static ProjectileHitEffects HitEffects(GameObject effect)
    {
        // One object covers ground, unit and water hits. Shield hits are left unset.
        return new ProjectileHitEffects { ProjectileHitGround = effect, ProjectileHitUnit = effect, ProjectileHitWater = effect, MaxAllowedEffects = 10 };
    }

    /// <summary>
    /// A hit effect; with a radius, a sphere of that size (the artillery and mine blasts).
    /// </summary>
    static GameObject Blast<T>(float radius) where T : HitEffectBase
    {
        var go = Node("Blast", null);
        if (radius > 0)
        {
            Sphere(go, Vector3.zero, radius);
        }
        // The prepared node is passed to Effect together with the name and the value 1.
        return Effect<T>("Blast", 1, go);
    }

    static GameObject StageCompleteScreen()
    {
        var screen = Node("StageCompletePrefab", null).AddComponent<StageComplete>();
        var go = screen.gameObject;
        Node("Title", go).AddComponent<UILabel>().gameObject.AddComponent<UILocalize>().key = "Stage_complete";
        screen.NamesLabel = Node("Names", go).AddComponent<UILabel>();
        screen.ValuesLabel = Node("Values", go).AddComponent<UILabel>();
        screen.bonusesTransform = Node("Bonuses", go).AddComponent<UIGrid>().transform;
        // The bonus template has no parent and is reached only through bonusesInfoPrefab.
        var bonus = Node("StageBonus", null).AddComponent<StageBonusDetailedInfo>();
        bonus.starSprite = Node("Star", bonus.gameObject).AddComponent<UISlicedSprite>();
        bonus.nameStarSpriteFull = Node("Full", bonus.gameObject).AddComponent<UISlicedSprite>();
        bonus.nameStarSpriteFull.spriteName = "star_full";
        bonus.nameStarSpriteEmpty = Node("Empty", bonus.gameObject).AddComponent<UISlicedSprite>();
        bonus.nameStarSpriteEmpty.spriteName = "star_empty";
        // Both star name sprites start inactive.
        bonus.nameStarSpriteFull.gameObject.SetActive(false);
        bonus.nameStarSpriteEmpty.gameObject.SetActive(false);
        bonus.Description = Node("Description", bonus.gameObject).AddComponent<UILabel>().gameObject.AddComponent<UILocalize>();
        screen.bonusesInfoPrefab = bonus.gameObject;
        var next = Node("Next", go);
        Button(next, go, "Next");
        Node("Label", next).AddComponent<UILabel>().gameObject.AddComponent<UILocalize>().key = "Continue";
        return go;
    }

    static GameObject AircraftWeaponsUi()
    {
        var container = Node("AircraftWeaponsUIprefab", null).AddComponent<AircraftSelectContainer>();
        var types = (AircraftSupportWeaponType[])Enum.GetValues(typeof(AircraftSupportWeaponType));
        container.Buttons = new CooldownControl[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            // Buttons step 100 apart from x = -250 at y = -300, so index 2 sits at x = -50.
            // Buttons keeps the enum order.
            var button = Node(types[i].ToString(), container.gameObject, new Vector3(-250 + 100 * i, -300, 0));
            button.AddComponent<UISprite>().spriteName = AircraftSupportHelper.GetIngameSupportSpriteName(types[i]);
            var cooldown = button.AddComponent<CooldownControl>();
            cooldown.WeaponType = types[i];
            cooldown.fs = Node("Cooldown", button).AddComponent<UIFilledSprite>();
            cooldown.fs.spriteName = "cooldown";
            Button(button, container.gameObject, "OnSupportClick");
            container.Buttons[i] = cooldown;
        }
        return container.gameObject;
    }

    static void Clips(GameObject go, params string[] names)
    {
        var animation = go.AddComponent<Animation>();
        foreach (string name in names)
        {
            // One Animation is added per call, and every clip gets length 1.
            animation.AddClip(new AnimationClip { name = name, length = 1 }, name);
        }
    }

    static GameObject Model(GameObject go)
    {
        go.AddComponent<MeshFilter>().sharedMesh = new Mesh();
        go.AddComponent<Renderer>();
        return go;
    }

    static void Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
    }

    static void Sphere(GameObject go, Vector3 center, float radius)
    {
        var sphere = go.AddComponent<SphereCollider>();
        sphere.center = center;
        sphere.radius = radius;
        // Unlike Box, Sphere always makes a trigger.
        sphere.isTrigger = true;
    }
}
