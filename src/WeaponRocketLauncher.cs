/*
 * Player rocket launcher that locks onto a target when its aim stays on the same hitbox. Each
 * frame Update casts a ray forward from the muzzle point. Hitting the same ground unit or
 * helicopter hitbox collider for lockTime seconds sets Locked and LockedOnTransform, and anything
 * else resets the lock. Shoot hands LockedOnTransform to the projectile just fired.
 */
using UnityEngine;

public class WeaponRocketLauncher : Weapon
{
	private Vector3 aimPoint = Vector3.zero;
	private Collider aimColider;
	private float AimTime;
	public float lockTime = 1.0f;

	public override PlayersWeapons WeaponType
	{
		get {
			return PlayersWeapons.RocketLauncher;
		}
	}

	public override ProjectileType ProjectileType
	{
		get
		{
			return ProjectileType.Rocket;
		}
	}

	public Vector3 AimPoint
	{
		get {
			return aimPoint;
		}
	}

	/// <summary>
	/// With lockTime 1.0, aiming for 0.4 s gives 0.4; it returns 1 once locked and -1 when no
	/// hitbox is being aimed at.
	/// </summary>
	public float LockTimePercent
	{
		get {
			if (Locked) {
				return 1.0f;
			}
			else if (aimColider != null) {
				return AimTime/lockTime;
			}
			else {
				return -1;
			}
		}
	}

	public bool Locked
	{
		get;
		private set;
	}

	public Transform LockedOnTransform
	{
		get;
		private set;
	}

	protected override void Shoot ()
	{
		base.Shoot ();
		if (LastShootedProjectile != null)
		{
			LastShootedProjectile.SetLockedOntarget(LockedOnTransform);
		}

        AudioManager.PlayAudioClip(Assets.Scripts.Audio.AudioEvent.FireRocketLauncher, false, 1f, false, 7);//Priority: FireRocketLauncher
	}

	protected override void Update ()
	{
		base.Update ();
		RaycastHit hit;
		// aimPoint is set on any hit, hitbox or not, and keeps its last value when the ray hits
		// nothing.
		if (Physics.Raycast(ShootEffectPoint.position, Transform.forward, out hit, 1000.0f, 535056))
		{
		    var hitLayer = hit.collider.gameObject.layer;
			if(hitLayer == (int)Assets.Scripts.Utils.Layer.GroundUnitHitBoxes || hitLayer == (int)Assets.Scripts.Utils.Layer.HelicopterHitBoxes)
			{
                if (aimColider == null)
                {
                    aimColider = hit.collider;
                }
                
				if (aimColider == hit.collider)
				{
					AimTime += Time.deltaTime;
					if (AimTime >= lockTime)
					{
						Locked = true;
						LockedOnTransform = aimColider.gameObject.transform;
					}
				}
				else
				{
					// Switching to another hitbox clears the lock; the new collider is picked up
					// on the next frame, when aimColider is null again.
					aimColider = null;
					AimTime = 0;
					Locked = false;
					LockedOnTransform = null;
				}
			}
			else
			{
				aimColider = null;
				AimTime = 0;
				Locked = false;
				LockedOnTransform = null;
			}
			aimPoint = hit.point;
		}
		else
		{
			aimColider = null;
			AimTime = 0;
			Locked = false;
			LockedOnTransform = null;
		}

        if (GunModelAnimation.IsPlaying(Install.name) || GunModelAnimation.IsPlaying(Uninstall.name))
        {
            AudioManager.PlayAudioClipMulti(Assets.Scripts.Audio.AudioEvent.InstallRocketLauncher, false, 1f, false, 7);//Priority: Install-Uninstall
        }
        if (isReloading)
        {
            if (weaponAudio != null)
                weaponAudio.UpdateReload(ReloadingTimeoutPercent);
        }
	}
}
