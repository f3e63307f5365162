/*
 * Flies a rocket that launches steeply upward and steers toward a fixed target point each frame,
 * with slight random wobble. Within about 6.3 units, it deals the owner's weapon damage to the
 * current target and shows an explosion. The exploded flag ends all movement; Init clears it,
 * shows the renderer again, and keeps either HDTail or LDTail by Version.IsHdCapable.
 */
using UnityEngine;

public class GroundUnitRocket : ProjectileBase
{
    public float randomDir = 0.01f;
    public float dampen = 0.05f;

    private Vector3 targetPoint;
    private Vector3 randDirVec;

    public ParticleSystem HDTail;
    public TrailRenderer LDTail;

    private bool exploded;

    /// <summary>
    /// Shared by all rockets: once a registration succeeds, later Inits skip it, and until then
    /// each Init retries.
    /// </summary>
    private static bool effectRegistered = false;

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        ProjectileType = ProjectileType.Rocket;
        base.Init(owner, from, direction, speed, damage);

        var launchDirection = (direction - from).normalized;
        // Overwriting y after normalizing tilts the launch upward: a target due east gives (1, 1,
        // 0), about 45 degrees up once forward normalizes it.
        launchDirection.y = 1f;
        Transform.forward = launchDirection;

        targetPoint = direction;
        
        if (Version.IsHdCapable)
        {

            HDTail.Clear();
            HDTail.Play();

            UnityBehaviour.Active(LDTail.gameObject, false);
        }
        else
        {
            UnityBehaviour.Active(HDTail.gameObject, false);
        }

        if (RegisterEffects && !effectRegistered)
        {
            effectRegistered = ProjectileHelper.RegisterHitEffetcs(ProjectileType, HitEffects);
        }

        exploded = false;

        if (Renderer != null)
            Renderer.enabled = true;
    }


    protected override void Update()
    {
        if (exploded)
        {
            return;
        }

        base.Update();


        Vector3 pos = Transform.position;
        // The SmoothDamp velocity starts from zero each frame, so turning carries no momentum
        // between frames.
        Vector3 currentVelocity = Vector3.zero;
        Vector3 target = (targetPoint - pos).normalized;

        Transform.forward = Vector3.SmoothDamp(Transform.forward, target, ref currentVelocity, dampen, speed);
        Vector3 moveto = Transform.forward * speed * Time.deltaTime;

        Transform.Translate(moveto, Space.World);

        // A squared distance under 40 means closer than about 6.32 units.
        if ((Transform.position - targetPoint).sqrMagnitude < 40f)
        {
            if (Renderer != null)
                Renderer.enabled = false;
            UnityBehaviour.Active(Transform, false, 1f);
            if (Owner.Fraction == WeaponsFraction.GroundUnit)
            {

                GroundUnitWeapon wpn = Owner as GroundUnitWeapon;
                if (wpn != null)
                {
                    if (wpn.Owner != null)
                    {
                        if (wpn.Owner.Target != null)
                            wpn.Owner.Target.Hit(wpn.Info.WeaponDamage);
                    }
                }
            }

            else if ((Owner.Fraction == WeaponsFraction.Support))
            {
                SupportWeapon wpn = Owner as SupportWeapon;
                if (wpn != null)
                {
                    if (wpn.Target != null)
                        wpn.Target.Hit(wpn.Info.WeaponDamage);
                }
            }

            // This sets exploded, so the next Update returns at once and damage is dealt only
            // once.
            ShowHitEffect();
        }

        randDirVec.x = Random.Range(-randomDir, randomDir);
        randDirVec.y = Random.Range(-randomDir, randomDir);
        randDirVec.z = Random.Range(-randomDir, randomDir);
        // Each axis gets up to randomDir of noise, and the jitter is still applied on the frame
        // that hits.
        Transform.forward += randDirVec;
    }

    private void ShowHitEffect()
    {
        if (RegisterEffects && !exploded)
        {
            ProjectileHelper.ShowProjectileHitEffect(this, Transform.position, (int)Assets.Scripts.Utils.Layer.Ground, Vector3.up);

            AudioManager.PlayAudioClipAtPosition(Assets.Scripts.Audio.AudioEvent.ExplodeBIG, Transform.position, 1000f);
        }
        exploded = true;
    }
}
