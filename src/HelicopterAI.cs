/*
 * Flies a helicopter around the selected turret in a three-state loop. It first flies out to a
 * point about 400 units away along the turret's facing, then heads at the turret, then strafes
 * while slowing, and breaks off back to safety when it comes horizontally within 50 units. Each
 * Update takes a terrain raycast under the craft and the vectors to the target point and the
 * turret. It then runs the state logic, clamps the speed, moves the craft while holding it 20 to
 * 50 units above the ground, and turns the nose. All speed changes build up in CurrentSpeed.
 */
using UnityEngine;
using Navigation;

public class HelicopterAI : UnityBehaviour
{
    public float MaxSpeed = 50;
    public float HeliAcceleration = 5;
    public float HeliDecelerationSpeed = 15;
    public float CurrentSpeed;

    Vector3 TargetVector;
    Vector3 vel = Vector3.zero;
    Vector3 toTurretVector;
    Vector3 randStrafeVec;
    /// <summary>
    /// The squared thresholds are 400² = 160000 for leaving toSafe, 200² = 40000 for entering
    /// Attack and 50² = 2500 for the horizontal break-off. safeDistance and safeDistanceSqr must be
    /// changed together.
    /// </summary>
    float safeDistance = 400;
    float safeDistanceSqr = 160000;
    float attackDistanceSqr = 40000;
    float toSafeSqrDistance = 2500;
    RaycastHit rHit;
    Vector3 targetPoint;
    AttackState currentState = AttackState.toSafe;
    bool needGetTargetPoint = true;
    Transform turretTarget;

    public AttackState CurrentState { get { return this.currentState; } }

    void SlowDown(float factor = 1)
    {
        CurrentSpeed -= HeliDecelerationSpeed * factor * Time.deltaTime;
    }

    void Accelerate(float factor = 1)
    {
        CurrentSpeed += HeliAcceleration * factor * Time.deltaTime;
    }

    void Update()
    {
        // Switching to another turret restarts the cycle from toSafe.
        if (turretTarget == null || turretTarget != TurretHelper.SelectedTurret.Transform)
        {
            turretTarget = TurretHelper.SelectedTurret.Transform;
            this.currentState = AttackState.toSafe;
        }

        Physics.Raycast(Transform.position + (Vector3.up * 250), Vector3.down, out rHit, 500, 16 /*terrain layer*/);

        // Uses the targetPoint left from earlier frames, since UpdateStates may replace it only
        // afterwards.
        TargetVector = targetPoint - Transform.position;
        toTurretVector = turretTarget.position - Transform.position;
        UpdateStates();
        UpdateSpeed();
        UpdatePosition();
        UpdateForward();
    }

    void UpdateForward()
    {
        Vector3 dir = targetPoint - Transform.position;
        dir.y = 0.01f;
        // The smoothing time grows from 1 s toward 2 s as speed nears MaxSpeed, so faster flight
        // turns more slowly. The small fixed dir.y keeps the nose nearly level and the direction
        // from being zero when the craft is right above the point.
        this.Transform.forward = Vector3.SmoothDamp(this.Transform.forward, dir.normalized, ref vel, 1 + CurrentSpeed / MaxSpeed,
            MaxSpeed);
    }

    void UpdateStates()
    {
        switch (currentState)
        {
            case AttackState.toSafe:
                if (needGetTargetPoint)
                {
                    // Uses the turret's horizontal facing, jittered by up to ±0.5 on x and z and
                    // then normalized, to set a point 400 units out and 50 units up.
                    Vector3 safeVec = TurretHelper.SelectedTurret.HorizontalRotation.forward;
                    safeVec.y = 0;
                    safeVec += new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 0, UnityEngine.Random.Range(-0.5f, 0.5f));
                    targetPoint = TurretHelper.SelectedTurret.Transform.position + safeVec.normalized * safeDistance + (Vector3.up * 50f);
                    needGetTargetPoint = false;
                }
                Accelerate(1);
                Debug.DrawLine(Transform.position, turretTarget.position, Color.blue);
                break;
            case AttackState.toTarget:
                if (needGetTargetPoint)
                {
                    UpdateTarget();
                    needGetTargetPoint = false;
                }
                // Pitch is corrected only once the heading is within 30° of the target.
                if (LeftRightAngleToTarget() < 30)
                {
                    RotateUD();
                }
                Accelerate(1);
                Debug.DrawLine(Transform.position, targetPoint, Color.green);
                break;
            case AttackState.Attack:
                Debug.DrawLine(Transform.position, targetPoint, Color.red);
                // Strafes only when lined up within 5°, and speed bleeds off at a tenth of the
                // normal rate.
                if (this.LeftRightAngleToTarget() < 5)
                {
                    Transform.Translate(randStrafeVec * Time.deltaTime, Space.World);
                }
                this.SlowDown(0.1f);
                break;
        }
        // The three checks run in order, so a craft that enters Attack this frame is sent back to
        // toSafe at once if it is also within 50 units horizontally.
        if (toTurretVector.sqrMagnitude < this.attackDistanceSqr && this.currentState == AttackState.toTarget)
        {
            this.currentState = AttackState.Attack;
            // Random horizontal drift, each component between -10 and 10 units per second.
            this.randStrafeVec = new Vector3(UnityEngine.Random.value * 2 - 1, 0, UnityEngine.Random.value * 2 - 1) * 10f;
        }

