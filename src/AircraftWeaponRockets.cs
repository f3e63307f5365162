/*
 * Launches homing rockets, one per child object, each steered toward a ground unit picked in Init,
 * or toward the ground point when it has no target or its target dies. Init picks targets with
 * FindTargets, scatters the children and records each rocket's target in rocketsTargets. Update
 * steers only active rockets through RocketMove, which deactivates a rocket, applies damage and
 * shows the hit effect once it comes within 3 units. The particle and trail settings depend on
 * whether the device is HD capable.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Audio;

public class AircraftWeaponRockets : AircraftSupportWeapon
{
    private static bool effectRegistered = false;
    private Vector3 randDirVec;
    public bool AllowMoveWithoutTarget = true;
    public float dampen = 0.04f;
    public float randomDir = 0.01f;
    public float rocketSpeed = 50;
    private Dictionary<Transform, GroundUnitBase> rocketsTargets = new Dictionary<Transform, GroundUnitBase>();

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        base.Init(owner, from, direction, speed, damage);
        // The speed passed in is replaced by rocketSpeed, which RocketMove uses both for the step
        // length and as the turn-rate cap.
        this.speed = rocketSpeed;

        // Rebuilt on every Init so Add below never meets a child already added by an earlier
        // launch.
        rocketsTargets = new Dictionary<Transform, GroundUnitBase>();

        ProjectileType = ProjectileType.ACSRockets;                
        var targets = FindTargets(Transform.childCount);
        for (int i = 0; i < Transform.childCount; ++i)
        {
            var child = Transform.GetChild(i);
            // With 6 rockets and 4 targets found, children 4 and 5 get null and fly to the ground
            // point, or are deactivated if AllowMoveWithoutTarget is false.
            GroundUnitBase groungUnit = (i >= targets.Count) ? null : targets[i];
            if (groungUnit != null || AllowMoveWithoutTarget)
            {
                child.localPosition = new Vector3(Random.Range(-Info.Radius, Info.Radius), Random.Range(-Info.Radius, Info.Radius), Random.Range(-Info.Radius, Info.Radius));
                child.forward = Transform.forward;
                child.Translate(Transform.forward * Random.Range(-100, 100));
                rocketsTargets.Add(child, groungUnit);
                ParticleSystem particleSystem = child.GetComponentInChildren<ParticleSystem>();
                TrailRenderer trailRenderer = child.GetComponentInChildren<TrailRenderer>();
                if (particleSystem == null)
                {
                    Debug.LogWarning("Warning: Aircraft rocket has no ParticleSystem Attached");
                }

                if (trailRenderer == null)
                {
                    Debug.LogWarning("Warning: Aircraft rocket has no TrailRenderer Attached");
                }

                //rocket settings depends of HD profile
                if (Version.IsHdCapable)
                {
                    //enable effect settings
                    if (particleSystem != null)
                    {
                        particleSystem.Clear();
                        particleSystem.Play();
                    }

                    //disable effect settings
                    if (trailRenderer != null)
                    {
                        trailRenderer.gameObject.Active(false, true);
                    }
                }
                else
                {
                    //disable effect settings
                    if (particleSystem != null)
                    {
                        particleSystem.gameObject.Active(false, true);
                    }
                }
            }
            else
            {
                child.Active(false, true);
            }
        }

        if (RegisterEffects && !effectRegistered)
        {
            effectRegistered = ProjectileHelper.RegisterHitEffetcs(ProjectileType, HitEffects);
        }

    }

    protected override void Update()
    {
        foreach (var kvp in rocketsTargets)
        {
            if(kvp.Key.gameObject.activeSelf) {
                RocketMove(kvp.Key, kvp.Value);
            }
        }
    }

    private void RocketMove(Transform rocket, GroundUnitBase target)
    {
        //направляем ракету в сторону цели
        Vector3 currentVelocity = Vector3.zero;
        // A dead or missing target redirects the rocket to targetPointOnGround, so a rocket whose
        // unit dies mid-flight still comes down at the ground point.
        Vector3 targetPosition = target == null || target.IsDead ? targetPointOnGround : target.Transform.position;
        Vector3 toDirection = (targetPosition - rocket.position).normalized;
        // currentVelocity is a local zero on each call, so every frame's turn is computed from
        // rest; dampen sets the smoothing time and speed caps how fast forward can change.
        rocket.forward = Vector3.SmoothDamp(rocket.forward, toDirection, ref currentVelocity, dampen, speed);

        //перемешаемся вперед на скорость * время кадра
        Vector3 velocityVector = rocket.forward * speed * Time.deltaTime;
        rocket.Translate(velocityVector);

        // если до цели осталось меньше 3 метров - отключаем ракету
        if ((rocket.position - targetPosition).sqrMagnitude < 9f)
        {
            // Reached when the squared distance is below 9, e.g. 2.5 units gives 6.25; the target
            // is only damaged if it is still alive.
            rocket.Active(false, true);
            // если есть цель - hit by bullets dmg
            if (target != null && !target.IsDead)
            {
                target.Hit(Info.Damage);
            }

            ShowHitEffect(rocket.position);
        }

        //немного рубии траекторию ракеты
        randDirVec.x = Random.Range(-randomDir, randomDir);
        randDirVec.y = Random.Range(-randomDir, randomDir);
        randDirVec.z = Random.Range(-randomDir, randomDir);
        // The jitter is added after the move, so it bends the next frame's heading rather than
        // this step; randDirVec is one field reused by every rocket.
        rocket.forward += randDirVec;
    }

    private void ShowHitEffect(Vector3 position)
    {
        if (RegisterEffects)
        {
            AudioManager.StopAudioClip(AudioEvent.Bombfall);
            ProjectileHelper.ShowProjectileHitEffect(this, position, (int)Assets.Scripts.Utils.Layer.Ground, Vector3.up);
            AudioManager.PlayAudioClipAtPosition(AudioEvent.ExplodeBIG, position, 1000f, false, 11);
        }
    }

    // finds -targetsCount- unit targets in radius
    // targetable units first, then the others
    private List<GroundUnitBase> FindTargets(int targetsCount)
    {
        List<GroundUnitBase> resultList = new List<GroundUnitBase>(targetsCount);
        var hits = Physics.OverlapSphere(targetPointOnGround, Info.Radius, 2048);
        // List for alive units with non-targetable type
        List<GroundUnitBase> tempList = new List<GroundUnitBase>();

        foreach (var hit in hits)
        {
            GroundUnitBase gUnit = hit.GetComponent<GroundUnitBase>();
            // Add alive targetable units to resultList
            // Alive untargetable units go to tempList
            if (gUnit != null && gUnit.Health > 0 && gUnit.UnitType != UnitName.Apache
                && (!rocketsTargets.ContainsValue(gUnit)))
            {
                // Alive non-Apache units go straight into the result, while Apache units wait in
                // tempList and only fill slots left over. Units without GroundUnitBase or with
                // Health of 0 or less are skipped. For 4 rockets with 2 other units and 3 Apaches
                // in range, the result is the 2 units plus the first 2 Apaches.
                resultList.Add(gUnit);
            }
            else if (gUnit != null && gUnit.Health > 0 && gUnit.UnitType == UnitName.Apache
                && (!rocketsTargets.ContainsValue(gUnit)))
            {
                tempList.Add(gUnit);
            }

            // Returning early stops the scan once every rocket has a target, leaving later
            // colliders unexamined.
            if (resultList.Count >= targetsCount)
            {
                return resultList;     
            }
        }

        // fill with units from tempList if there are no more possibile targetable units
        foreach (var gUnit in tempList)
        {
            if (resultList.Count >= targetsCount)
            {
                break;
            }
            resultList.Add(gUnit);    
        }

        return resultList;
    }
}
