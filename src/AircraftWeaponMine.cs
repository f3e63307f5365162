/*
 * A spinning mine placed just above the ground point that explodes once when any collider touches
 * its trigger or Explode is called from outside.
 */
using UnityEngine;

public class AircraftWeaponMine : AircraftSupportWeapon
{
    private static bool effectRegistered = false;

    public void Explode()
    {
        // The flag makes the Enter, Stay and external calls yield a single hit effect; Init clears
        // it so a reused mine can explode again.
        if (!exploded)
        {
            exploded = true;
            ProjectileHelper.ShowProjectileHitEffect(this, Transform.position, (int)Assets.Scripts.Utils.Layer.GroundUnitHitBoxes, Vector3.up);

            Transform.Active(false, true);
        }
    }

    bool exploded;
    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        exploded = false;

        base.Init(owner, from, direction, speed, damage);

        ProjectileType = ProjectileType.ACSMine;

        Transform.position = targetPointOnGround + Vector3.up * 2;
        Transform.up = Vector3.up;

        if (RegisterEffects && !effectRegistered)
        {
            effectRegistered = ProjectileHelper.RegisterHitEffetcs(ProjectileType, HitEffects);
        }
    }

    protected override void Update()
    {
        Transform.RotateAround(Vector3.up, 5 * Time.deltaTime);
    }

    private void OnTriggerEnter(Collider other)
    {
        Explode();
    }

    private void OnTriggerStay(Collider other)
    {
        Explode();
    }
}
