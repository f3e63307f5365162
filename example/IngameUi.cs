// The start: the in-game prefabs the editor held (IngameUi): GuiManager's HUD, pause menu and effect
// panels, the kill labels, the joystick, the player's weapons and their projectiles with hit
// effects; the game's own components, named children and wiring, blank art.
using System;
using Assets.Scripts.Audio;
using Assets.Scripts;
using UnityEngine;
using static Parts;

public static class IngameUi
{
    /// <summary>
    /// Each call pairs a resource path with a builder lambda that returns a new root GameObject.
    /// The gun and projectile prefabs are handed off to Weapons and Projectiles at the end.
    /// </summary>
    public static void Register()
    {
        Prefab("UI/IngameUIprefab", Hud);
        Prefab("UI/EscMenuPrefab", () =>
        {
            // The menu root has no parent. Its Panel child holds both buttons.
            var menu = Node("EscMenu", null);
            var panel = Node("Panel", menu);
            // The key gives each button a label child. Resume uses ButtonBack, the same component
            // as the HUD's pause button.
            Button<ButtonBack>("Resume", panel, "Resume");
            Button<ButtonBackToMenu>("Menu", panel, "Menu");
            // The wigets array holds exactly one entry, the panel.
            Add<EscapePanel>(menu).wigets = new[] { panel };
            return menu;
        });
        Prefab("UI/SwitchWeaponsUIprefab", () =>
        {
            var ui = Node("SwitchWeaponsUI", null);
            var container = Add<WeaponsSwitchContainer>(ui);
            // The button prefab is looked up by the path that the builder just below registers.
            // Grid is an empty child transform.
            container.WeaponButtonPrefab = EngineHost.Prefab("UI/WeaponButton");
            container.Grid = Node("Grid", ui).transform;
            return ui;
        });
        Prefab("UI/WeaponButton", () =>
        {
            var button = Node("WeaponButton", null);
            // The collider gives the button a hit area. The icon sprite is a child, while the
            // collider and UIButtonMessage sit on the root.
            Add<BoxCollider>(button);
            Sprite<UISprite>("Icon", button, "");
            var message = Add<UIButtonMessage>(button);
            // The method to call is named by a plain string, so renaming the receiving method
            // breaks the link without a compile error.
            message.functionName = "WeaponClicked";
            return button;
        });
        Prefab("UI/EmpEffectPrefab", () =>
        {
            var emp = Node("EmpEffect", null);
            // The texture component is added to the same object as EmpEffect, not to a child.
            Add<EmpEffect>(emp).texture = Add<UITexture>(emp);
            return emp;
        });
        Prefab("UI/WarningEnagagePrefab", () =>
        {
            var warning = Node("WarningEngage", null);
            // The label child shows the "Warning" key and is the only reference WarningEngage
            // gets.
            Add<WarningEngage>(warning).label = Label("Label", warning, "Warning");
            return warning;
        });
        Prefab("UI/HighRankUnitUIPrefab", () =>
        {
            var mark = Node("HighRankUnit", null);
            // The sprite sits on the same object as its controller.
            Add<HighRankUnitSpriteControl>(mark).sprite = Add<UISprite>(mark);
            return mark;
        });
        Prefab("UI/NearDeathEffectPrefab", () =>
        {
            var nearDeath = Node("NearDeathEffect", null);
            var sprite = Add<NearDeathSprite>(nearDeath);
            sprite.texture = Add<UITexture>(nearDeath);
            // Red at zero alpha, so the sprite starts fully transparent.
            sprite.color = new Color(1, 0, 0, 0);
            return nearDeath;
        });
        Prefab("UI/SniperRiffleAim", () =>
        {
            var aim = Node("SniperRiffleAim", null);
            // The texture and the aim component share one object. No field links them here.
            Add<UITexture>(aim);
            Add<SniperRiffleAim>(aim);
            return aim;
        });
        Prefab("UI/CoolDownCompletePrefab", () =>
        {
            var cooldown = Node("CoolDownComplete", null);
            // The icon is kept in a field. The "Ready" label is not.
            Add<CooldownComplete>(cooldown).icon = Sprite<UISprite>("Icon", cooldown, "");
            Label("Label", cooldown, "Ready");
            return cooldown;
        });
        Prefab("Prefabs/UI/KillInfo", () =>
        {
            var info = Node("KillInfo", null);
            var labels = Add<KillInfoLabels>(info);
            labels.MoneyLabel = Label("Money", info, null);
            labels.ExpLabel = Label("Exp", info, null);
            return info;
        });
        Prefab("Prefabs/UI/Mobile/Joystick", () =>
        {
            var stick = Node("Joystick", null);
            Sprite<UISprite>("Background", stick, "joystick_bg");
            // Only the thumb's transform is handed over. The background sprite is left
            // unreferenced.
            Add<Joystick>(stick).Thumb = Sprite<UISprite>("Thumb", stick, "joystick_thumb").transform;
            return stick;
        });
        // Guns come before projectiles. Each gun's EffShoot is looked up by path, and the
        // projectile hit prefabs refer to each other by path.
        Weapons();
        Projectiles();
    }

