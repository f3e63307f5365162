/*
 * Runs a helicopter unit whose GroundUnitWeapon components are enabled only while its AI is
 * attacking. It follows the mission's static objective from sector to sector. On death it falls
 * until it touches something or drops below y = -50, then explodes and reports to MissionManager.
 * Die starts the fall and grants rewards, and Update carries the fall out frame by frame.
 */
using Assets.Scripts.Audio;
using UnityEngine;

public class Helicopter : UnitBase
{
	public GameObject HelicopterExplosion;
	private BoxCollider ownCollider;
	private ParticleSystem DeathEffect;
	private HelicopterAI heliAi;
	private bool animateDeath = false;
	protected GroundUnitWeapon[] weapons;
	
	/// <summary>
	/// Collects the AI, the hidden death effect, the collider and all weapon components that Update
	/// and Die rely on, so it must run before Update; Start runs it with Rank1.
	/// </summary>
	public override void Init(StageRank unitRank)
	{
		base.Init(unitRank);
		
		heliAi = gameObject.GetComponent<HelicopterAI>();
		

		Transform deathEffectTransform = Transform.FindChild("DeathEffect");

		if (deathEffectTransform != null)
		{
			DeathEffect = deathEffectTransform.gameObject.GetComponent<ParticleSystem>();
			UnityBehaviour.Active(deathEffectTransform, false, true);
		}

		ownCollider = gameObject.GetComponent<BoxCollider>();
		weapons = gameObject.GetComponents<GroundUnitWeapon>();

		TurretTarget = MissionManager.GetStaticObjective();
		if (TurretTarget != null)
		{
			// Removing the handler before adding it keeps at most one subscription if Init runs
			// again with the same objective.
			TurretTarget.OnDestroyed -= TurretTarget_OnDestroyed;
			TurretTarget.OnDestroyed += TurretTarget_OnDestroyed;
		}

		UnitAnimations = new Animation[] {gameObject.animation};
		Objective = null;
	}
	
	/// <summary>
	/// killed is computed before the subtraction: a hit counts as a kill only while the helicopter
	/// is not yet marked dead and the damage is at least the remaining health, e.g. 50 health and
	/// 50 damage. Only player-owned projectiles update profile statistics and achievements.
	/// </summary>
	public void Hit(ProjectileBase pr)
	{
		bool killed = !died && Health <= pr.Damage;
		Health -= pr.Damage;
		if (pr.Owner != null && pr.Owner.Fraction == WeaponsFraction.Player)
		{
			Profile.Current.Hit(pr.Owner.GetPlayerWeaponType(), UnitType, killed);
            if (killed)
            {
                AchievementHelper.ProcessStrikeKillAchievemnts(pr.Owner.GetPlayerWeaponType(), UnitType);
                AchievementHelper.ProcessAchievemnts();
            }
		}
	}

    /// <summary>
    /// Reactivates the object at a new position, re-enables the AI and hides the death effect.
    /// </summary>
    public void Reset(Vector3 position)
	{
		UnityBehaviour.Active(Transform, true, true);
		Transform.position = position;
		if (heliAi != null)
		{
			heliAi.enabled = true;
		}

		animateDeath = false;
		if (DeathEffect != null)
		{
			UnityBehaviour.Active(DeathEffect.gameObject, false, true);
		}
	}

	void Start()
	{
		Init(StageRank.Rank1);
	}

