/*
 * A gun unit that animates its first weapon whenever it accepts an objective. When attacking a
 * target, it swings the muzzle up to a lobbing pitch and the tower round toward the target. When
 * moving, it returns both to rest and disables movenetsAI until both animations can finish.
 * SetObjective computes the start and target rotations, and Update then runs the muzzle and tower
 * animations one after the other, each advancing a 0-to-1 fraction.
 */
using System.Collections;
using UnityEngine;

public class M109GroundUnit : GroundUnitBase
{
    private bool startAnimationTower;
    private bool startAnimationMuzzle;

    /// <summary>
    /// Fractions of the animation per second: 0.2 makes the tower take 5 s and 0.3 the muzzle about
    /// 3.3 s.
    /// </summary>
    public float TowerRotationSpeed = 0.2f;
    public float MuzzleRotationSpeed = 0.3f;

    private Quaternion initialTowerRotation;
    private Quaternion initialMuzzleRotation;
    private Quaternion targetTowerRotation;
    private Quaternion targetMuzzleRotation;

    private GroundUnitWeapon weapon;
    private float tTower;
    private float tMuzzle;

    public override bool IsTargetingNow { get { return startAnimationMuzzle || startAnimationTower; } }

    public override void Init(StageRank unitRank)
    {
        base.Init(unitRank);
        // Only the first weapon is animated.
        weapon = weapons[0];
    }

    /// <summary>
    /// Unlike the other unit types, this does not call MoveFromRouteTo after the base handling.
    /// </summary>
    public override void TriggerZoneReached(UnityEngine.Vector3 movementTarget, TriggerObject reachedObject)
    {
        base.TriggerZoneReached(movementTarget, reachedObject);
    }

    public override bool SetObjective(GroundUnitObjective objective)
    {
        if (base.SetObjective(objective))
        {
            GetTargetRotations();
            return true;
        }

        return false;
    }

    protected override void Update()
    {
        base.Update();

        if (startAnimationMuzzle)
        {
            // Every transform in the list gets the same rotation; a missing list sets tMuzzle to 2
            // so the step ends at once.
            if (weapon.MuzzleOfWeaponLODSTransforms != null)
            {
                tMuzzle += Time.deltaTime * MuzzleRotationSpeed;
                var newRotation = Quaternion.Lerp(initialMuzzleRotation, targetMuzzleRotation, tMuzzle);
                foreach (var tr in weapon.MuzzleOfWeaponLODSTransforms)
                    tr.localRotation = newRotation;
            }
            else tMuzzle = 2;

            // When the muzzle finishes, the tower starts only if its own fraction is still below
            // 1, so each part runs at most once per objective.
            if (tMuzzle > 1)
            {
                startAnimationTower = tTower < 1;
                startAnimationMuzzle = false;
            }
        }

        if (startAnimationTower)
        {
            if (weapon.TowerOfWeaponLODTransforms != null)
            {
                tTower += Time.deltaTime * TowerRotationSpeed;
                var newRotation = Quaternion.Lerp(initialTowerRotation, targetTowerRotation, tTower);
                foreach (var tr in weapon.TowerOfWeaponLODTransforms)
                    tr.localRotation = newRotation;
            }
            else tTower = 2;

            if (tTower > 1)
            {
                startAnimationTower = false;
                startAnimationMuzzle = tMuzzle < 1;
            }
        }
    }

    protected override void Die(float timeout = 0)
    {
        if (UnitAnimations != null && CurrentLod >= 0 && UnitAnimations[CurrentLod] != null)
        {
            UnitAnimations[CurrentLod].Stop();
            AnimationClip ani = null;
            switch (Random.Range(0, 3))
            {
                case 0:
                    ani = UnitAnimations[CurrentLod].GetClip(DeathM);
                    break;
                case 1:
                    ani = UnitAnimations[CurrentLod].GetClip(Death1);
                    break;
                default:
                    ani = UnitAnimations[CurrentLod].GetClip(Death2);
                    break;
            }

            UnitAnimations[CurrentLod].Play(ani.name);
            timeout = ani.length;
        }
        // Stopped by the same string name it was started with.
        StopCoroutine("BackToRouteAfterAni");
        base.Die(timeout);
    }

