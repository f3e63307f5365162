using System.Collections.Generic;
using ExtensionMethods;
using UnityEngine;

/// <summary>
/// The support strikes: their numbers, a pool of strike objects per type, and the launch from the
/// targeting mode at the ground point the camera looks at, which puts the strike's button on
/// cooldown.
/// </summary>
public static class AircraftSupportManager
{
    /// <summary>
    /// How far from the selected turret the targeting camera may pan.
    /// </summary>
    public static float TargetingRadius = 600f;

    /// <summary>
    /// How fast the artillery's shells fall; the other strikes keep their own speeds.
    /// </summary>
    public static float StrikeSpeed = 700f;

    private static readonly Dictionary<AircraftSupportWeaponType, AircraftSupportWeaponInfo> Infos = new Dictionary<AircraftSupportWeaponType, AircraftSupportWeaponInfo>()
    {
        // damage, radius, duration, cooldown
        {AircraftSupportWeaponType.Artillery, new AircraftSupportWeaponInfo(40, 10, 10, 60)},
        {AircraftSupportWeaponType.Rockets, new AircraftSupportWeaponInfo(60, 40, 10, 45)},
        {AircraftSupportWeaponType.LaserBeam, new AircraftSupportWeaponInfo(100, 10, 5, 90)},
        {AircraftSupportWeaponType.EMP, new AircraftSupportWeaponInfo(0, 0, 8, 120)},
        {AircraftSupportWeaponType.Mine, new AircraftSupportWeaponInfo(150, 15, 0, 10)},
        {AircraftSupportWeaponType.TurretSupport, new AircraftSupportWeaponInfo(0, 0, 60, 30)},
    };

    private static Dictionary<AircraftSupportWeaponType, List<AircraftSupportWeapon>> Pools = new Dictionary<AircraftSupportWeaponType, List<AircraftSupportWeapon>>();

    public static AircraftSupportWeaponInfo GetAircraftWeaponInfo(AircraftSupportWeaponType type)
    {
        return Infos[type];
    }

    public static bool IsConsumableSupport(AircraftSupportWeaponType type)
    {
        return type == AircraftSupportWeaponType.Mine || type == AircraftSupportWeaponType.TurretSupport;
    }

    /// <summary>
    /// The targeting camera looks the way the selected turret's place faces.
    /// </summary>
    public static Vector3 GetSectorRotationEuler()
    {
        return new Vector3(0, TurretHelper.SelectedTurret.Transform.eulerAngles.y, 0);
    }

    public static bool IsPointIntoBounds(Vector3 point)
    {
        Vector3 fromTurret = point - TurretHelper.SelectedTurret.Transform.position;
        fromTurret.y = 0;
        return fromTurret.magnitude <= TargetingRadius;
    }

    /// <summary>
    /// A new stage: strikes still flying are put away and every button is ready, except the strikes
    /// a campaign stage does not allow or, outside the campaign, the profile has none of.
    /// </summary>
    public static void Reset()
    {
        foreach (List<AircraftSupportWeapon> pool in Pools.Values)
        {
            pool.RemoveAll(strike => strike == null);
            foreach (AircraftSupportWeapon strike in pool)
            {
                strike.Reset();
            }
        }

        if (AircraftSelectContainer.Instance == null)
        {
            return;
        }
        List<AircraftSupportWeaponType> allowed = MissionManager.CurrentStageInfo.StageSupport;
        foreach (CooldownControl button in AircraftSelectContainer.Instance.Buttons)
        {
            button.ResetCD();
            if (MissionManager.IsCampaign ? allowed != null && !allowed.Contains(button.WeaponType) : Profile.Current.GetSupportCount(button.WeaponType) == 0)
            {
                button.DisableButton();
            }
            else
            {
                button.EnableButton();
            }
        }
    }

    /// <summary>
    /// Launches the button's strike at the ground point in the middle of the targeting view and
    /// goes back to the turret. Outside the campaign the strike must be owned, and a consumable one
    /// is used up.
    /// </summary>
    public static void Launch(CooldownControl button)
    {
        if (!button.EnabledForClick || !MissionManager.IsCampaign && Profile.Current.GetSupportCount(button.WeaponType) == 0)
        {
            return;
        }
        AircraftSupportWeaponType type = button.WeaponType;
        if (!Pools.ContainsKey(type))
        {
            Pools.Add(type, new List<AircraftSupportWeapon>());
        }
        AircraftSupportWeapon strike = Pools[type].FirstFree();
        if (strike == null)
        {
            var prefab = (GameObject)Resources.Load("Prefabs/AircraftSupport/" + type);
            strike = ((GameObject)Object.Instantiate(prefab)).GetComponent<AircraftSupportWeapon>();
            Pools[type].Add(strike);
        }

        strike.Init(null, GameViewCamera.MainCameraTransform.position, GameViewCamera.ViewVectorHitGround.point, StrikeSpeed, 0);
        button.timeout = Infos[type].CoolDown;
        button.StartCD();
        if (!MissionManager.IsCampaign && IsConsumableSupport(type))
        {
            Profile.Current.UseSupport(type);
        }
        GameViewCamera.ChangeToGroundMode();
    }
}
