using System;
using UnityEngine;

/// <summary>
/// Upgrade stats for one gun level. The field values are defaults that the constructor always
/// overwrites.
/// </summary>
public class WeaponInfo {

    float damage = 1;
    float shootingRate = 0.4f;
    int ammo = 45;
    float reloadTime = 1.5f;
    float scatterAngleDeg = 5.0f;
    float installTime = 0.5f;

    /// <summary>
    /// The value 10 marks "not computed yet", because a sine can never be 10. It is filled lazily
    /// on first read.
    /// </summary>
    float sinScatter = 10f;

    /// <summary>
    /// Урон
    /// </summary>
    public float Damage { get { return this.damage; } }

    /// <summary>
    /// Время между двумя выстрелами
    /// </summary>
    public float ShootingRate { get { return this.shootingRate; } }

    /// <summary>
    /// Боекомплект
    /// </summary>
    public int Ammo { get { return this.ammo; } }

    /// <summary>
    /// Время перезарядки
    /// </summary>
    public float ReloadTime { get { return this.reloadTime; } }

    /// <summary>
    /// Угол в градусах разброса пули
    /// </summary>
    public float ScatterAngleDeg { get { return this.scatterAngleDeg; } }

    /// <summary>
    /// Синус половины угла разброса пули
    /// </summary>
    public float SinScatterAngle {
        get {
            if (sinScatter == 10)
                sinScatter = Mathf.Sin(ScatterAngleDeg * Mathf.Deg2Rad / 2);
            return sinScatter; }
    }


    public Vector3 Scatter {
        // Random vector whose length is at most the spread angle in radians. For example, 5° gives
        // about 0.087.
        get { return UnityEngine.Random.insideUnitSphere * Mathf.Deg2Rad * ScatterAngleDeg; }
    }


    /// <summary>
    /// Время установки (Вытаскивания / Засовывания)
    /// </summary>
    public float InstallTime { get { return this.installTime; } }


    public WeaponInfo(float damage,
                           float shootingRate,
                           int ammo,
                           float reloadTime,
                           float scatterAngleDeg,
                           float installTime)
    {
        this.damage = damage;
        this.shootingRate = shootingRate;
        this.ammo = ammo;
        this.reloadTime = reloadTime;
        this.scatterAngleDeg = scatterAngleDeg;
        this.installTime = installTime;
    }
}
