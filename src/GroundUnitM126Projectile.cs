/*
 * Moves a shell in a straight line, fast enough to cover the distance to the target point in 0.05
 * seconds. Once the trail's lifetime has passed, it stops moving by disabling the component.
 */
using UnityEngine;

public class GroundUnitM126Projectile : ProjectileBase
{
    public TrailRenderer ProjectileLine;

    private float time = 0.05f;
    private Vector3 target;
    private float elapsedTime;

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        ProjectileType = ProjectileType.Shells;
        base.Init(owner, from, direction, speed, damage);

        enabled = true;

        UnityBehaviour.Active(Transform, false, ProjectileLine.time);

        particleSystem.Clear();
        particleSystem.Play();

        target = direction;
        
        Direction = target - Transform.position;
        // Dividing by time makes Direction a velocity: a target 100 units away gives 2000 units
        // per second.
        Direction = Direction / time;

        elapsedTime = 0;
    }

    protected override void Update()
    {
        Transform.Translate(Direction * Time.deltaTime, Space.World);        
        if (elapsedTime > ProjectileLine.time)
        {
            enabled = false;
        }
        elapsedTime += Time.deltaTime;
    }

    protected override void UpdatePhysics(float fwdStepMngt, bool DisableWhenHit = true, float DisableTime = 0)
    {

    }
}