    private void GetTargetRotations()
    {
        // Index 0 is the reference transform for measuring; the results are applied to every
        // transform in the lists.
        int i = 0;
        // A missing transform list is skipped, as Update skips it.
        if (weapon.TowerOfWeaponLODTransforms != null)
            initialTowerRotation = weapon.TowerOfWeaponLODTransforms[i].localRotation;
        if (weapon.MuzzleOfWeaponLODSTransforms != null)
            initialMuzzleRotation = weapon.MuzzleOfWeaponLODSTransforms[i].localRotation;

        tMuzzle = 0;
        tTower = 0;

        if (Objective != null)
        {
            if (Objective.ObjectiveState == GroundUnitObjectiveState.DestroyingMinorTargets || Objective.ObjectiveState == GroundUnitObjectiveState.DestroyingTurretTarget)
            {
                if (Target != null && weapon.TowerOfWeaponLODTransforms != null)
                {
                    startAnimationMuzzle = true;

                    // LookAt is used only to measure: the yaw toward the target is kept, x and z
                    // are dropped, and the tower's rotation is put back afterwards.
                    weapon.TowerOfWeaponLODTransforms[i].LookAt(Target.AimPoint);
                    targetTowerRotation = weapon.TowerOfWeaponLODTransforms[i].localRotation;
                    var euler = targetTowerRotation.eulerAngles;
                    euler.x = 0;
                    euler.z = 0;
                    targetTowerRotation = Quaternion.Euler(euler);

                    var midPoint = (weapon.TowerOfWeaponLODTransforms[i].position + Target.AimPoint) / 2;
                    // The aim point lies above the midpoint by the full distance. For a target 40
                    // units away on level ground, it is 20 units out and 40 up, a pitch of about
                    // 63 degrees.
                    var highPoint = midPoint + ((weapon.TowerOfWeaponLODTransforms[i].position - Target.AimPoint).magnitude) * Vector3.up;
                    weapon.TowerOfWeaponLODTransforms[i].LookAt(highPoint);
                    targetMuzzleRotation = weapon.TowerOfWeaponLODTransforms[i].localRotation;
                    euler = targetMuzzleRotation.eulerAngles;
                    euler.y = 0;
                    euler.z = 0;
                    targetMuzzleRotation = Quaternion.Euler(euler);

                    weapon.TowerOfWeaponLODTransforms[i].localRotation = initialTowerRotation;
                }
            }
        }
        if (Objective == null || Objective.ObjectiveState == GroundUnitObjectiveState.MovingToNextTriggerZone)
        {
            // Only the tower is started here; when it finishes, Update starts the muzzle because
            // tMuzzle was reset to 0, so both return to identity.
            startAnimationTower = true;

            targetMuzzleRotation = targetTowerRotation = Quaternion.identity;

            // StartCoroutine fails on an inactive object, so a unit still waiting in its group
            // is not paused.
            if (this.gameObject.activeSelf)
            {
                movenetsAI.enabled = false;
                // The pause equals both full animations back to back: 1/0.2 + 1/0.3 is about 8.3 s
                // at default speeds.
                StartCoroutine("BackToRouteAfterAni", 1 / TowerRotationSpeed + 1 / MuzzleRotationSpeed);
            }
        }
    }

    private IEnumerator BackToRouteAfterAni(float aniTime)
    {
        yield return new WaitForSeconds(aniTime);
        // A unit that died meanwhile is not resumed.
        if (!died)
        {
            movenetsAI.enabled = true;
            movenetsAI.SetNavigationAllowed(true);
        }
    }

    private void OnDisable()
    {
    }
}
