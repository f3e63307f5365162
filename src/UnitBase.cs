/*
 * Holds the base state of a ground unit: health with a death trigger, shield energy, rank-based
 * maximum health, distance to the camera, once-per-frame visibility and a cached level of detail.
 * Init runs before use. It clears the death flag, computes maximum health from the type's base
 * health plus a per-rank increase, fills health and shield, and gives typed units a life bar.
 * Setting Health to zero or below calls Die once. Die raises OnDied and removes the life bar, and
 * OnDestroy raises OnGameObjectDestoyed.
 */
using UnityEngine;
using System;

public class UnitBase : UnityBehaviour
{
    public float sqrDistanceToCamera;
    public UnitName UnitType;
    public StageRank UnitRank;

    protected float CurrentHealth;
    protected bool died;

    public GroundUnitObjective Objective
    {
        get;
        protected set;
    }

    /// <summary>
    /// Uses the objective's script when an objective is set, and otherwise falls back to
    /// TurretTarget, which may be null.
    /// </summary>
    public ObjectiveForEnemy Target
    {
        get
        {
            if (Objective != null)
                return Objective.ObjectiveScript;

            return TurretTarget;
        }
    }

    public virtual bool IsTargetingNow
    {
        get { return false; }
    }

    int currentCachedLod = 0;
    /// <summary>
    /// Returns the cached index unless a rescan was requested. A rescan stores the index of the
    /// first visible renderer and clears the request.
    /// </summary>
    public int CurrentLod
    {
        get
        {


            if (rescanRenderesForActiveLods == false)
                return currentCachedLod;

            for (int i = 0; i < GroundUnitsLodsRenderers.Length; i++)
            {
                if (GroundUnitsLodsRenderers[i].isVisible)
                {
                    currentCachedLod = i;
                    rescanRenderesForActiveLods = false;
                    return i;
                }
            }
            // When no renderer is visible, the request stays set, so the next read scans again.
            return -1;
        }
    }

    public bool IsDead
    {
        get { return died; }
    }

    [SerializeField]
    public float initialShieldEnergy = -1;
    protected float currentShieldEnergy = -1;

    protected float MaxHealth = 1;
    public float Health
    {
        get { return CurrentHealth; }
        set
        {
            if (CurrentHealth != value)
            {
                CurrentHealth = value;
                // Zero health is dead; the died check keeps Die from running twice.
                if (CurrentHealth <= 0
                    && !died)
                {
                    Die();
                }
            }
        }
    }

    public float Health01
    {
        // For example, 30 health out of 120 gives 0.25. MaxHealth starts at 1, so a read before
        // Init does not divide by zero.
        get { return CurrentHealth / MaxHealth; }
    }

    public float Shield01
    {
        get { return currentShieldEnergy / initialShieldEnergy; }
    }

    public event System.Action<UnitBase> OnGameObjectDestoyed;

    /// <summary>
    /// Used as a layer mask value; 16 selects layer 4 only.
    /// </summary>
    const int playerObjectLayerMask = 16;

    private float lastUpdateVisibilityTime;
    private bool currentVisibleFlag;
    public virtual bool IsVisible
    {
        get
        {
            // The linecast runs at most once per frame time, and other reads in the same frame
            // reuse its result.
            if (lastUpdateVisibilityTime != Time.time)
            {
                lastUpdateVisibilityTime = Time.time;
                // The unit counts as visible when nothing on the masked layer lies between a point
                // 2 units above it and the camera.
                currentVisibleFlag = !Physics.Linecast(Transform.position + Vector3.up * 2,
                    GameViewCamera.MainCameraTransform.position, playerObjectLayerMask);
            }
            return currentVisibleFlag;

        }
    }

    public float ShieldEnergy
    {
        get { return currentShieldEnergy; }
        protected set { currentShieldEnergy = value; }
    }

    public GroundUnitRankInfo RankInfo
    {
        get;
        protected set;
    }

    public virtual void Init(StageRank unitRank)
    {
        died = false;

        UnitRank = unitRank;
        RankInfo = GroundUnitRankHelper.GetUnitRankInfo(UnitType);
        // For example, a base health of 100, an HPIncrease of 20 and a rank that casts to 2 give
        // 140.
        MaxHealth = GroundUnitRankHelper.GetInitialHealthInfo(UnitType)
            + RankInfo.HPIncrease * (int)UnitRank;

        CurrentHealth = MaxHealth;
        ShieldEnergy = initialShieldEnergy;

        // Units of type None get no life bar.
        if (UnitType != UnitName.None)
            LifeBarIndicator.Assign(this);
    }

    public event EventHandler OnDied;

    /// <summary>
    /// When set to true, the next CurrentLod read scans the renderers again.
    /// </summary>
    protected bool rescanRenderesForActiveLods = false;
    protected Renderer[] GroundUnitsLodsRenderers;
    protected Animation[] UnitAnimations;


    protected string Start_Walk = "start_walking";
    protected string Walking = "walking";
    protected string End_Walk = "end_walking";

    protected string Death1 = "death_1";
    protected string Death2 = "death_2";

    protected string DeathM = "death_MEGA";

    protected string Idle = "idle";
    protected string Move = "move";

    protected bool animationMoveStarted = false;


    protected ObjectiveForEnemy TurretTarget;

    public virtual float GetDeltaDamage()
    {
        return 0;
    }

    public virtual void AffectModifier(ModifierEffect effect, float initalDamage)
    {
    }

    public void UpdateDistanceToCamera()
    {
        sqrDistanceToCamera = GameViewCamera.SqrDistanceToMe(Transform);
    }

    /// <summary>
    /// Sends this unit as the sender with null event arguments, then removes its life bar.
    /// </summary>
    protected virtual void Die(float timeout = 0)
    {
        if (OnDied != null)
            OnDied.Invoke(this, null);

        LifeBarIndicator.Die(this);
    }

    protected virtual void OnDestroy()
    {

        if (OnGameObjectDestoyed != null)
            OnGameObjectDestoyed.Invoke(this);
    }
}