    // The HUD: ammo, money, mission line, fps, radar, the touch buttons and the debug panel.
    private static GameObject Hud()
    {
        var hud = Node("IngameUI", null);
        // LabelAmmo, LabelMissionInfo and LabelFps are added onto the label nodes themselves.
        // AmmoSprite and ScoreLabel go on the HUD root and point at their children.
        Add<LabelAmmo>(Label("LabelAmmo", hud, null).gameObject);
        Add<AmmoSprite>(hud).sprite = Sprite<UISprite>("AmmoSprite", hud, "bullet");
        Add<ScoreLabel>(hud).label = Label("ScoreLabel", hud, null);
        Add<LabelMissionInfo>(Label("LabelMissionInfo", hud, null).gameObject);
        Add<LabelFps>(Label("LabelFps", hud, null).gameObject);
        var radar = Node("Radar", hud);
        // One Material instance is handed both to the radar's UITexture and to the Radar
        // component.
        var radarMaterial = new Material(Shader.Find("Unlit/Transparent"));
        Add<UITexture>(radar).material = radarMaterial;
        Add<Radar>(radar).radarMaterial = radarMaterial;
        // A null key means no label child, so these buttons have only a collider and a sprite.
        Button<ButtonFire>("ButtonFire", hud, null);
        Button<ButtonBack>("ButtonPause", hud, null);
        Button<ButtonAircraftSupport>("ButtonSupport", hud, null);
        Button<ButtonSwitchWeapons>("ButtonWeapons", hud, null);

        // The Debug node groups every debug control under one child of the HUD.
        var debug = Node("Debug", hud);
        Button<ButtonAddHelicopter>("ButtonAddHelicopter", debug, null);
        Button<ButtonAddShield>("ButtonAddShield", debug, null);
        // Camera shake strength is 0.5 and time is 1.
        var shake = Button<ButtonMkCameraShake>("ButtonMkCameraShake", debug, null);
        shake.amount = 0.5f;
        shake.time = 1f;
        // This node is built by hand rather than through Button, because Button returns only its
        // component and ButtonNeardeath needs the label reference. It gets no "button" sprite.
        var money = Node("ButtonNeardeath", debug);
        Add<BoxCollider>(money);
        var moneyLabel = Label("Label", money, null);
        Add<ButtonNeardeath>(money).label = moneyLabel;
        Button<ButtonNextWave>("ButtonNextWave", debug, null);
        Button<ButtonRemoveHelicopter>("ButtonRemoveHelicopter", debug, null);
        // The bundle id comes from Product for the Pack5000 pack.
        Button<buttonDebugTest>("buttonDebugTest", debug, null).budleId = Product.GetPackBundleId(PackName.Pack5000);
        // The checkbox is also built by hand, so chboxunlockall can receive the UICheckbox added
        // beside it.
        var unlock = Node("chboxunlockall", debug);
        Add<BoxCollider>(unlock);
        Label("Label", unlock, "UnlockAll");
        var box = Add<UICheckbox>(unlock);
        Add<chboxunlockall>(unlock).CheckBoxControl = box;
        var guiTest = Node("GuiTest", debug);
        // The empty array is a starting value. LevelScene.Build overwrites it with the ground and
        // grass transforms for every GuiTest under GuiManager.
        Add<GuiTest>(guiTest).RootGeometryTransforms = new Transform[0];
        // DbgObj gets the GuiTest GameObject itself, not the component.
        Button<ButtonDbgInfo>("ButtonDbgInfo", debug, null).DbgObj = guiTest;
        return hud;
    }

