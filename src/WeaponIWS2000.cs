/*
 * Rifle firing Bullet projectiles, so base Shoot also triggers the shader shot flash. Each shot
 * adds a small, short camera shake, the Shooting clip and a shot sound. Update plays the RPK
 * install sound during switches and passes reload progress to WeaponAudio.
 */
using Assets.Scripts.Audio;
using UnityEngine;


public class WeaponIWS2000 : Weapon {

    public override PlayersWeapons WeaponType {
        get {
            return PlayersWeapons.IWS2000;
        }
    }

    public override ProjectileType ProjectileType {
        get {
            return ProjectileType.Bullet;
        }
    }

    protected override void Update() {
        base.Update();

        if (GunModelAnimation.IsPlaying(Install.name) || GunModelAnimation.IsPlaying(Uninstall.name)) {
            AudioManager.PlayAudioClipMulti(AudioEvent.InstallRPK, false, 1.0f, false, 7);
        }

        if (isReloading && weaponAudio != null) {
            weaponAudio.UpdateReload(ReloadingTimeoutPercent);
        }
    }


    protected override void Shoot() {
        base.Shoot();

        GameViewCamera.MakeCameraShake(new Vector3(0.001f, 0.001f, 0.02f), 0.2f, 150f);
        GunModelAnimation.Play(Shooting.name);
        AudioManager.PlayAudioClip(AudioEvent.IWS2000shot, false, 1.0f, false, 7);
    }
}
