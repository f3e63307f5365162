/*
 * Runs a ground enemy unit over its life. Init wires up movement, weapons, collider, the per-LOD
 * renderers and animations, and the static turret objective, and Update forces Init if it was
 * skipped. Hits drain shield before health, and a player weapon's modifier adds extra damage,
 * slowing or a timed EMP stun. Update starts the move animation once and then drives the current
 * objective (crafting, spawning units or engaging a sector) against the sector of the last trigger
 * zone reached. Die pays out money and experience, disables the unit and plays a pooled death
 * effect that all units share, keyed by unit type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base class of a ground units.
/// </summary>
public class GroundUnitBase : UnitBase 
{
	/// <summary>
	/// Prefab for the death explosion; Die pools its instances per unit type through
	/// GetFreeOrInstantiateNew.
	/// </summary>
	public GameObject DieEffect;
	/// <summary>
	/// One model per LOD level, indexed by CurrentLod; Init builds the renderer and animation
	/// arrays in the same order, so each index refers to the same level.
	/// </summary>
	public GameObject[] GroundUnitModels;

	public TriggerObject CurrentTriggerObject { get; protected set; }
	public GameObject CurrentActiveLodModel { 				
		get 
		{
			if (CurrentLod >= 0 && CurrentLod < GroundUnitModels.Length) {
				return GroundUnitModels [CurrentLod];
			}
			return null;
		} 
	}
	public override bool IsVisible {
		get {
			// The unit counts as hidden when the current LOD's renderer is not visible; an
			// out-of-range CurrentLod skips this check and the base class decides.
			if (CurrentLod >= 0 && CurrentLod < GroundUnitsLodsRenderers.Length && !GroundUnitsLodsRenderers [CurrentLod].isVisible) {
				return false;
			} 

			return base.IsVisible;
		}
	}

	/// <summary>
	/// Objectives this unit has finished, so SetObjective refuses them later; Init clears it.
	/// </summary>
	protected List<GroundUnitObjective> completedObjectives = new List<GroundUnitObjective>();

	protected LODGroup LodGroup;
	protected GroundUnitMovement movenetsAI;
	protected GroundUnitWeapon[] weapons;
	protected BoxCollider boxCollider;

	protected bool inited = false;

	/// <summary>
	/// Pool shared by every ground unit, holding at most maxEffects explosions per unit type.
	/// </summary>
	static private Dictionary<UnitName, List<ExplosionEffect>> cachedDeathEffects = new Dictionary<UnitName, List<ExplosionEffect>>();
	static private int maxEffects = 5;

	/// <summary>
	/// Initialize a unit with given rank.
	/// </summary>
	/// <param name="unitRank">Unit rank.</param>
	public override void Init(StageRank unitRank)
	{
		base.Init (unitRank);

		// Components are looked up only once, so repeated Init calls on a reused unit keep the
		// same references.
		if( movenetsAI == null)
		{
			movenetsAI = GetComponent<GroundUnitMovement>();
		}
		if( weapons == null)
		{
			weapons = GetComponents<GroundUnitWeapon>();
		}
		if( boxCollider == null)
		{
			boxCollider = (BoxCollider)collider;
		}
		if (movenetsAI != null)
		{
			movenetsAI.enabled = true;
			boxCollider.enabled = true;
			movenetsAI.Reset();
		}
		if (weapons != null) 
		{
			foreach (GroundUnitWeapon w in weapons) {w.enabled = true;}
		}

		Objective = null;
		
		// Unsubscribing before subscribing keeps a re-initialised unit from attaching the handler
		// twice.
		TurretTarget = MissionManager.GetStaticObjective();
		if (TurretTarget != null) 
		{
			TurretTarget.OnDestroyed -= TurretTarget_OnDestroyed;
			TurretTarget.OnDestroyed += TurretTarget_OnDestroyed;
		}

		// For each LOD model, CollectLodRenderers keeps the first renderer found depth-first; a
		// model with none leaves a null slot, and IsVisible then reads that slot.
		GroundUnitsLodsRenderers = new Renderer[GroundUnitModels.Length];
		for (int i = 0; i < GroundUnitModels.Length; i++) 
		{
			if (GroundUnitModels[i] != null) 
			{
				GroundUnitsLodsRenderers[i] = CollectLodRenderers(GroundUnitModels[i]);
				if (GroundUnitsLodsRenderers[i] == null)
				{
					Debug.LogError("Error: lod model \""+ GroundUnitModels[i] + "\" doesn't have any renderer attached. Fix it!");	
				}
			}
		}

		UnitAnimations = new Animation[GroundUnitModels.Length];
		for (int i = 0; i < GroundUnitModels.Length; i++) 
		{
			if (GroundUnitModels[i] != null && GroundUnitModels[i].animation != null) 
			{
				UnitAnimations[i] = GroundUnitModels[i].animation;
			}
		}

		animationMoveStarted = false;

		completedObjectives.Clear();

		inited = true;

		// Units ranked above the current stage's rank are reported to the GUI, except on
		// timekiller stages.
		if (MissionManager.CurrentStageInfo != null && !MissionManager.CurrentStageInfo.isTimekillerStage && UnitRank > MissionManager.CurrentStageInfo.Rank) 
		{
			GuiManager.RegisterHighRankUnit(this);
		}
	}
	
	/// <summary>
	/// Hit unit by specified projectile.
	/// </summary>
	/// <param name="pr">Pr.</param>
	public virtual void Hit(ProjectileBase pr)
	{
		WeaponBase owner = pr.Owner;
		// Non-player projectiles keep the RPK default, so they take the shield-first path below.
		PlayersWeapons curWeapon = PlayersWeapons.RPK;
		if (owner != null && owner.Fraction == WeaponsFraction.Player)
			curWeapon = owner.GetPlayerWeaponType();

		// The Gaussian gun damages shield and health at once; every other weapon drains the shield
		// first, and a hit that takes the shield below zero does not carry the remainder into
		// health.
		if (curWeapon == PlayersWeapons.GaussianGun)
		{
			ShieldEnergy -= pr.Damage;
			Health -= pr.Damage;
		}
		else
		{
			if (ShieldEnergy > 0)
			{
				ShieldEnergy -= pr.Damage;
			}
			else
			{
				Health -= pr.Damage;
			}
		}

		if (pr.Owner != null && pr.Owner.Fraction == WeaponsFraction.Player) 
		{
			// Modifier effects apply only to player fire and add their damage through Hit(float),
			// so they also go to the shield first.
			AffectModifier(((Weapon)owner).CurrentModifier, pr.Damage);
			Profile.Current.Hit(curWeapon, this.UnitType, this.Health <= 0);
			if (this.Health <= 0)
			{
				AchievementHelper.ProcessAchievemnts();
				AchievementHelper.ProcessStrikeKillAchievemnts(pr.Owner.GetPlayerWeaponType(), this.UnitType);
			}
			else if (this.UnitType == UnitName.Engineer || this.UnitType == UnitName.Hummer)
			{
				// Engineers and Hummers that survive a player hit have a 10% chance to lose
				// control.
				if (Random.value < 0.1f && movenetsAI != null) 
				{
					movenetsAI.LoseControlHadling();
				}
			}
		}
	}
	
	/// <summary>
	/// Hit unit by specified damage value.
	/// </summary>
	/// <param name="damage">Damage.</param>
	public virtual void Hit(float damage)
	{
		if (ShieldEnergy > 0)
		{
			ShieldEnergy -= damage;
		}
		else
		{
			Health -= damage;
		}
	}
	
	/// <summary>
	/// Applies EMP effect with specified duration.
	/// </summary>
	/// <param name="Duration">Duration.</param>
	public virtual IEnumerator AffectEMP(float Duration)
	{
		// Stuns the unit, waits, then resumes it; AffectEMP(bool) leaves Soldier and Apache
		// unaffected.
		AffectEMP(false);
		yield return new WaitForSeconds(Duration);
		// A unit that died meanwhile is not resumed.
		if (!died)
			AffectEMP(true);
	}
	
	/// <summary>
	/// Affects unit with modifier and projectile damage.
	/// </summary>
	/// <param name="effect">Effect.</param>
	/// <param name="initialDamage">Initial damage.</param>
	public override void AffectModifier(ModifierEffect effect, float initialDamage)
	{
		switch (effect) 
		{
		case ModifierEffect.BulletPlusOne:
			Hit(1);
			break;
		case ModifierEffect.BulletPlusTwo:
			Hit(2);
			break;
		case ModifierEffect.BulletSlowing:
			movenetsAI.SlowDown();
			break;
		case ModifierEffect.FShellEmp:
			// Unity cannot start a coroutine on an inactive object, so the EMP stun is skipped
			// when the unit is inactive.
			if (this.gameObject.activeSelf)
				StartCoroutine(AffectEMP(1f));
			break;
		case ModifierEffect.FShellFiftyPercent:
			// Percentage modifiers scale the projectile damage; for example ShellTenPercent on a
			// 40-damage hit adds Hit(4).
			Hit(initialDamage*0.5f);
			break;
		case ModifierEffect.RayExpandFiftyPercent:
			Hit(initialDamage*0.5f);
			break;
		case ModifierEffect.RayPlusOne:
			Hit(1);
			break;
		case ModifierEffect.RocketEmp:
			if (this.gameObject.activeSelf)
				StartCoroutine(AffectEMP(1.5f));
			break;
		case ModifierEffect.RocketFurious:
			break;
		case ModifierEffect.ShellEMP:
			if (this.gameObject.activeSelf)
				StartCoroutine(AffectEMP(1.5f));
			break;
		case ModifierEffect.ShellTenPercent:
			Hit(initialDamage*0.1f);
			break;
		case ModifierEffect.ShellUranimThirtyPercent:
			Hit(initialDamage*0.3f);
			break;
		case ModifierEffect.none:
			break;
		}
	}
	
	/// <summary>
	/// Resets unit movement to its start.
	/// </summary>
	public virtual void ResetMovement()
	{
		if (movenetsAI != null) 
		{
			movenetsAI.Reset();
		}
	}

	/// <summary>
	/// Triggers the reached given object.
	/// </summary>
	/// <param name="movementTarget">Movement target.</param>
	/// <param name="reachedObject">Reached object.</param>
	public virtual void TriggerZoneReached(Vector3 movementTarget, TriggerObject reachedObject)
	{
		CurrentTriggerObject = reachedObject;
		MoveFromRouteTo(movementTarget);
	}
	
	/// <summary>
	/// Returns unit to route.
	/// </summary>
	public virtual void BackToRoute()
	{
		movenetsAI.BackToRoute();
		animationMoveStarted = false;
	}

	/// <summary>
	/// Move unit to specified point.
	/// </summary>
	public virtual void MoveFromRouteTo(Vector3 movingTarget)
	{
		movenetsAI.MoveTo(movingTarget);
	}

	/// <summary>
	/// Sets the objective.
	/// </summary>
	/// <returns><c>true</c>, if objective was set, <c>false</c> otherwise.</returns>
	/// <param name="objective">Objective.</param>
	public virtual bool SetObjective( GroundUnitObjective objective )
	{
		// A null objective is always accepted and sends the unit back to its route; a completed or
		// already recorded objective is refused with false.
		if( completedObjectives.Contains( objective ) == false || objective == null ) // objective == null for BackToRoute
		{
			if( objective != null && objective.IsComplete )
			{
				return false;
			}
			
			Objective = objective;
			
			if( Objective == null || Objective.ObjectiveState == GroundUnitObjectiveState.None)
			{
				BackToRoute();
			}
			else
			{
				// An active objective stops movement animation by playing Idle on every LOD.
				foreach (Animation anim in UnitAnimations) 
				{
					if (anim != null)
					{
						anim.Play(Idle, PlayMode.StopAll);
					}
				}
			}

			return true;
		}
		return false;
	}

	/// <summary>
	/// Gets the delta damage.
	/// </summary>
	/// <returns>The delta damage of a weapon scaled by unit rank.</returns>
	public override float GetDeltaDamage()
	{
		// RankInfo is fetched lazily; for example DamageIncrease 1.5 at rank value 2 gives 3.
		if (this.RankInfo == null) 
			RankInfo = GroundUnitRankHelper.GetUnitRankInfo(UnitType);
		
		return RankInfo.DamageIncrease * (int)UnitRank;
	}
	
	/// <summary>
	/// Makes an objective complete.
	/// </summary>
	/// <param name="guo">Completed objective.</param>
	public void MakeObjectiveComplete( GroundUnitObjective guo )
	{
		// Only the current objective is recorded; completing it twice is logged, and completing
		// any other objective does nothing.
		if( guo == Objective && completedObjectives.Contains( guo ) == false )
		{
			completedObjectives.Add( Objective );
		}
		else if( guo == Objective && completedObjectives.Contains( guo ) == true)
		{
			Debug.LogError( "Objective: " + guo + " has been completed already" );
		}
	}

	/// <summary>
	/// Replaces the shared pool with an empty one; the effect objects already created are not
	/// destroyed here.
	/// </summary>
	public static void ClearDeathEffects() 
	{
		cachedDeathEffects = new Dictionary<UnitName, List<ExplosionEffect>>();
	}

	/// <summary>
	/// Die specified timeout.
	/// </summary>
	/// <param name="timeout">Timeout.</param>
	protected override void Die( float timeout = 0.0f )
	{
		died = true;
		
		if( TurretTarget != null )
		{
			TurretTarget.OnDestroyed -= TurretTarget_OnDestroyed;
		}

		if (DieEffect != null)
		{
			ExplosionEffect dieEffect = GetFreeOrInstantiateNew(this.UnitType, DieEffect);
			if (dieEffect != null)
			{
				dieEffect.Init(Transform.position);
			}
		}

		// The per-rank increase is truncated to int before multiplying; for example an initial 50
		// with MoneyIncrease 2.7 at rank 3 gives 50 + 2*3 = 56.
		int moneyEarn = GroundUnitRankHelper.GetInitialMoneyInfo(this.UnitType) + (int)this.RankInfo.MoneyIncrease * (int)UnitRank;
		int expEarn = GroundUnitRankHelper.GetInitialExpInfo(this.UnitType) + (int)this.RankInfo.ExperienceIncrease * (int)UnitRank;
		GuiManager.ShowKillUnitInfos(moneyEarn, expEarn, Transform.position );

		Profile.Current.AddExperience(expEarn);
		ScoreloopHelper.AddExp(expEarn);

		// Money is credited here only outside campaign missions; experience is always credited.
		if (!MissionManager.IsCampaign)
			Profile.Current.AddMoney(moneyEarn);


		if( movenetsAI != null )
		{
			movenetsAI.enabled = false;
			boxCollider.enabled = false;
		}
		if( weapons != null )
		{
			foreach( GroundUnitWeapon w in weapons )
			{
				w.enabled = false;
			}
		}
		MissionManager.GroundUnitExploded( this, timeout);

		StopCoroutine( "AffectEMP" );
		CurrentTriggerObject = null;
		base.Die( timeout );
	}

	protected virtual void Update()
	{
		// Set every frame before the checks below, so it is set even when the unit is dead.
		rescanRenderesForActiveLods = true;
		if( inited == false )
		{
			Debug.LogWarning( "Unitialized UNIT \"" + name + "\" forcing initialization" );
			Init( UnitRank );
		}
		if( died )
		{
			return;
		}

		// Plays Idle, then queues Walking for soldiers or Move for other types; BackToRoute and
		// the end of an EMP stun clear the flag to restart this.
		if( animationMoveStarted == false )
		{
			animationMoveStarted = true;
			foreach (Animation anim in UnitAnimations) 
			{
				if (anim != null)
				{
					
					anim.Play(Idle, PlayMode.StopAll);
					if (UnitType == UnitName.Soldier)
					{
						anim.Play( Walking, AnimationPlayMode.Queue);
					}
					else
					{
						anim.Play( Move, AnimationPlayMode.Queue);
					}
				}
			}
		}

		// Crafting and unit creation run every frame while their state holds; any other state
		// whose sector differs from the current trigger sector clears the objective.
		if ( Objective != null && Objective.ObjectiveState != GroundUnitObjectiveState.None ) 
		{
			if( Objective.ObjectiveState == GroundUnitObjectiveState.Crafting ) 
			{
				Objective.Craft( this, CurrentTriggerObject.Sector );
			}else if( Objective.ObjectiveState == GroundUnitObjectiveState.NewUnitCreation) 
			{
				if( !Objective.InstantiateNewUnits( this ) ) 
				{
					Debug.LogError( "Trying to complete already completed objective" );
					SetObjective( null );
				}
			}
			else if( Objective.ObjectiveState == GroundUnitObjectiveState.SectorEngage) 
			{
				Objective.EngageSector(CurrentTriggerObject.Sector);
			}
			else if( Objective.ObjectiveSector != CurrentTriggerObject.Sector)
			{
				Debug.LogError( "Executing mismatch objective" );
				SetObjective( null );
			}
		}
	}
	
	/// <summary>
	/// Handles the objective being destroyed.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">Event.</param>
	private void TurretTarget_OnDestroyed(object sender, System.EventArgs e)
	{
		TurretTarget.OnDestroyed -= TurretTarget_OnDestroyed;
		// Moves on to the static objective of the next sector and follows it; a living unit also
		// drops its objective and returns to its route.
		TurretTarget = MissionManager.GetStaticObjective(TurretTarget.TurretSector + 1);
		if( TurretTarget != null )
		{
			TurretTarget.OnDestroyed += TurretTarget_OnDestroyed;
		}
		if( died == false )
		{
			SetObjective( null );
		}
	}

	private Renderer CollectLodRenderers( GameObject go)
	{
		if( go.renderer != null )
			return go.renderer;

		for (int i=0; i<go.transform.childCount; i++) 
		{
			Renderer r = CollectLodRenderers (go.transform.GetChild(i).gameObject);
			if( r != null )
				return r;
		}

		return null;
	}

	/// <summary>
	/// Enables or disables movement and weapons together; a stun plays Idle on every LOD, and the
	/// resume clears animationMoveStarted so Update starts the move animations again.
	/// </summary>
	private void AffectEMP( bool affect )
	{
		switch (UnitType) 
		{
		case UnitName.Soldier:
		case UnitName.Apache:
			break;
		default:
			movenetsAI.enabled = affect;
			foreach (GroundUnitWeapon gw in weapons)
			{
				if (gw != null)
				{
					gw.enabled = affect;
				}
			}

			if (!affect) 
			{
				foreach (Animation anim in UnitAnimations) 
				{
					if (anim != null)
					{
						anim.Play(Idle, PlayMode.StopAll);
					}
				}
			} 
			else 
			{
				animationMoveStarted = false;
			}
			break;
		}
	}

	static ExplosionEffect GetFreeOrInstantiateNew(UnitName unitType, GameObject dieEffectPrefab)
	{
		if (!cachedDeathEffects.ContainsKey(unitType))
		{
			cachedDeathEffects.Add(unitType, new List<ExplosionEffect>());		
		}

		List<ExplosionEffect> curList = cachedDeathEffects[unitType];
		for (int i=0; i<curList.Count; i++) 
		{
			// Entries whose objects were destroyed compare equal to null in Unity and are dropped;
			// i-- keeps the next entry from being skipped.
			if (curList [i] == null) 
			{
				curList.RemoveAt (i);
				i--;
			} 
			else if (!curList [i].IsActive) 
			{
				return curList [i];
			}
		}

		// Below the cap a new instance is made; if the prefab has no ExplosionEffect, null is
		// returned and nothing is pooled.
		if (curList.Count < maxEffects) 
		{
			GameObject newEffect = (GameObject) Object.Instantiate(dieEffectPrefab);
			ExplosionEffect expl = newEffect.GetComponent<ExplosionEffect>();
			if (expl != null)
			{
				curList.Add(expl);
			}
			return expl;
		} 
		else 
		{
			// When the pool is full, the first entry is stopped and moved to the end, so the next
			// overflow reuses the entry after it.
			ExplosionEffect oldestEffect = curList[0];
			oldestEffect.StopnClear();
			curList.RemoveAt(0);
			curList.Add(oldestEffect);

			return oldestEffect;
		}
	}
}
