/*
 * A ground turret that lives for lifetime seconds, turns its tower toward the target of the linked
 * support weapon, and shows a screen-space ammo-time bar that empties as time runs out. Init
 * places it and creates the bar; Explode, Reset and OnDestroy each destroy the bar.
 */
using UnityEngine;
using Assets.Scripts.Audio;

public class AircraftWeaponTurret : AircraftSupportWeapon
{
    private static bool effectRegistered = false;

    public void Explode()
    {
        ProjectileHelper.ShowProjectileHitEffect(this, Transform.position, (int)Assets.Scripts.Utils.Layer.GroundUnitHitBoxes, Vector3.up);
        Transform.Active(false, true);

        if (ammoTime != null)
        {
            Destroy(ammoTime.gameObject);
        }
    }


    public override void Reset()
    {
        base.Reset();

        if (ammoTime != null)
        {
            Destroy(ammoTime.gameObject);
        }
    }

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
    {
        base.Init(owner, from, direction, speed, damage);

        ProjectileType = ProjectileType.ACSTurret;

        Transform.position = targetPointOnGround + Vector3.up;
        Transform.up = Vector3.up;

        if (RegisterEffects && !effectRegistered)
        {
            effectRegistered = ProjectileHelper.RegisterHitEffetcs(ProjectileType, HitEffects);
        }

        //Create ammo time indicator
        if (ammoIndicatorPrefab != null)
        {
            ammoTime = UnityBehaviour.InstantiateAttach<SupportTurretAmmoTime>(GuiManager.Instance.LifeBarCamera.transform, ammoIndicatorPrefab, Vector3.zero, Quaternion.identity);

        }
        // Static and recomputed on every Init, so all turrets share the current screen's half
        // size.
        ScreenDimsHalf = new Vector2(Screen.width, Screen.height) / 2;

        elapsed = 0;
    }

    public GameObject ammoIndicatorPrefab;
    private SupportTurretAmmoTime ammoTime;
    private float elapsed;
    public Transform towerOfTurret;
    public SupportWeapon activeTargetWeapon;

    public float lifetime = 60;

    private static Vector2 ScreenDimsHalf;

    protected override void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed > lifetime)
        {
            Explode();
        }

        if (ammoTime != null)
        {
            Vector3 pos = GameViewCamera.ScreenCoords(Transform.position + Vector3.up * 4);

            // The symmetric clamp keeps the bar inside a screen space centred on zero, e.g. a
            // 1920×1080 screen limits x to ±960.
            pos.x = Mathf.Clamp(pos.x, -ScreenDimsHalf.x, ScreenDimsHalf.x);
            pos.y = Mathf.Clamp(pos.y, -ScreenDimsHalf.y, ScreenDimsHalf.y);

            ammoTime.Transform.localPosition = pos;
            // With lifetime 60 and 15 s elapsed, the bar is 1 - 15/60 = 0.75 full.
            ammoTime.fg.fillAmount = 1f - elapsed / lifetime;
        }

        if (activeTargetWeapon != null && activeTargetWeapon.Target != null)
        {
            towerOfTurret.LookAt(activeTargetWeapon.Target.Transform);
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        // Any collider entering the trigger destroys the turret early, without waiting for
        // lifetime.
        Explode();
    }

    void OnDestroy()
    {
        if (ammoTime != null)
        {
            Destroy(ammoTime.gameObject);
        }
    }
}
