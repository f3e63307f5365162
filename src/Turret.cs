using System;
using UnityEngine;

/// <summary>
/// A turret place: the player sits in the selected one, turns it with the camera input within its
/// limits and holds one weapon on its weapon point. Its ObjectiveForEnemy is what enemies attack.
/// </summary>
public class Turret : UnityBehaviour
{
    public int sector;
    public Transform horizontalRotation;
    public Transform verticalRotation;
    public Transform cameraPoint;
    public Transform weaponPoint;
    public Vector2 HorizontalLimits = new Vector2(-90, 90);
    public Vector2 VerticalLimits = new Vector2(-30, 15);
    public float RotationSpeed = 300;

    private float horizontalDelta;
    private float verticalDelta;
    private Weapon incomingWeapon;

    public static bool IsSwitchingWeaponNow { get; private set; }

    public int Sector
    {
        get { return sector; }
    }

    public bool IsSelected { get; set; }

    public Weapon CurrentWeapon { get; private set; }

    public Transform CameraPointTransform
    {
        get { return cameraPoint; }
    }

    public Transform HorizontalRotation
    {
        get { return horizontalRotation; }
    }

    public ObjectiveForEnemy ThisObjectiveObject { get; private set; }

    public void Init()
    {
        ThisObjectiveObject = GetComponent<ObjectiveForEnemy>();

        // In a campaign the stage installs its own weapon; otherwise the selected turret takes the
        // profile's first weapon when it has none.
        if (IsSelected && CurrentWeapon == null && incomingWeapon == null && !MissionManager.IsCampaign
            && Profile.Current != null && Profile.Current.Weapons.Count > 0)
        {
            WeaponManager.SetWeapon(Profile.Current.Weapons[0]);
        }
    }

    /// <summary>
    /// Takes over the previous turret's weapon (or the one it was switching to) at once.
    /// </summary>
    public void FastSwitchTurret(Turret previous)
    {
        Weapon weapon = previous.TakeWeapon();
        if (weapon != null)
        {
            Install(weapon);
        }
    }

    /// <summary>
    /// Hides the current weapon and installs the given one when the hiding ends.
    /// </summary>
    public void WeaponSwitch(Transform weaponRoot)
    {
        Weapon weapon = weaponRoot.GetComponent<Weapon>();
        if (weapon == null)
        {
            return;
        }
        if (incomingWeapon != null)
        {
            // Already hiding the current weapon: the last choice is the one installed.
            incomingWeapon = weapon;
            return;
        }
        if (weapon == CurrentWeapon)
        {
            return;
        }
        if (CurrentWeapon == null)
        {
            Install(weapon);
            return;
        }

        incomingWeapon = weapon;
        IsSwitchingWeaponNow = true;
        GuiManager.ShowRiffleAim();
        CurrentWeapon.OnWeaponInstalled -= Weapon_OnWeaponInstalled;
        CurrentWeapon.OnWeaponUninstalled += Weapon_OnWeaponUninstalled;
        CurrentWeapon.PlayUninstallAnimation(CurrentWeapon.SwitchingTimeout);
    }

    private void Install(Weapon weapon)
    {
        IsSwitchingWeaponNow = true;
        CurrentWeapon = weapon;
        weapon.Transform.parent = weaponPoint;
        weapon.Transform.localPosition = Vector3.zero;
        weapon.Transform.localRotation = Quaternion.identity;
        Active(weapon.gameObject, true);
        weapon.OnWeaponInstalled -= Weapon_OnWeaponInstalled;
        weapon.OnWeaponInstalled += Weapon_OnWeaponInstalled;
        weapon.PlayInstallAnimationNow();
        AmmoSprite.SetCurrentModifierIcon();
    }

    private Weapon TakeWeapon()
    {
        Weapon weapon = CurrentWeapon;
        if (weapon != null)
        {
            weapon.OnWeaponInstalled -= Weapon_OnWeaponInstalled;
            weapon.OnWeaponUninstalled -= Weapon_OnWeaponUninstalled;
        }
        if (incomingWeapon != null)
        {
            Park(weapon);
            weapon = incomingWeapon;
            incomingWeapon = null;
        }
        CurrentWeapon = null;
        IsSwitchingWeaponNow = false;
        return weapon;
    }

    private static void Park(Weapon weapon)
    {
        weapon.CancelInstallAnimationAndEvents();
        weapon.CancelUninstallAnimationAndEvents();
        Active(weapon.gameObject, false);
        weapon.Transform.parent = WeaponManager.Instance != null ? WeaponManager.Instance.Transform : null;
    }

    private void Weapon_OnWeaponUninstalled(object sender, EventArgs e)
    {
        Weapon old = (Weapon)sender;
        old.OnWeaponUninstalled -= Weapon_OnWeaponUninstalled;
        if (old != CurrentWeapon || incomingWeapon == null)
        {
            return;
        }
        Park(old);
        Weapon weapon = incomingWeapon;
        incomingWeapon = null;
        Install(weapon);
    }

    private void Weapon_OnWeaponInstalled(object sender, EventArgs e)
    {
        Weapon weapon = (Weapon)sender;
        weapon.OnWeaponInstalled -= Weapon_OnWeaponInstalled;
        if (weapon == CurrentWeapon && incomingWeapon == null)
        {
            IsSwitchingWeaponNow = false;
            // Re-applies the zoom: the field of view and the sniper scope depend on the weapon.
            InputManager.CurrentZoomState = InputManager.CurrentZoomState;
        }
    }

    private void Update()
    {
        if (!IsSelected || GameStateManager.CurrentState != GameState.InGame || Tonnel.IsInTonnel)
        {
            return;
        }
        RotateWithLimits(ref horizontalRotation, Vector3.up, InputManager.GetCameraRotationUp() * RotationSpeed * Time.deltaTime,
            ref horizontalDelta, HorizontalLimits.x, HorizontalLimits.y);
        RotateWithLimits(ref verticalRotation, Vector3.right, InputManager.GetCameraRotationRight() * RotationSpeed * Time.deltaTime,
            ref verticalDelta, VerticalLimits.x, VerticalLimits.y);
        // Near death below a fifth of its health; the effect hides itself when the turret recovers.
        if (ThisObjectiveObject.HitPoints01 <= 0.2f)
        {
            GuiManager.ShowNearDeathEffect(true);
        }
    }
}
