/*
 * Drops a salvo of shells, one per child object, that fly along their forward axis until a raycast
 * hits. Init scatters the children; Update moves each still-active child and deactivates it on
 * impact.
 */
using UnityEngine;
using Assets.Scripts.Audio;

public class AircraftWeaponArtillery : AircraftSupportWeapon
{
    private static bool effectRegistered = false;

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        base.Init(owner, from, direction, speed, damage);

        ProjectileType = ProjectileType.ACSArtillery;

        Transform.Active(false, 10f, true);

        for (int i = 0; i < Transform.childCount; ++i)
        {
            var child = Transform.GetChild(i);
            child.localPosition = new Vector3(Random.Range(-Info.Radius, Info.Radius), Random.Range(-Info.Radius, Info.Radius), Random.Range(-Info.Radius, Info.Radius));

            child.forward = Transform.forward;
            // Integer Random.Range excludes its maximum, so this world-space shift along the
            // parent's forward is -100 to 99 units.
            child.Translate(Transform.forward * Random.Range(-100, 100), Space.World);
            AudioManager.PlayAudioClipAtPosition(AudioEvent.Bombfall, Transform.position);
            
        }

        if (RegisterEffects && !effectRegistered)
        {
            // Registration is shared through the static flag and is retried on a later Init if it
            // returns false.
            effectRegistered = ProjectileHelper.RegisterHitEffetcs(ProjectileType, HitEffects);
        }
    }

    protected override void Update()
    {
        for (int i = 0; i < Transform.childCount; ++i)
        {
            var child = Transform.GetChild(i);
            if (child.gameObject.activeSelf == false)
            {
                continue;
            }
            Vector3 velocity = child.forward * speed * Time.deltaTime;
            child.Translate(velocity, Space.World);

            RaycastHit hit;
            // The ray spans exactly this frame's step, so no surface between the old and new
            // position is skipped.
            if (RegisterEffects && Physics.Raycast(child.position, velocity, out hit, velocity.magnitude, 535056))
            {
                child.Active(false,true);
                ProjectileHelper.ShowProjectileHitEffect(this, hit.point, hit.collider.gameObject.layer,hit.normal);
                 AudioManager.PlayAudioClipAtPosition(AudioEvent.ExplodeBIG, hit.point, 1000f, false, 11);
            }
        }
    }
}
