/*
 * Drives a unit-mounted weapon each frame. It turns the turret and muzzle of the current LOD
 * toward the owner's target and waits out a randomised reload delay. It then checks range and, for
 * some types, line of sight, plays the weapon's sound, launches a visual projectile through
 * GroundUnitWeaponHelper and rolls a distance-based hit chance to damage the target directly.
 * Per-type settings come from GroundUnitWeaponHelper.InitWeaponInfo, which Awake calls before
 * Update runs. The owner UnitBase supplies target, LOD, rank and objective state, and a limited
 * ammo supply disables the component once it runs out.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using UnityEngine;

[RequireComponent(typeof(UnitBase))]
public class GroundUnitWeapon : WeaponBase
{
    /// <summary>
    /// Selects the row in the sound, priority, info and projectile tables; it must be one of the
    /// six types keyed in the static constructor, or the dictionary lookups in ShowEffectShoot
    /// throw.
    /// </summary>
    public GroundUnitsWeapons InstalledWeapon;
    /// <summary>
    /// Zero means unlimited, because Update disables the component only for a non-zero MaxAmmo once
    /// currentAmmo reaches zero.
    /// </summary>
    public int MaxAmmo;
    /// <summary>
    /// Indexed by Owner.CurrentLod; the tower at an index takes the yaw toward the target and the
    /// muzzle at the same index takes the pitch.
    /// </summary>
    public Transform[] TowerOfWeaponLODTransforms;
    public Transform[] MuzzleOfWeaponLODSTransforms;
    /// <summary>
    /// Spawn points for projectiles, one per LOD; a null entry or a LOD past the array end
    /// suppresses only the visual shot, not the damage roll in Shoot.
    /// </summary>
    public Transform[] ShotEffectLODPoints;
    /// <summary>
    /// When false the turret is never turned toward the target and the unit fires only through the
    /// objective branch of Update.
    /// </summary>
    public bool ShootWhileMove = true;

    private int currentAmmo;
    private Vector3 shootingDirection;
    
    /// <summary>
    /// Lower bound of the random per-axis factor applied to the direction of small-arms shots in
    /// ShowEffectShoot.
    /// </summary>
    private float WeaponScatter = 0.95f;

    /// <summary>
    /// Seconds left before the next shot may fire; it counts down every frame in Update, also while
    /// there is no target, and can go negative.
    /// </summary>
    private float DelayBeforeShoot = 10f;
    /// <summary>
    /// Sound event and playback priority passed to AudioManager on each shot; m256 and UUR share
    /// the M256 sound.
    /// </summary>
    private static readonly Dictionary<GroundUnitsWeapons, AudioEvent> WeaponEvents;
    private static readonly Dictionary<GroundUnitsWeapons, int> WeaponPriority;


    static GroundUnitWeapon()
    {
        WeaponEvents = new Dictionary<GroundUnitsWeapons, AudioEvent>()
        {
            { GroundUnitsWeapons.m256, AudioEvent.M256 },
            { GroundUnitsWeapons.UUR, AudioEvent.M256 },
            { GroundUnitsWeapons.m16, AudioEvent.M16 },
            { GroundUnitsWeapons.m134Minigun, AudioEvent.M134 },
            { GroundUnitsWeapons.BrauningM2, AudioEvent.M2 },
            { GroundUnitsWeapons.m126, AudioEvent.M126 }

        };
        WeaponPriority = new Dictionary<GroundUnitsWeapons, int>()
        {
            { GroundUnitsWeapons.m256, 35 },
            { GroundUnitsWeapons.UUR, 40 },
            { GroundUnitsWeapons.m16, 50 },
            { GroundUnitsWeapons.m134Minigun, 45 },
            { GroundUnitsWeapons.BrauningM2, 47 },
            { GroundUnitsWeapons.m126, 30 }
        };

    }


    public override WeaponsFraction Fraction
    {
        get
        {
            return WeaponsFraction.GroundUnit;
        }
    }

    public UnitBase Owner { get; private set; }
    public GroundunitWeaponInfo Info { get; private set; }

    public Vector3 ShootingDirection
    {
        get
        {
            return shootingDirection;
        }
    }
    
    /// <summary>
    /// Resolves the owner, takes the shared per-type info with the owner's damage bonus, fills the
    /// ammo and sets a first delay of one to two firing intervals, e.g. 10 to 20 s for m256. If no
    /// UnitBase is found it stops early and Info stays null.
    /// </summary>
    private void Init()
    {
        this.Owner = GetComponent<UnitBase>();
        if (Owner == null)
        {
            Debug.LogError("Error: GroundUnitWeapon attached to object \"" + name + "\" that doesn't have GroundUnit script");
            return;
        }
        
        this.Info = GroundUnitWeaponHelper.InitWeaponInfo(InstalledWeapon, Owner.GetDeltaDamage());
        currentAmmo = MaxAmmo;

        DelayBeforeShoot = UnityEngine.Random.Range(Info.ShootingRate, Info.ShootingRate * 2f);
    }
    
    void Awake()
    {
        this.Init();
    }

    void Update()
    {
        if (MaxAmmo != 0 && currentAmmo <= 0)
        {
            enabled = false;
            return;
        }

        // Aiming and firing while moving; units of type M109 are excluded here and can fire only
        // through the objective branch below.
        if (ShootWhileMove && Owner.Target != null && Owner.UnitType != UnitName.M109)
        {
            int lod = Owner.CurrentLod;
            if (lod >= 0 && lod < TowerOfWeaponLODTransforms.Length)
            {
                // LookAt sets a full rotation; zeroing the local x angle leaves the tower turning
                // only about y and z, and that x pitch is handed to the muzzle so the barrel
                // elevates inside the turning tower.
                TowerOfWeaponLODTransforms[lod].LookAt(Owner.Target.AimPoint);
                Vector3 euler = TowerOfWeaponLODTransforms[lod].localRotation.eulerAngles;
                TowerOfWeaponLODTransforms[lod].localRotation = Quaternion.Euler(new Vector3(0, euler.y, euler.z));
                if (lod < MuzzleOfWeaponLODSTransforms.Length && MuzzleOfWeaponLODSTransforms[lod] != null)
                {
                    MuzzleOfWeaponLODSTransforms[lod].localRotation = Quaternion.Euler(new Vector3(euler.x, 0, 0));
                }
            }
            TryToShoot();
        }
        
        // Both branches may call TryToShoot in one frame, but Shoot resets DelayBeforeShoot to a
        // positive value (every configured type has a positive rate), so the second call returns
        // early and at most one shot fires per frame.
        if (Owner.Objective != null)
        {
            if (Owner.Objective.ObjectiveState == GroundUnitObjectiveState.DestroyingMinorTargets 
                || Owner.Objective.ObjectiveState == GroundUnitObjectiveState.DestroyingTurretTarget)
            {
                if (Owner.Target != null)
                {
                    TryToShoot();
                }
            }
        }
        
        DelayBeforeShoot -= Time.deltaTime;
    }

    /// <summary>
    /// Both call sites check Owner.Target for null first, which the range check needs because it
    /// reads the aim point before the null checks below.
    /// </summary>
    void TryToShoot()
    {
        if (Owner.IsTargetingNow)
        {
            return;
        }

        if (DelayBeforeShoot > 0f)
        {
            return;
        }

        // Squared distances avoid a square root; e.g. UUR fires only between 100 and 400 units,
        // squared 10000 to 160000, while types without a MinShootingDistance have a squared
        // minimum of 0.
        Vector3 diff = Transform.position - Owner.Target.AimPoint;
        float sqrDiff = (diff).sqrMagnitude;
        if (sqrDiff > Info.SqrMaxShootingDistance 
            || sqrDiff < Info.SqrMinShootingDistance)
        {
            return;
        }

        if (Info.NeedCheckLineOfSight && Owner.Target != null)
        {
            // diff points from the target back toward the weapon, so the linecast on layer mask 16
            // ends 10 units short of the aim point on the shooter's side, and anything in that
            // last stretch does not block the shot.
            Vector3 checkTo = Owner.Target.AimPoint + diff.normalized * 10;
            if (Physics.Linecast(Transform.position, checkTo, 16))
            {
                return;
            }

            Shoot();
        }
        else if (Owner.Target != null)
        {
            Shoot();
        }
    }

    /// <summary>
    /// Plays the shot sound, then aims shootingDirection at the target from the current LOD's
    /// tower, or from the weapon's own transform when that tower is missing. m256, UUR and m126
    /// pass the target's aim point as the helper's third argument; the other types pass a scattered
    /// direction. Nothing is spawned while lod is negative.
    /// </summary>
    private void ShowEffectShoot()
    {
        if (Owner.Target == null)
        {
            return;
        }

        int lod = Owner.CurrentLod;
         
        AudioManager.PlayAudioClipAtPosition(WeaponEvents[InstalledWeapon], Transform.position, 1000f, false, WeaponPriority[InstalledWeapon]);
        if (lod >= 0)
        {
            bool isTowerTransfromExists = (TowerOfWeaponLODTransforms != null && 
                                           TowerOfWeaponLODTransforms.Length > lod && 
                                           TowerOfWeaponLODTransforms[lod] != null);
            shootingDirection = (Owner.Target.AimPoint - (isTowerTransfromExists ? TowerOfWeaponLODTransforms[lod].position : Transform.position)).normalized;
            if (InstalledWeapon == GroundUnitsWeapons.m256)
            {
                if (lod < ShotEffectLODPoints.Length && ShotEffectLODPoints[lod] != null)
                {
                    GroundUnitWeaponHelper.GroundUnitShoot(this, ShotEffectLODPoints[lod].position, Owner.Target.AimPoint);
                }
            }
            else if (InstalledWeapon == GroundUnitsWeapons.UUR || 
                InstalledWeapon == GroundUnitsWeapons.m126)
            {
                if (lod < ShotEffectLODPoints.Length && ShotEffectLODPoints[lod] != null)
                {
                    GroundUnitWeaponHelper.GroundUnitShoot(this, ShotEffectLODPoints[lod].position, Owner.Target.AimPoint);
                }
            }
            else
            {
                // Each component is scaled on its own by a factor in [0.95, 1] and the vector is
                // not renormalized; e.g. (0.6, 0, 0.8) may become (0.58, 0, 0.77), bending the
                // shot slightly off the exact line.
                shootingDirection.x *= UnityEngine.Random.Range(WeaponScatter, 1f);
                shootingDirection.y *= UnityEngine.Random.Range(WeaponScatter, 1f);
                shootingDirection.z *= UnityEngine.Random.Range(WeaponScatter, 1f);
                if (lod < ShotEffectLODPoints.Length && ShotEffectLODPoints[lod] != null)
                {
                    GroundUnitWeaponHelper.GroundUnitShoot(this, ShotEffectLODPoints[lod].position, shootingDirection);
                }
            }
        }
    }

    /// <summary>
    /// Damage grows linearly with rank: WeaponDamage plus DamageIncrease times the integer value of
    /// UnitRank.
    /// </summary>
    private void Hit()
    {
        Owner.Target.Hit(Info.WeaponDamage + Owner.RankInfo.DamageIncrease * (int)Owner.UnitRank);
    }
    
    /// <summary>
    /// Public entry that fires without TryToShoot's range and sight checks; it resets the delay to
    /// 1 to 1.5 firing intervals (m16: 0.5 to 0.75 s), shows the effect and rolls the hit chance.
    /// </summary>
    public void Shoot()
    {
        if (Owner.Target == null)
            return;

        DelayBeforeShoot = UnityEngine.Random.Range(Info.ShootingRate, Info.ShootingRate * 1.5f);
        ShowEffectShoot();

        float sqrdist = (Transform.position - Owner.Target.AimPoint).sqrMagnitude;
        // Accuracy comes from the distance band in GetAccuracyBySqrDistance; e.g. accuracy 0.8
        // succeeds when the uniform draw is below 0.8, and an out-of-range accuracy of 0 never
        // succeeds.
        bool hitSucceeded = GroundUnitWeaponHelper.GetAccuracyBySqrDistance(InstalledWeapon, sqrdist) > UnityEngine.Random.Range(0f, 1f);

        // Ammo drops for any non-negative MaxAmmo, including zero, but only a non-zero MaxAmmo
        // ever stops the weapon in Update.
        if (MaxAmmo >= 0)
        {
            currentAmmo--;
        }
        // UUR and m126 never deal damage here, whatever the roll; only the other types hit
        // instantly.
        if (hitSucceeded && InstalledWeapon != GroundUnitsWeapons.UUR &&  InstalledWeapon != GroundUnitsWeapons.m126)
        {
            Hit();
        }
    }

    /// <summary>
    /// With returnAny the first non-null point of any LOD is returned; otherwise, or when all are
    /// null, the current LOD's point, or null if it has none.
    /// </summary>
    public Transform GetEffPointTransform(bool returnAny = true)
    {
        if (returnAny)
        {
            foreach (var p in ShotEffectLODPoints)
            {
                if (p != null)
                {
                    return p;
                }
            }   
        }
        
        int lod = Owner.CurrentLod;
        if (lod >= 0 && lod < ShotEffectLODPoints.Length && ShotEffectLODPoints[lod] != null)
        {
            return ShotEffectLODPoints[lod];
        }

        return null;
    }

    /// <summary>
    /// A ground unit weapon has no player weapon type; the call logs an error and returns RPK.
    /// </summary>
    public override PlayersWeapons GetPlayerWeaponType()
    {
        Debug.LogError("Function \"GetPlayerWeaponType()\" called on ground unit weapon. check code!");
        return PlayersWeapons.RPK;
    }

    public override GroundUnitsWeapons GetUnitWeaponType()
    {
        return InstalledWeapon;
    }
}
