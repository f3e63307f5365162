/*
 * Flies a bullet in a straight line: Init starts it forwardOffset units along the aim with
 * difficulty-scaled damage, and each frame Update moves it by speed times frame time and raycasts
 * ahead by that same step.
 */
using UnityEngine;
using Assets.Scripts.Utils;

public class Bullet : ProjectileBase
{
    [SerializeField]
    private int forwardOffset;

    private static bool effectRegistered = false;

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        this.ProjectileType = ProjectileType.Bullet;
        base.Init(owner, from + direction * forwardOffset, direction, speed, damage * Difficulty.DamageMultiplier);

        transform.forward = Direction;
        // The flag is static, so only the first Bullet with RegisterEffects set registers hit
        // effects for the Bullet type.
        if (RegisterEffects && !effectRegistered)
        {
            effectRegistered = ProjectileHelper.RegisterHitEffetcs(ProjectileType, this.HitEffects);
        }
    }

    protected override void Update()
    {
        base.Update();  // first call: checks if projectile is out of world and deactivates it
        Vector3 shift = Direction * speed * Time.deltaTime;
        transform.Translate(shift, Space.World);

        UpdatePhysics(shift.magnitude);
    }
}
