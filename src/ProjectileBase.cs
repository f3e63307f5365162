/*
 * Shared base for fired projectiles: Init places and activates the object, stores direction, speed
 * and damage, and charges any active weapon modifier to the current profile. Subclasses move the
 * object each frame and call UpdatePhysics with the step length, which raycasts forward against
 * the hitbox and ground layers, hands the first hit to the matching target's Hit method, asks
 * ProjectileHelper for a hit effect when RegisterEffects is set, and by default deactivates the
 * projectile. Update itself only guards against an uninitialised projectile and deactivates one
 * that leaves the world.
 */
using UnityEngine;
using System;

/// <summary>
/// Prefabs a projectile type shows on impact, picked by hit layer; MaxAllowedEffects bounds how
/// many pooled instances of one layer's effect are kept.
/// </summary>
[Serializable]
public class ProjectileHitEffects
{
    public GameObject ProjectileHitGround;
    public GameObject ProjectileHitWater;
    public GameObject ProjectileHitUnit;
    public GameObject ProjectileHitShield;
    public int MaxAllowedEffects;
}

public class ProjectileBase : UnityBehaviour
{
    /// <summary>
    /// Only these five layers stop a projectile's raycasts; MapShields is not among them, so shield
    /// effects come from the shielded ground unit branch instead.
    /// </summary>
    private const int WeaponDetectLayerMask =
        (1 << (int)Assets.Scripts.Utils.Layer.Ground) |
        (1 << (int)Assets.Scripts.Utils.Layer.HelicopterHitBoxes) |
        (1 << (int)Assets.Scripts.Utils.Layer.GroundUnitHitBoxes) |
        (1 << (int)Assets.Scripts.Utils.Layer.JammerHitBoxes) |
        (1 << (int)Assets.Scripts.Utils.Layer.ExplodableHitBoxes);

	public bool RegisterEffects;
	public ProjectileHitEffects HitEffects;
	protected RaycastHit lastHit =  new RaycastHit();

    protected float damage;
    protected float speed;
    protected bool Inited;
    private bool additionalFragmentationDamage;

    public ProjectileType ProjectileType
    {
        get;
        protected set;
    }

    public Vector3 Direction
    {
        get;
        protected set;
    }

    public Vector3 Position
    {
        get;
        protected set;
    }

    public float Damage
    {
        get { return damage; }
    }

    public WeaponBase Owner{get;protected set;}

    /// <summary>
    /// Subclasses set ProjectileType before calling this, since the modifier bookkeeping below
    /// passes it to the profile.
    /// </summary>
    public virtual void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        transform.position = from;
        // Normalised here, so Direction times speed is a velocity in units per second whatever the
        // length of the caller's vector.
        this.Direction = direction.normalized;
        this.damage = damage;
        this.speed = speed;
        Active(Transform, true, true);
        Inited = true;
        enabled = true;
        this.Owner = owner;
        this.additionalFragmentationDamage = false;

