/*
 * Runs the game frame by frame through xUnit tests that press keys, hold mouse buttons, place
 * touches and click UI objects, then check turret, weapon, profile, UI and camera state. Each test
 * enters play through StartLevel, or through TestGame.Start and then Enter, and reads the selected
 * turret's current weapon once play has begun. Key, Fire and Click each run a frame after
 * releasing their input, so the next assertion sees the state after the input was handled. Tests
 * share state through static game objects such as Profile.Current, TurretHelper, MissionManager
 * and GameStateManager.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TurretTests
{
    // Starts the game, loads Level0's first survival stage as its briefing's Play button does and
    // starts play with a key; the profile's first weapon is installed by then.
    private static Weapon StartLevel(params PlayersWeapons[] weapons)
    {
        TestGame.Start();
        return Enter(weapons);
    }

    /// <summary>
    /// Loads and starts the stage without restarting the game, so a test can change the platform
    /// first or enter again after going back to level 0.
    /// </summary>
    private static Weapon Enter(params PlayersWeapons[] weapons)
    {
        TestGame.Play(ready: () =>
        {
            foreach (var w in weapons)
            {
                // Weapons are added in the ready callback, so they are in the profile before the
                // 21 frames run.
                Profile.Current.AddWeapon(w, 0);
            }
        }, frames: 21, start: false);
        // With no extra weapons this is the profile's first weapon, which later tests expect to be
        // RPK.
        return TurretHelper.SelectedTurret.CurrentWeapon;
    }

    /// <summary>
    /// One frame with the key down and one with it up, so input code sees both the press and the
    /// release.
    /// </summary>
    private static void Key(KeyCode key)
    {
        EngineHost.SetKey(key, true);
        EngineHost.RunFrames(1);
        EngineHost.SetKey(key, false);
        EngineHost.RunFrames(1);
    }

    /// <summary>
    /// Mouse button 0 is held for the given number of frames, then one more frame runs so that
    /// firing has stopped before the caller reads the ammo count.
    /// </summary>
    private static void Fire(int frames)
    {
        EngineHost.SetMouseButton(0, true);
        EngineHost.RunFrames(frames);
        EngineHost.SetMouseButton(0, false);
        EngineHost.RunFrames(1);
    }

    /// <summary>
    /// Sends OnClick straight to the named object, as its UI button would, then runs two frames so
    /// the result can take effect.
    /// </summary>
    private static void Click(string name)
    {
        GameObject.Find(name).SendMessage("OnClick");
        EngineHost.RunFrames(2);
    }

    [Fact]
    public void FiringTheSelectedTurretsWeaponSpendsAmmo()
    {
        Weapon weapon = StartLevel();
        Assert.Equal(GameState.InGame, GameStateManager.CurrentState);
        int ammo = weapon.BulletsCount;
        Fire(10);
        // Ammo must fall but not run out within 10 frames; a magazine of 30 must end between 1 and
        // 29.
        Assert.InRange(weapon.BulletsCount, 1, ammo - 1);
    }

    [Fact]
    public void ItsProjectileHitsAUnitInFrontAndAKillPaysTheProfile()
    {
        StartLevel();
        // The engineer stands 60 units ahead along z.
        var unit = MissionManager.AddGroundUnit(UnitName.Engineer, new Vector3(0, 0, 60), StageRank.Rank1).GetComponent<GroundUnitBase>();
        float health = unit.Health;
        int money = Profile.Current.Money, exp = Profile.Current.Experience;
        Transform cam = GameViewCamera.MainCameraTransform;
        EngineHost.SetMouseButton(0, true);
        // The loop ends at the kill or after 300 frames, and the asserts below fail if the unit is
        // still alive.
        for (int i = 0; i < 300 && !unit.IsDead; i++)
        {
            // Turns the turret toward the unit with the mouse, as a player aims.
            Vector3 to = unit.Transform.position - cam.position;
            // Signed shortest angle from the camera's yaw to the bearing of the unit, between -180
            // and 180; a unit straight ahead at x = 0 seen from a yaw of 10 gives -10.
            float error = Mathf.DeltaAngle(cam.eulerAngles.y, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg);
            // The turn is proportional to the error, so turning slows near the target: an error of
            // -10 gives -1, and an error of 1 gives 0.5.
            EngineHost.SetAxis("Horizontal", Mathf.Clamp(error / 2, -1, 1));
            EngineHost.RunFrames(1);
        }
        EngineHost.SetMouseButton(0, false);
        Assert.True(unit.IsDead);
        Assert.True(unit.Health < health);
        Assert.True(Profile.Current.Money > money);
        Assert.True(Profile.Current.Experience > exp);
    }

    [Fact]
    public void OnAPhoneTheJoystickTurnsTheTurretAndTheFireButtonShoots()
    {
        TestGame.Start();
        // The platform is set before InitJoystick, so the joystick is created for a phone.
        EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
        InputManager.InitJoystick();
        Weapon weapon = Enter();
        Transform turret = TurretHelper.SelectedTurret.HorizontalRotation;
        // This touch lies 100 to the right of the next touch and 100 below it, and holding it for
        // 30 frames must turn the turret sideways.
        EngineHost.SetTouches(new Touch { fingerId = 1, position = new Vector2(260, 160), phase = TouchPhase.Began });
        EngineHost.RunFrames(30);
        EngineHost.SetTouches();
        // DeltaAngle from 0 turns eulerAngles from 0 to 360 into -180 to 180, so a turn to 355
        // reads as -5 and fails the range.
        Assert.InRange(Mathf.DeltaAngle(0, turret.eulerAngles.y), 3f, 8f);
        // The stick held up aims up.
        EngineHost.SetTouches(new Touch { fingerId = 2, position = new Vector2(160, 260), phase = TouchPhase.Began });
        EngineHost.RunFrames(30);
        EngineHost.SetTouches();
        Assert.True(TurretHelper.SelectedTurret.CameraPointTransform.forward.y > 0.05f);

        int ammo = weapon.BulletsCount;
        // Firing goes through the UI's fire button, not the mouse.
        TestGame.Ui("press ButtonFire 10");
        Assert.True(weapon.BulletsCount < ammo);
    }

    [Fact]
    public void KeysZAndXSwitchWeaponsWithinTheProfilesList()
    {
        Weapon rpk = StartLevel(PlayersWeapons.M2);
        Key(KeyCode.Z);
        // The switch is not instant: the flag is set right after the key press and must clear
        // within 60 frames.
        Assert.True(Turret.IsSwitchingWeaponNow);
        EngineHost.RunFrames(60);
        Weapon m2 = TurretHelper.SelectedTurret.CurrentWeapon;
        Assert.Equal(PlayersWeapons.M2, m2.WeaponType);
        Assert.False(Turret.IsSwitchingWeaponNow);
        // The weapon that was switched away from is deactivated, not destroyed.
        Assert.False(rpk.gameObject.activeSelf);
        Assert.True(m2.gameObject.activeInHierarchy);
        int ammo = m2.BulletsCount;
        Fire(5);
        Assert.True(m2.BulletsCount < ammo);

        // Z on to a third weapon, sold then with the second: X takes the one left.
        Profile.Current.AddWeapon(PlayersWeapons.Minigun, 0);
        Key(KeyCode.Z);
        EngineHost.RunFrames(60);
        Assert.Equal(PlayersWeapons.Minigun, TurretHelper.SelectedTurret.CurrentWeapon.WeaponType);
        // Both weapons are removed while the Minigun is installed, so X must step through a
        // shorter list without throwing.
        Profile.Current.RemoveWeapon(PlayersWeapons.M2);
        Profile.Current.RemoveWeapon(PlayersWeapons.Minigun);
        Key(KeyCode.X);
        EngineHost.RunFrames(60);
        Assert.Empty(EngineHost.Exceptions);
        Assert.Equal(PlayersWeapons.RPK, TurretHelper.SelectedTurret.CurrentWeapon.WeaponType);
    }

    [Fact]
    public void TheSwitchScreenListsTheWeaponsAndInstallsTheClickedOne()
    {
        StartLevel(PlayersWeapons.M2);
        Click("ButtonWeapons");
        Assert.Equal(GUIScreen.SwitchWeapon, GuiManager.CurrentScreen);
        // The buttons follow the profile's weapon order, with the first weapon before the one
        // added.
        Assert.Equal(new[] { "RPK", "M2" }, Object.FindObjectsOfType<UIButtonMessage>().Select(b => b.name));
        Click("M2");
        // The click closes the screen and resumes play at once; the weapon switch itself takes
        // frames after that.
        Assert.Equal(GameState.InGame, GameStateManager.CurrentState);
        EngineHost.RunFrames(60);
        Assert.Equal(PlayersWeapons.M2, TurretHelper.SelectedTurret.CurrentWeapon.WeaponType);
    }

    [Fact]
    public void LifeBarsShowAsTheLifeBarSettingSays()
    {
        StartLevel();
        // The list of active units is taken once, so each mode is checked against the same units.
        var units = MissionManager.CurrentWave.AliveUnits.Where(u => u.IsActive).ToList();
        // One unit below full health makes Hitted show exactly the units with Health01 below 1.
        units[0].Health -= 1;
        try
        {
            foreach (var mode in new[] { LifeBarRenderingType.All, LifeBarRenderingType.Hitted, LifeBarRenderingType.None })
            {
                LifebarSettings.CurrentLifeBarsRendering = mode;
                EngineHost.RunFrames(1);
                // With 5 units and one hit, the expected counts are 5 for All, 1 for Hitted and 0
                // for None.
                int shown = mode == LifeBarRenderingType.None ? 0 : units.Count(u => mode == LifeBarRenderingType.All || u.Health01 < 1);
                Assert.Equal(shown, Object.FindObjectsOfType<UIFilledSprite>().Count(b => b.name.StartsWith("LifeBar")));
            }
        }
        finally
        {
            // The setting is static, so it is put back to keep other tests unaffected.
            LifebarSettings.CurrentLifeBarsRendering = LifeBarRenderingType.All;
        }
    }

    [Fact]
    public void SwitchingTurretsGoesThroughTheTunnelWithTheWeapon()
    {
        Weapon weapon = StartLevel();
        Turret next = TurretHelper.GetTurretOfSector(1);
        // Selecting sector 1 starts the pass through the tunnel at once.
        TurretHelper.SelectTurretSector(1);
        Assert.True(Tonnel.IsInTonnel);
        // The same weapon object moves to the next turret.
        Assert.Same(weapon, next.CurrentWeapon);
        int ammo = weapon.BulletsCount;
        Fire(30);
        // Firing does nothing while in the tunnel.
        Assert.Equal(ammo, weapon.BulletsCount);
        EngineHost.RunFrames(200);
        Assert.False(Tonnel.IsInTonnel);
        // Once out of the tunnel, the camera hangs from the new turret's camera point.
        Assert.Same(next.CameraPointTransform, GameViewCamera.MainCameraTransform.parent);
        Fire(10);
        Assert.True(weapon.BulletsCount < ammo);
    }

    [Fact]
    public void ALevelLeftInTheTunnelLeavesNoTunnelBehind()
    {
        StartLevel();
        TurretHelper.SelectTurretSector(1);
        // Level 0 is loaded while still in the tunnel, then the stage is entered again without
        // restarting the game.
        Application.LoadLevel(0);
        EngineHost.RunFrames(2);
        Weapon weapon = Enter();
        Assert.False(Tonnel.IsInTonnel);
        int ammo = weapon.BulletsCount;
        Fire(10);
        Assert.True(weapon.BulletsCount < ammo);
    }

    [Fact]
    public void TheLaserMinigunsRayLiesAlongItsShotWhereverTheTurretTurns()
    {
        StartLevel(PlayersWeapons.LaserMinigun);
        // The weapon is installed before the turret turns right for 60 frames.
        WeaponManager.SetWeapon(PlayersWeapons.LaserMinigun);
        EngineHost.SetAxis("Horizontal", 1);
        EngineHost.RunFrames(60);
        EngineHost.SetAxis("Horizontal", 0);
        Fire(30);
        LaserRay ray = Object.FindObjectOfType<LaserRay>();
        Assert.True(Vector3.Angle(Vector3.forward, ray.Direction) > 10);
        // The ray must point away from world forward and lie within 1 degree of its own transform.
        Assert.True(Vector3.Angle(ray.transform.forward, ray.Direction) < 1);
    }

    [Fact]
    public void RightClickZoomsAndTheSniperRifleShowsItsScope()
    {
        StartLevel(PlayersWeapons.IWS2000);
        EngineHost.SetMouseButton(1, true);
        EngineHost.RunFrames(1);
        EngineHost.SetMouseButton(1, false);
        EngineHost.RunFrames(1);
        Assert.Equal(ZoomState.x2, InputManager.CurrentZoomState);
        Assert.Equal(36f, GameViewCamera.Camera.fov);
        Assert.Null(Object.FindObjectOfType(typeof(SniperRiffleAim)));

        // The x2 zoom carries over to the sniper rifle, which narrows the view further, shows its
        // scope and turns off the turret camera.
        WeaponManager.SetWeapon(PlayersWeapons.IWS2000);
        EngineHost.RunFrames(60);
        Assert.Equal(16f, GameViewCamera.Camera.fov);
        Assert.NotNull(Object.FindObjectOfType(typeof(SniperRiffleAim)));
        Assert.False(GameObject.Find("TurretCamera").camera.enabled);
    }

    [Fact]
    public void EscapePausesAndTheMenuButtonGoesBackToTheMenu()
    {
        StartLevel();
        Key(KeyCode.Escape);
        Assert.Equal(GameState.OnPause, GameStateManager.CurrentState);
        // While paused the frame time is zero.
        Assert.Equal(0f, Time.deltaTime);
        Click("Menu");
        // Together with the two frames Click runs, four frames pass for level 0 to load.
        EngineHost.RunFrames(2);
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(GameState.Menu, GameStateManager.CurrentState);
        // The menu's mission manager starts no battle: nothing thrown, no life bars left over.
        Assert.Empty(EngineHost.Exceptions);
        Assert.DoesNotContain(Object.FindObjectsOfType<UIFilledSprite>(), s => s.name.StartsWith("LifeBar"));
    }

    [Fact]
    public void AShieldThatWasHitRefillsAfterItsTimeout()
    {
        StartLevel();
        // 100 points, a second's timeout, then 100 points a second.
        var shield = new Shield(100, 1, 100);
        Profile.Current.InstalledShield = shield;
        // A hit of 60 on 100 points leaves 40, so the state reads 0.4 while 25 frames still fall
        // within the timeout; 30 more frames at 100 points a second must refill it.
        TurretHelper.SelectedTurret.ThisObjectiveObject.Hit(60);
        EngineHost.RunFrames(25);
        Assert.Equal(0.4f, shield.CurrentState, 3);
        EngineHost.RunFrames(30);
        Assert.True(shield.CurrentState >= 1f);
    }

    [Fact]
    public void AHitBelowAFifthOfItsHealthShowsTheNearDeathEffect()
    {
        StartLevel();
        ObjectiveForEnemy turret = TurretHelper.SelectedTurret.ThisObjectiveObject;
        // Starting from full health, half is left after this hit and a tenth after the next, which
        // crosses the fifth.
        turret.Hit(turret.MaxHp * 0.5f);
        EngineHost.RunFrames(2);
        Assert.Null(GameObject.Find("NearDeathEffect(Clone)"));
        turret.Hit(turret.MaxHp * 0.4f);
        EngineHost.RunFrames(2);
        Assert.NotNull(GameObject.Find("NearDeathEffect(Clone)"));
    }

    [Fact]
    public void TheDebugPanelAddsAHelicopterAndStartsTheNextWave()
    {
        StartLevel();
        int wave = MissionManager.CurrentWaveIndex;
        Click("ButtonAddHelicopter");
        // The helicopter joins the current wave's living units.
        Assert.Contains(MissionManager.CurrentWave.AliveUnits, u => u is Helicopter);
        Click("ButtonNextWave");
        Assert.Equal(wave + 1, MissionManager.CurrentWaveIndex);
    }

    [Fact]
    public void TheDebugPanelShakesTheCameraForItsTime()
    {
        StartLevel();
        Vector3 rest = Camera.main.transform.position;
        Click("ButtonMkCameraShake");
        EngineHost.RunFrames(3);
        // The camera moves off its rest position within 3 frames and must be back exactly at rest
        // 40 frames later.
        Assert.NotEqual(rest, Camera.main.transform.position);
        EngineHost.RunFrames(40);
        Assert.Equal(rest, Camera.main.transform.position);
    }

    [Fact]
    public void TheUnlockAllCheckboxUnlocksAllForTheProfile()
    {
        StartLevel();
        Click("chboxunlockall");
        Assert.True(Profile.Current.UnlockAll);
    }

    [Fact]
    public void AnEmptyMagazineReloadsAfterTheReloadTime()
    {
        Weapon weapon = StartLevel();
        int ammo = weapon.BulletsCount;
        // R empties the magazine, shots with nothing left change nothing, and within 60 frames it
        // refills to the count from before.
        Key(KeyCode.R);
        Assert.Equal(0, weapon.BulletsCount);
        Fire(10);
        Assert.Equal(0, weapon.BulletsCount);
        EngineHost.RunFrames(60);
        Assert.Equal(ammo, weapon.BulletsCount);
    }

    [Fact]
    public void AWeaponTheProfileDoesNotOwnFallsBackToItsFirstWeapon()
    {
        StartLevel(PlayersWeapons.M2);
        // M2 is installed first, so the fallback must return to RPK and not just stay on it.
        WeaponManager.SetWeapon(PlayersWeapons.M2);
        EngineHost.RunFrames(60);
        WeaponManager.SetWeapon(PlayersWeapons.GAU8);
        EngineHost.RunFrames(60);
        Assert.Equal(PlayersWeapons.RPK, TurretHelper.SelectedTurret.CurrentWeapon.WeaponType);
    }

    [Fact]
    public void ADestroyedTurretHandsItsWeaponToTheNextSector()
    {
        Weapon weapon = StartLevel();
        ObjectiveForEnemy turret = TurretHelper.SelectedTurret.ThisObjectiveObject;
        int destroyed = 0;
        turret.OnDestroyed += (s, e) => destroyed++;
        turret.Hit(turret.MaxHp + 1);
        // A second killing hit on a turret that is already destroyed must not raise OnDestroyed
        // again.
        turret.Hit(turret.MaxHp + 1);
        Assert.Equal(1, destroyed);
        // The selection moves to sector 1 at once, and the weapon and camera arrive there after
        // the tunnel.
        Assert.Equal(1, TurretHelper.SelectedTurret.Sector);
        EngineHost.RunFrames(200);
        Assert.True(weapon.gameObject.activeInHierarchy);
        Assert.Same(TurretHelper.SelectedTurret.CameraPointTransform, GameViewCamera.MainCameraTransform.parent);
    }
}