    // The player's guns, one prefab per PlayersWeapons for the level's WeaponManager: the model
    // with its animation clips, the muzzle point and flash, and the reload sounds.
    private static void Weapons()
    {
        // All guns share this muzzle flash, a single non-looping burst lasting 0.1.
        Prefab("Weapons/EffShoot", () =>
        {
            var flash = Node("EffShoot", null);
            var particles = Add<ParticleSystem>(flash);
            particles.duration = 0.1f;
            particles.loop = false;
            return flash;
        });
        // The paths are "Weapons/" plus the enum name. LevelScene loads them back in the same enum
        // order.
        foreach (PlayersWeapons w in Enum.GetValues(typeof(PlayersWeapons)))
        {
            // Since C# 5 a foreach variable is fresh on each pass, so each lambda keeps its own w.
            Prefab("Weapons/" + w, () =>
            {
                var root = Node(w.ToString(), null);
                // The type is resolved by an assembly-qualified name. For example, GaussianGun
                // needs a type "WeaponGaussianGun" in the Game assembly that derives from Weapon,
                // or the cast fails.
                var weapon = (Weapon)root.AddComponent(Type.GetType("Weapon" + w + ", Game"));
                weapon.GunModel = Node("Model", root);
                weapon.GunModel.layer = 8;
                Add<Renderer>(weapon.GunModel);
                var animation = Add<Animation>(weapon.GunModel);
                // Clips must be started explicitly.
                animation.playAutomatically = false;
                foreach (string clip in new[] { "rotate", "start_shooting", "shooting", "end_shooting", "uninstall", "install", "reload" })
                {
                    // Every clip is 0.3 long except "shooting", which is 0.1. Each is registered
                    // under its own name.
                    animation.AddClip(new AnimationClip { name = clip, length = clip == "shooting" ? 0.1f : 0.3f }, clip);
                }
                // The muzzle point sits 1.5 ahead on the root's local z axis.
                weapon.ShootEffectPoint = Node("ShootPoint", root).transform;
                weapon.ShootEffectPoint.localPosition = new Vector3(0, 0, 1.5f);
                weapon.EffShoot = EngineHost.Prefab("Weapons/EffShoot");
                var audio = Add<WeaponAudio>(root);
                // GaussianGun gives "ReloadGaussian_", IWS2000 gives "ReloadRPK_", and any other
                // gun gives "Reload" plus its enum name plus "_".
                string prefix = "Reload" + (w == PlayersWeapons.GaussianGun ? "Gaussian" : w == PlayersWeapons.IWS2000 ? "RPK" : w.ToString()) + "_";
                // The matching AudioEvent values keep the order Enum.GetValues returns. If none
                // match, both arrays are empty and the loop below does nothing.
                var events = Array.FindAll((AudioEvent[])Enum.GetValues(typeof(AudioEvent)), e => e.ToString().StartsWith(prefix));
                audio.ReloadEvents = events;
                audio.ReloadEventPoints = new float[events.Length];
                for (int i = 0; i < events.Length; i++)
                {
                    // The cast makes this float division, so the points spread evenly from 0 up to
                    // just under 1. With 4 events they are 0, 0.25, 0.5 and 0.75.
                    audio.ReloadEventPoints[i] = (float)i / events.Length;
                }
                return root;
            });
        }
    }