        Vector3 putVec = toTurretVector;
        putVec.y = 0;
        if (putVec.sqrMagnitude < toSafeSqrDistance && this.currentState != AttackState.toSafe)
        {
            this.currentState = AttackState.toSafe;
            this.SlowDown(2);
            needGetTargetPoint = true;
        }

        // Leaving toSafe uses full 3D distance, while the break-off test above ignores height.
        if (toTurretVector.sqrMagnitude > this.safeDistanceSqr && this.currentState == AttackState.toSafe)
        {
            this.currentState = AttackState.toTarget;
            needGetTargetPoint = true;
        }
    }

    void UpdateTarget()
    {
        if (needGetTargetPoint && TurretHelper.SelectedTurret != null)
        {
            targetPoint = TurretHelper.SelectedTurret.Transform.position;
        }
    }

    void UpdateSpeed()
    {
        // The floor of 10 keeps the helicopter moving at all times.
        CurrentSpeed = Mathf.Clamp(CurrentSpeed, 10, MaxSpeed);
    }

    void UpdatePosition()
    {
        Debug.DrawLine(Transform.position, Transform.position + Transform.forward * 100, Color.yellow);

        Vector3 vecToMove = Transform.forward * Time.deltaTime * CurrentSpeed;
        float p0y = Transform.position.y + vecToMove.y;
        // Checks the predicted height over the last terrain hit. At 10 units it adds 0.2 of lift
        // and slows with a factor of 4. At 100 units it sets a small descent and slows with a
        // factor of 0.1.
        if (p0y - rHit.point.y < 20)
        {
            vecToMove.y += 0.2f;
            SlowDown(40 / (p0y - rHit.point.y));
        }
        else if (p0y - rHit.point.y > 50)
        {
            vecToMove.y = -0.1f;
            SlowDown(10 / (p0y - rHit.point.y));
        }
        Transform.Translate(vecToMove, Space.World);

        // A steady half-rate acceleration every frame offsets the altitude slowdowns.
        Accelerate(0.5f);
    }

    /// <summary>
    /// Yaw difference between the nose and TargetVector, folded into 0 to 180 degrees. A nose at
    /// 170° and a target at -170° give 340, which folds to 20.
    /// </summary>
    float LeftRightAngleToTarget()
    {
        float fwd = Mathf.Atan2(Transform.forward.x, Transform.forward.z) * Mathf.Rad2Deg;
        float tV = Mathf.Atan2(TargetVector.normalized.x, TargetVector.normalized.z) * Mathf.Rad2Deg;
        if (fwd > tV)
        {
            fwd -= tV;
        }
        else
        {
            fwd = tV - fwd;
        }
        if (fwd > 180) { fwd = 360 - fwd; }
        return fwd;
    }

    /// <summary>
    /// The same folding, measured in the world Y–Z plane toward the turret with x left out.
    /// </summary>
    float UpDownAngleToTarget()
    {
        float fwd = Mathf.Atan2(Transform.forward.y, Transform.forward.z) * Mathf.Rad2Deg;
        float tV = Mathf.Atan2(toTurretVector.normalized.y, toTurretVector.normalized.z) * Mathf.Rad2Deg;
        if (fwd > tV)
        {
            fwd -= tV;
        }
        else
        {
            fwd = tV - fwd;
        }
        if (fwd > 180) { fwd = 360 - fwd; }
        return fwd;
    }

    /// <summary>
    /// velo is new on each call and the smoothing time is 0.1 s, so each call makes a quick partial
    /// snap toward targetPoint.
    /// </summary>
    void RotateUD()
    {
        if (UpDownAngleToTarget() > 5)
        {
            SlowDown(1);
            Vector3 velo = Vector3.zero;
            Vector3 dir = (targetPoint - Transform.position).normalized;
            this.Transform.forward = Vector3.SmoothDamp(this.Transform.forward, dir.normalized, ref velo, 0.1f,
                MaxSpeed);
        }
    }
}