	void Update()
	{
		foreach (GroundUnitWeapon weapon in weapons)
		{
			// Weapons fire only while the living helicopter's AI is in the Attack state. Update
			// needs heliAi and weapons set, so Init must have run.
			weapon.enabled = !died && heliAi.CurrentState == AttackState.Attack;
		}

		if (animateDeath)
        {
            // Falls at 50 units per second.
            Transform.position -= Vector3.up * Time.deltaTime * 50;
            // The collider is off during the overlap test, so the sphere check (mask 131856,
            // radius 2) cannot find the helicopter's own collider; it is switched back on
            // afterwards.
            if (ownCollider != null)
            {
                ownCollider.enabled = false;
            }
            // The crash ends on contact or below y = -50, so a fall with nothing beneath still
            // completes.
            if (Physics.CheckSphere(Transform.position, 2f, 131856) || Transform.position.y < -50f)
            {
                if (HelicopterExplosion != null)
                {
                    ExplosionEffect eff = ExplosionEffect.Get(HelicopterExplosion);
                    eff.Init(Transform.position);
       
                    AudioManager.PlayAudioClipAtPosition(AudioEvent.ExplodeBIG, Transform.position, 1000, false, 11);

                    if (DeathEffect != null)
                    {
                        DeathEffect.Clear();
                        DeathEffect.Stop();
                        UnityBehaviour.Active(DeathEffect.gameObject, false, true);
                    }
                }

                GuiManager.ShowKillUnitInfos(GroundUnitRankHelper.GetInitialMoneyInfo(UnitType),
                    GroundUnitRankHelper.GetInitialExpInfo(UnitType), Transform.position);

                // Clearing animateDeath after the report makes the explosion and report happen
                // once per death.
                MissionManager.HelicopterExploded(this, 0f);
                animateDeath = false;
            }
            if (ownCollider != null)
            {
                ownCollider.enabled = true;
            }
        }

	    sqrDistanceToCamera = GameViewCamera.SqrDistanceToMe(Transform);
	}

    /// <summary>
    /// When the current objective is destroyed, moves on to the next sector's objective and
    /// subscribes to it; with no further objective TurretTarget becomes null.
    /// </summary>
    private void TurretTarget_OnDestroyed(object sender, System.EventArgs e)
    {
        TurretTarget.OnDestroyed -= TurretTarget_OnDestroyed;
        TurretTarget = MissionManager.GetStaticObjective(TurretTarget.TurretSector + 1);
        if (TurretTarget != null)
        {
            TurretTarget.OnDestroyed += TurretTarget_OnDestroyed;
        }
    }

	/// <summary>
	/// Marks the unit dead, stops the AI and starts the fall that Update carries out; experience is
	/// always granted, money only outside campaign missions.
	/// </summary>
	protected override void Die(float timeout = 0)
	{
		died = true;
		if (heliAi != null)
		{
			heliAi.enabled = false;
		}

		animateDeath = true;

        if (DeathEffect != null)
        {
            UnityBehaviour.Active(DeathEffect.gameObject, true, true);
            DeathEffect.Play();
        }

        var expInfo = GroundUnitRankHelper.GetInitialExpInfo(UnitType);
        Profile.Current.AddExperience(expInfo);

        ScoreloopHelper.AddExp(expInfo);

		if (!MissionManager.IsCampaign)
		{
			Profile.Current.AddMoney(GroundUnitRankHelper.GetInitialMoneyInfo(UnitType));
		}
		
		if (weapons != null)
		{
			foreach (var weapon in weapons)
			{
				weapon.enabled = false;
			}
		}
		if (TurretTarget != null)
		{
			TurretTarget.OnDestroyed -= TurretTarget_OnDestroyed;
		}

		if (UnitAnimations != null && UnitAnimations[0] != null)
		{
			UnitAnimations[0].Stop();
            AnimationClip currentAnim = null;
			// Integer Range excludes 3, so each of the three death clips has an equal chance.
			switch(UnityEngine.Random.Range(0,3))
			{
			    case 0:
				    currentAnim = UnitAnimations[0].GetClip(DeathM);
				    break;
			    case 1:
				    currentAnim = UnitAnimations[0].GetClip(Death1);
				    break;
			    default:
				    currentAnim = UnitAnimations[0].GetClip(Death2);
				    break;
			}
            UnitAnimations[0].Play(currentAnim.name);
		}
		
		base.Die(timeout);
	}
}