    // Player projectiles (ProjectileHelper's paths). The game has no own class for rails, rockets
    // and shells: the nearest ones fly them (Bullet, FShells).
    private static void Projectiles()
    {
        Prefab("Prefabs/Effects/TurretExplosion", () =>
        {
            var explosion = Node("TurretExplosion", null);
            // This explosion lasts 2. LevelScene uses it as the turret's DieEffect.
            Add<ParticleSystem>(explosion).duration = 2;
            return explosion;
        });
        // Ground, unit and shield hits share one HitEffectBase setup with duration 0.5.
        Prefab("Prefabs/WeaponsProjectiles/Hits/Ground", () => Effect<HitEffectBase>("HitGround", 0.5f));
        Prefab("Prefabs/WeaponsProjectiles/Hits/Unit", () => Effect<HitEffectBase>("HitUnit", 0.5f));
        Prefab("Prefabs/WeaponsProjectiles/Hits/Shield", () => Effect<HitEffectBase>("HitShield", 0.5f));
        Prefab("Prefabs/WeaponsProjectiles/Hits/FShells", () =>
        {
            var hit = Effect<FShellsHitEffect>("HitFShells", 1);
            // FShells hits get a sphere of radius 5, and artillery hits one of radius 8.
            Add<SphereCollider>(hit).radius = 5;
            return hit;
        });
        Prefab("Prefabs/WeaponsProjectiles/Hits/Artillery", () =>
        {
            var hit = Effect<PlayerArtilleryHitEffect>("HitArtillery", 1);
            Add<SphereCollider>(hit).radius = 8;
            return hit;
        });
        Prefab("Prefabs/WeaponsProjectiles/Hits/Ray", () =>
        {
            var hit = Effect<RayHitEffect>("HitRay", 0.5f);
            var plane = Node("HitPlane", hit);
            // The hit plane gets an empty mesh. GetComponent is needed because Effect returns the
            // GameObject.
            Add<MeshFilter>(plane).sharedMesh = new Mesh();
            hit.GetComponent<RayHitEffect>().hitPlaneTransform = plane.transform;
            return hit;
        });
        // Bullet, rail and shell differ only in name. All three fly as Bullet and use the Ground
        // and Unit hits.
        Prefab("Prefabs/WeaponsProjectiles/BulletPrefab", () => Projectile<Bullet>("Bullet", "Unit"));
        Prefab("Prefabs/WeaponsProjectiles/RailPrefab", () => Projectile<Bullet>("Rail", "Unit"));
        Prefab("Prefabs/WeaponsProjectiles/ShellPrefab", () => Projectile<Bullet>("Shell", "Unit"));
        Prefab("Prefabs/WeaponsProjectiles/FShellsPrefab", () => Projectile<FShells>("FShells", "FShells"));
        // Rockets fly as FShells but hit with the artillery effect.
        Prefab("Prefabs/WeaponsProjectiles/RocketPrefab", () => Projectile<FShells>("Rocket", "Artillery"));
        Prefab("Prefabs/WeaponsProjectiles/RayPrefab", () =>
        {
            var ray = Projectile<LaserRay>("Ray", "Ray");
            // The ray's own mesh starts empty.
            Add<MeshFilter>(ray).sharedMesh = new Mesh();
            return ray;
        });
    }

    /// <summary>
    /// With unitHit "Unit", ground hits use Hits/Ground and unit hits use Hits/Unit. Any other
    /// value, for example "Artillery", sends both to Hits/Artillery. Shield hits always use
    /// Hits/Shield, and ProjectileHitWater is left unset.
    /// </summary>
    private static GameObject Projectile<T>(string name, string unitHit) where T : ProjectileBase
    {
        var go = Node(name, null);
        Add<Renderer>(go);
        var projectile = Add<T>(go);
        projectile.RegisterEffects = true;
        projectile.HitEffects = new ProjectileHitEffects
        {
            ProjectileHitGround = EngineHost.Prefab(unitHit == "Unit" ? "Prefabs/WeaponsProjectiles/Hits/Ground" : "Prefabs/WeaponsProjectiles/Hits/" + unitHit),
            ProjectileHitUnit = EngineHost.Prefab("Prefabs/WeaponsProjectiles/Hits/" + unitHit),
            ProjectileHitShield = EngineHost.Prefab("Prefabs/WeaponsProjectiles/Hits/Shield"),
            MaxAllowedEffects = 10,
        };
        return go;
    }

    // A button with a collider, a sprite and, with a key, a label; T takes its clicks.
    private static T Button<T>(string name, GameObject parent, string key) where T : Component
    {
        // T is added last, after the collider, sprite and optional label already exist. Only T is
        // returned, so callers cannot reach the label.
        var go = Node(name, parent);
        Add<BoxCollider>(go);
        Add<UISprite>(go).spriteName = "button";
        if (key != null)
        {
            Label("Label", go, key);
        }
        return Add<T>(go);
    }
}