        if (owner is Weapon)
        {
            Weapon w = (Weapon)owner;
            if (w.CurrentModifier != ModifierEffect.none)
            {
                Profile.Current.ShootModifyier(ProjectileType, w.CurrentModifier, MissionManager.IsCampaign);
            }
            // Runs even when no modifier is set; once the profile's count for the weapon's
            // modifier reaches 0 or below, the weapon drops it.
            if (Profile.Current.GetModifiersCount(w.ProjectileType, w.CurrentModifier, MissionManager.IsCampaign) <= 0)
            {
                w.RemoveModifier();
            }
        }
    }

    public virtual void SetLockedOntarget(Transform lockon)
    {}

    /// <summary>
    /// Casts from Position along Direction to the map edge and damages the first object only if it
    /// is a helicopter; any other layer in the mask blocks the ray without effect.
    /// </summary>
    public void CheckInfiniteHit()
    {
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(Position, Direction, out hit, GameContent.GetDistanceToEndOfMap(Position, Direction), WeaponDetectLayerMask))
        {
            switch (hit.collider.gameObject.layer)
            {
                case (int)Assets.Scripts.Utils.Layer.HelicopterHitBoxes:
                    var enemy = hit.collider.gameObject.GetComponent<Helicopter>();
                    if (enemy != null)
                    {
                        enemy.Hit(this);
                    }
                break;
            }
        }
    }

	protected virtual void Update()
    {
        // Each frame of an uninitialised projectile logs an error and skips the world check.
        if (!Inited)
        {
            Debug.LogError("Error. " + ProjectileType + " not inited");
            return;
        }
		// check if projection is out of world
		if (GameContent.IsOutOfWorld(transform.position))
		{
			Active(Transform, false, true);
		}
    }  

    protected virtual void UpdatePhysics (float fwdStepMngt, bool DisableWhenHit = true, float DisableTimeout = 0)
    {
        // A zero step, such as a frame with zero delta time, casts nothing.
        if (fwdStepMngt == 0)
            return;
        // Only the first collider within one step ahead along transform.forward is handled.
        if (Physics.Raycast(transform.position, transform.forward, out lastHit, fwdStepMngt, WeaponDetectLayerMask))
        {
            int layer = lastHit.collider.gameObject.layer;
            if (additionalFragmentationDamage)
            {
                // Splash centred on the projectile, not on the hit point: every ground unit hitbox
                // within 3 units is hit, in addition to the direct target.
                Collider[] affectedColliders = Physics.OverlapSphere(transform.position, 3.0f, 1 << (int)Assets.Scripts.Utils.Layer.GroundUnitHitBoxes);
                foreach (var collider in affectedColliders)
                {
                    var enemy = collider.gameObject.GetComponent<GroundUnitBase>();
                    enemy.Hit(this);
                }
            }

            switch (layer)
            {
                case (int)Assets.Scripts.Utils.Layer.HelicopterHitBoxes:
                    Helicopter enemy = lastHit.collider.gameObject.GetComponent<Helicopter>();
                    if (enemy != null)
                    {
                        enemy.Hit(this);
                    }
                    if (RegisterEffects)
                        ProjectileHelper.ShowProjectileHitEffect(this, lastHit.point, layer, lastHit.normal);
                    break;
                case (int)Assets.Scripts.Utils.Layer.GroundUnitHitBoxes:
                    GroundUnitBase groundEnemy = lastHit.collider.gameObject.GetComponent<GroundUnitBase>();
                    if (groundEnemy != null)
                    {
                        groundEnemy.Hit(this);
                    }
                    if (RegisterEffects)
                    {
                        // A ground unit with shield energy left shows the shield effect in place
                        // of the unit effect.
                        if (groundEnemy != null && groundEnemy.ShieldEnergy > 0)
                        {
                            ProjectileHelper.ShowProjectileHitEffect(this, lastHit.point, (int)Assets.Scripts.Utils.Layer.MapShields, lastHit.normal);
                        }
                        else
                        {
                            ProjectileHelper.ShowProjectileHitEffect(this, lastHit.point, layer, lastHit.normal); 
                        }
                    }
                        
                    break;
                case (int)Assets.Scripts.Utils.Layer.JammerHitBoxes:
                    var jammer = lastHit.collider.gameObject.GetComponent<Jammer>();
                    if (jammer != null)
                    {
                        jammer.Hit(this);
                    }
                    break;
                case (int)Assets.Scripts.Utils.Layer.ExplodableHitBoxes:
                    var explodable = lastHit.collider.gameObject.GetComponent<Explodable>();
                    if (explodable != null)
                        explodable.Hit();
                    break;
                case (int)Assets.Scripts.Utils.Layer.Ground:
                    if (RegisterEffects)
                        ProjectileHelper.ShowProjectileHitEffect(this, lastHit.point, layer,lastHit.normal);
					break;
				default:
					break;
			}

            // When DisableWhenHit is set, any hit in the mask ends the projectile, including
            // jammer and explodable hits that show no effect.
            if (DisableWhenHit)
            {
                // With a timeout, the component stops at once and Active receives the timeout for
                // the object's deactivation.
                if (DisableTimeout > 0)
                {
                    enabled = false;
                    Active(Transform, false, DisableTimeout, true);
                }
                else
                    Active(Transform, false, true);
            }
        }
    }
}
