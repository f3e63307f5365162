/*
 * Tracks hit points for a defended object, which may be a turret whose maximum HP follows the
 * player's rank. Init runs from Awake: it resets state, prepares a hidden copy of the crash model
 * beside the object, and subscribes to MissionManager.OnStageEnd. Damage and healing flow through
 * the AimHitPoints setter, which clamps to [0, MaxHitPoints] and calls ObjectiveDestroyed on
 * reaching zero. Destruction plays the effect, optionally swaps in the crash model and raises
 * OnDestroyed. At stage end a surviving object earns a bonus, and non-turret objects are revived
 * at full HP. OnDestroy unsubscribes and removes the crash model.
 */
using System;
using UnityEngine;
public class ObjectiveForEnemy : UnityBehaviour
{
	public Vector3 OffsetFromTransformAimPoint;
	public GameObject DieEffect;
	public bool DestroyObjectAfterExlode;
	public GameObject CrashModel;
	public Vector3 CrashModelOffset;
	/// <summary>
	/// For example, a position of (0,0,0) with an offset of (0,2,0) aims at (0,2,0).
	/// </summary>
	public Vector3 AimPoint
	{
		get
		{
			return this.Transform.position + this.OffsetFromTransformAimPoint;
		}
	}
	public int StageSavingBonusXP = 100;
	public int StageSavingBonusMoney = 40;
	private GameObject intsantiatedCrashModel;
	public float MaxHitPoints = 1000f;
	private float curHP;
	private bool destroyed;
	public float AimHitPoints
	{
		get
		{
			return this.curHP;
		}
		private set
		{
			// Unchanged values are ignored, and so is every change after destruction until
			// destroyed is reset. For example, with MaxHitPoints 1000 and curHP 100, a hit of 250
			// gives -150, which clamps to 0 and triggers destruction.
			if (value != this.curHP && !this.destroyed)
			{
				this.curHP = value;
				this.curHP = Mathf.Clamp(this.curHP, 0f, this.MaxHitPoints);
				if (this.curHP <= 0f)
				{
					this.ObjectiveDestroyed();
				}
			}
		}
	}
	public float MaxHp
	{
		get
		{
			return this.MaxHitPoints;
		}
	}
	public float HitPoints01
	{
		get
		{
			// Gives a fraction of full health; for example, 250 / 1000 = 0.25.
			return this.AimHitPoints / this.MaxHp;
		}
	}
	public bool IsTurret
	{
		get;
		private set;
	}
	public event EventHandler OnDestroyed;
	/// <summary>
	/// Returns -1 for non-turrets. For turrets, the sector is read from the Turret component on
	/// first access and cached in turretSector.
	/// </summary>
	public int TurretSector
	{
		get
		{
			if (!this.IsTurret)
			{
				return -1;
			}
			if (this.turretSector == -1)
			{
				Turret turret = base.GetComponent<Turret>();
				this.turretSector = turret.Sector;
			}
			return this.turretSector;
		}
	}
	/// <summary>
	/// For turrets, the installed shield may absorb part of the damage first. OnLostLife fires only
	/// if some damage remains after that.
	/// </summary>
	public void Hit(float damage)
	{
		if (this.IsTurret)
		{
			AudioManager.PlayHitEvent(damage);
			if (Profile.Current.InstalledShield != null)
			{
				damage = Profile.Current.InstalledShield.Hit(damage);
				AchievementHelper.OnUseShield();
			}
			if (damage > 0f)
			{
				AchievementHelper.OnLostLife();
			}
		}
		this.AimHitPoints -= damage;
	}
	/// <summary>
	/// Raises OnDestroyed without touching HP or the destroyed flag. It leaves aircraft targeting
	/// mode first, just as a destroyed turret does.
	/// </summary>
	public void SectorEngaded()
	{
		if (GameStateManager.CurrentState == GameState.AircraftTargetingMode)
		{
			GameViewCamera.ChangeToGroundMode();
		}
		if (this.OnDestroyed != null)
		{
			this.OnDestroyed(this, null);
		}
	}
	public void Heal(float healAmount)
	{
		this.AimHitPoints += healAmount;
	}
	public void Init()
	{
		this.destroyed = false;
		if (this.CrashModel != null && this.intsantiatedCrashModel == null)
		{
			this.intsantiatedCrashModel = (UnityEngine.Object.Instantiate(this.CrashModel, this.Transform.position + this.CrashModelOffset, this.Transform.rotation) as GameObject);
			this.intsantiatedCrashModel.name = base.name + "_crashModel";
			this.intsantiatedCrashModel.transform.parent = this.Transform.parent;
		}
		if (this.intsantiatedCrashModel != null)
		{
			UnityBehaviour.Active(this.intsantiatedCrashModel, false, true);
		}
		// Removing the handler before adding it keeps repeated Init calls from subscribing more
		// than once.
		MissionManager.OnStageEnd -= new Action(this.MissionManager_OnStageEnd);
		MissionManager.OnStageEnd += new Action(this.MissionManager_OnStageEnd);
		this.IsTurret = (base.GetComponent<Turret>() != null);
		if (!this.IsTurret)
		{
			UnityBehaviour.Active(base.gameObject, true, true);
		}
		else
		{
			// The turret's maximum is refreshed from the current rank, and curHP is set after
			// this, so the object starts full at the new maximum.
			this.MaxHitPoints = RankHelper.GetRankHP(Profile.Current.Rank);
		}
		if (base.gameObject.GetComponent<SupportWeapon>() != null)
		{
			MissionManager.AllyUnitInit(this);
		}
		this.curHP = this.MaxHitPoints;
	}
	public void DestroyCrashModels()
	{
		if (this.intsantiatedCrashModel != null)
		{
			// Destroy is used while playing, and DestroyImmediate in edit mode, where Unity does
			// not allow deferred destruction.
			if (Application.isPlaying)
			{
				UnityEngine.Object.Destroy(this.intsantiatedCrashModel);
			}
			else
			{
				UnityEngine.Object.DestroyImmediate(this.intsantiatedCrashModel);
			}
			this.intsantiatedCrashModel = null;
		}
	}
	private void Awake()
	{
		this.Init();
	}
	private int turretSector = -1;
	private void ObjectiveDestroyed()
	{
		// The flag is set first so the AimHitPoints setter ignores any further damage or healing.
		this.destroyed = true;
		if (this.IsTurret && GameStateManager.CurrentState == GameState.AircraftTargetingMode)
		{
			GameViewCamera.ChangeToGroundMode();
		}
		this.ShowDestroyEffect();
		if (this.DestroyObjectAfterExlode)
		{
			if (this.intsantiatedCrashModel != null)
			{
				UnityBehaviour.Active(this.intsantiatedCrashModel, true, true);
			}
			UnityBehaviour.Active(base.gameObject, false, true);
		}
		if (this.OnDestroyed != null)
		{
			this.OnDestroyed(this, null);
		}
		AchievementHelper.OnDestroyOurObject(this.IsTurret);
	}
	private void ShowDestroyEffect()
	{
		if (this.DieEffect != null && this.Transform != null)
		{
			GameObject effectObject = UnityEngine.Object.Instantiate(this.DieEffect, this.Transform.position, Quaternion.identity) as GameObject;
			ParticleSystem particles = effectObject.GetComponent<ParticleSystem>();
			if (particles != null)
			{
				// The effect object is removed after the particle duration. Without a
				// ParticleSystem it is left in the scene.
				UnityEngine.Object.Destroy(effectObject, particles.duration);
			}
		}
	}
	private void MissionManager_OnStageEnd()
	{
		// Each objective still standing when the stage ends adds its own XP and money bonus.
		if (!this.destroyed)
		{
			MissionManager.AddBonus(this.StageSavingBonusXP, this.StageSavingBonusMoney);
		}
		// Destroyed turrets stay down. Non-turret objects are reactivated, their crash model is
		// hidden, and their HP returns to MaxHitPoints.
		if (!this.IsTurret)
		{
			UnityBehaviour.Active(base.gameObject, true, true);
			this.destroyed = false;
			if (this.CrashModel != null && this.intsantiatedCrashModel == null)
			{
				this.intsantiatedCrashModel = (UnityEngine.Object.Instantiate(this.CrashModel, this.Transform.position + this.CrashModelOffset, this.Transform.rotation) as GameObject);
				this.intsantiatedCrashModel.name = base.name + "_crashModel";
				this.intsantiatedCrashModel.transform.parent = this.Transform.parent;
			}
			if (this.intsantiatedCrashModel != null)
			{
				UnityBehaviour.Active(this.intsantiatedCrashModel, false, true);
			}
			this.curHP = this.MaxHitPoints;
			if (base.gameObject.GetComponent<SupportWeapon>() != null)
			{
				MissionManager.AllyUnitInit(this);
			}
		}
	}
	private void OnDestroy()
	{
		// Unsubscribing from the static event stops it from calling back into this destroyed
		// component.
		MissionManager.OnStageEnd -= new Action(this.MissionManager_OnStageEnd);
		this.DestroyCrashModels();
		MissionManager.AllyUnitObjectOnDestroy(this);
	}
}
