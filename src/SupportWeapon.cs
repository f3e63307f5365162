/*
 * Drives an automatic ground-unit weapon that periodically searches a sphere around its muzzle
 * point for a living unit in clear line of sight. It keeps that unit as its target until the unit
 * dies or leaves range, and fires at it after a random delay. Init, run from Awake, loads weapon
 * stats, schedules the repeating search and subscribes to game state changes. Update counts down
 * the delay and fires only while the state is InGame. For every weapon except UUR, each shot rolls
 * distance-based accuracy to decide whether to damage the target directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SupportWeapon : WeaponBase
{
	public GroundUnitsWeapons InstalledWeapon;
	public Transform ShotEffPoint;

	public float FindTargetInterval = 10.0f;
	/// <summary>
	/// The starting value is overwritten by Init with a random delay based on the weapon's shooting
	/// rate.
	/// </summary>
	private float DelayBeforeShoot = 10.0f;
	public GroundUnitBase Target;

	private bool sleep = false;

    /// <summary>
    /// Only the weapons listed here can fire; any other InstalledWeapon makes the lookups in
    /// ShowEffectShoot throw. UUR reuses the M256 sound.
    /// </summary>
    private static readonly Dictionary<GroundUnitsWeapons, Assets.Scripts.Audio.AudioEvent> WeaponEvents = new Dictionary<GroundUnitsWeapons, Assets.Scripts.Audio.AudioEvent>
    {
        {GroundUnitsWeapons.m256, Assets.Scripts.Audio.AudioEvent.M256},
        {GroundUnitsWeapons.UUR, Assets.Scripts.Audio.AudioEvent.M256},
        {GroundUnitsWeapons.m16, Assets.Scripts.Audio.AudioEvent.M16},
        {GroundUnitsWeapons.m134Minigun, Assets.Scripts.Audio.AudioEvent.M134},
        {GroundUnitsWeapons.BrauningM2, Assets.Scripts.Audio.AudioEvent.M2},
        {GroundUnitsWeapons.m126, Assets.Scripts.Audio.AudioEvent.M126}
    };
    private static readonly Dictionary<GroundUnitsWeapons, int> WeaponPriority = new Dictionary<GroundUnitsWeapons, int>
    {
        {GroundUnitsWeapons.m256, 35},
        {GroundUnitsWeapons.UUR, 40},
        {GroundUnitsWeapons.m16, 50},
        {GroundUnitsWeapons.m134Minigun, 45},
        {GroundUnitsWeapons.BrauningM2, 47},
        {GroundUnitsWeapons.m126, 30}
    };

	public override WeaponsFraction Fraction
	{
		get {
			return WeaponsFraction.Support;
		}
	}

	public GroundunitWeaponInfo Info
	{
		get;
		private set;
	}

	public void Init()
	{
		Info = GroundUnitWeaponHelper.InitWeaponInfo(InstalledWeapon, 0);
		// Random.Range with floats includes both ends, so a ShootingRate of 2 gives a first delay
		// between 2 and 3 seconds.
		DelayBeforeShoot = UnityEngine.Random.Range(Info.ShootingRate, Info.ShootingRate * 1.5f);
		InvokeRepeating("FindTarget", 1, FindTargetInterval);
		GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
		GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;
	}

	public void SetTarget(GroundUnitBase target)
	{
		if (Target != null) {
			// Detaches from the previous target so its later death no longer clears the new one.
			Target.OnDied -= Target_OnDied;
		}

		Target = target;
		Target.OnDied -= Target_OnDied;
		Target.OnDied += Target_OnDied;
	}
	
	public void Shoot()
	{
		if (Target == null) {
			return;
		}

        DelayBeforeShoot = UnityEngine.Random.Range(Info.ShootingRate, Info.ShootingRate * 1.5f);
        ShowEffectShoot();
		
		// UUR shots make no hit roll here, so Shoot never calls Hit for that weapon.
		if (InstalledWeapon != GroundUnitsWeapons.UUR) {
			float sqrDistance = (ShotEffPoint.position - Target.Transform.position).sqrMagnitude;
			// A hit needs the accuracy to exceed a random roll in 0..1: with accuracy 0.7 about
			// 70% of shots hit, and accuracy 0 never hits.
			bool isHit = GroundUnitWeaponHelper.GetAccuracyBySqrDistance(InstalledWeapon, sqrDistance) > UnityEngine.Random.Range(0.0f, 1.0f);
			if (isHit)
			{
				Hit();
			}
		}
	}

	public override PlayersWeapons GetPlayerWeaponType ()
	{
		Debug.LogError("Function \"GetPlayerWeaponType()\" called on support unit weapon. check code!");
		return PlayersWeapons.RPK;
	}
	
	public override GroundUnitsWeapons GetUnitWeaponType ()
	{
		return InstalledWeapon;
	}
	
	void Awake()
	{
		Init();
	}
	
	void Update()
	{
		if (sleep) {
			return;
		}

		TryToShoot();
	}
	
	void Hit()
	{
		Target.Hit(Info.WeaponDamage);
	}

    void ShowEffectShoot()
    {
        if (ShotEffPoint == null) {
            Debug.LogError("Can't show effect - no transform");
            return;
        }

        Vector3 direction = (Target.Transform.position - ShotEffPoint.position).normalized;

        AudioManager.PlayAudioClipAtPosition(WeaponEvents[InstalledWeapon],Transform.position,1000.0f,false, WeaponPriority[InstalledWeapon]);
        // m256, UUR and m126 are fired at the target's position; every other weapon fires along
        // the direction to the target, with each component scaled by a random factor of 0.95 to
        // 1.0.
        if (InstalledWeapon == GroundUnitsWeapons.m256) {
            direction.y = Vector3.Dot(ShotEffPoint.forward, direction);
            GroundUnitWeaponHelper.GroundUnitShoot(this, ShotEffPoint.position, Target.Transform.position);
        } else if (InstalledWeapon == GroundUnitsWeapons.UUR || InstalledWeapon == GroundUnitsWeapons.m126) {
            GroundUnitWeaponHelper.GroundUnitShoot(this, ShotEffPoint.position, Target.Transform.position);
        } else {
            direction.x *= UnityEngine.Random.Range(0.95f, 1.0f);
            direction.y *= UnityEngine.Random.Range(0.95f, 1.0f);
            direction.z *= UnityEngine.Random.Range(0.95f, 1.0f);
            GroundUnitWeaponHelper.GroundUnitShoot(this, ShotEffPoint.position, direction);
        }
    }

	private void FindTarget()
	{
		// Skips the search while a target is held, so the repeating call only does work when the
		// weapon is idle.
		if (Target != null) {
			return;
		}
		Collider[] cols = Physics.OverlapSphere(ShotEffPoint.position, Info.MaxShootingDistance, 2048);

		foreach (var col in cols)
		{
			var unit = col.GetComponent<GroundUnitBase>();
			// The first collider in the returned array that belongs to a living unit, with nothing
			// blocking the line to the muzzle, becomes the target.
			if (unit != null && unit.Health > 0 && !Physics.Linecast(unit.Transform.position, ShotEffPoint.position, 16)) {
				SetTarget(unit);
				return;
			}
		}
		Target = null;
	}
	
	private void TryToShoot()
	{
		// Once the delay runs out it stays at or below zero, so the weapon fires on the first
		// frame a target is held in range; Shoot then restarts the countdown.
		if (DelayBeforeShoot > 0) {
			DelayBeforeShoot -= Time.deltaTime;
			return;
		}

		if (Target != null)
		{
			// Squared distances are compared against the precomputed squared range, which avoids a
			// square root.
			if ((Target.Transform.position - ShotEffPoint.position).sqrMagnitude > Info.SqrMaxShootingDistance)
			{
				// The target out of reach is let go, so another can be found.
				Target.OnDied -= Target_OnDied;
				Target = null;
				FindTarget();
				return;
			}
		
			Shoot();
		}
	}
	
	private void Target_OnDied(object sender, EventArgs e)
	{
		Target.OnDied -= Target_OnDied;
		Target = null;
		FindTarget();
	}

	private void GameStateManager_OnGameStateChanged ()
	{
		sleep = GameStateManager.CurrentState != GameState.InGame;
	}

	void OnDestroy()
	{
		// Without this, the static event would keep calling this destroyed component.
		GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
		if (Target != null) {
			Target.OnDied -= Target_OnDied;
		}
	}
}
