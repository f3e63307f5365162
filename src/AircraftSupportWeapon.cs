/*
 * A support projectile that ignores the speed and damage it is given and takes its damage from the
 * stats for its Type. It spawns 400 units behind the main camera, faces a target point on the
 * ground and does no per-frame work of its own.
 */
using UnityEngine;


public class AircraftSupportWeapon : ProjectileBase
{
    public AircraftSupportWeaponType Type;
    protected AircraftSupportWeaponInfo Info;

    protected Vector3 targetPointOnGround;

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        Info = AircraftSupportManager.GetAircraftWeaponInfo(Type);
        base.Init(owner, from, direction, speed, Info.Damage);

        // The direction argument is taken as a world point on the ground, not as a direction.
        targetPointOnGround = direction;
        Transform.position = GameViewCamera.MainCameraTransform.position
            - GameViewCamera.MainCameraTransform.forward * 400;

        Transform.forward = (targetPointOnGround - Transform.position).normalized;
        Active(Transform, true);

        damage = Info.Damage;
    }

    /// <summary>
    /// This empty override keeps the base Update from running.
    /// </summary>
    protected override void Update()
    {
    }

    public virtual void Reset()
    {
        Active(Transform, false);
    }
}
