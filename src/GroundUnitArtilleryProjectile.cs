/*
 * Flies an artillery shell from its start to a landing point in a fixed one-second arc. On
 * landing, it damages the owning ground unit's current target. Init splits the flight into a
 * constant horizontal velocity and a vertical velocity that Update lowers linearly, so the shell
 * climbs to an apex above the midpoint and comes down at the landing point. Physics stepping is an
 * empty override, so motion comes only from Update.
 */
using UnityEngine;

public class GroundUnitArtilleryProjectile : ProjectileBase
{
    private Vector3 centerPoint;
    private Vector3 Vx;
    private Vector3 Vy;
    private Vector3 startVy;
    /// <summary>
    /// Flight duration in seconds; Vx, Vy and the rate at which Vy falls are all scaled by it.
    /// </summary>
    private float time = 1f;
    private float elapsedTime;
    private bool stopMove;

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        ProjectileType = ProjectileType.Artillery;
        base.Init(owner, from, direction, speed, damage);
        

        Vector3 shootDirection = Vector3.up;
        if (owner.Fraction == WeaponsFraction.GroundUnit)
        {
            var gunWpn = owner as GroundUnitWeapon;
            shootDirection = gunWpn.ShootingDirection;
        }

        // Here `direction` is the landing point, not a direction; length is the shot's span.
        float length = (direction - from).magnitude;

        Transform.forward = shootDirection;

        centerPoint = (from + direction) / 2;
        // The apex rises a fifth of the span above the midpoint: a 50-unit shot peaks 10 units up.
        centerPoint.y += length / 5f;

        Vx = (direction - from) / time;

        // Vertical speed, reduced linearly to zero in half the time, rises from the straight line
        // to the apex, then reverses on the way down.
        Vy = (centerPoint - (from + direction) / 2) / (time * 0.25f);
        Vy.x = 0;
        Vy.z = 0;

        startVy = Vy;

        elapsedTime = 0f;
        stopMove = false;
        particleSystem.Clear();
        particleSystem.Stop();
        particleSystem.Play();
    }

    protected override void Update()
    {
        if (stopMove == false)
        {
            Transform.Translate(Vx * Time.deltaTime, Space.World);
            Transform.Translate(Vy * Time.deltaTime, Space.World);
            // Vy falls by startVy every half time, reaching zero at 0.5 s and -startVy at 1 s.
            // Integrated, that is a rise of startVy/4, which equals the apex height set in Init.
            Vy -= startVy * Time.deltaTime / (time * 0.5f);
            elapsedTime += Time.deltaTime;
            if (elapsedTime > time)
            {
                UnityBehaviour.Active(Transform, false, 3f);
                stopMove = true;
                HitTarget();
            }
        }        
    }

    protected override void UpdatePhysics(float fwdStepMngt, bool DisableWhenHit = true, float DisableTime = 0)
    {

    }

    private void HitTarget()
    {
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
    }
}
