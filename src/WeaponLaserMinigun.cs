/*
 * Laser minigun firing Ray projectiles with no spin-up: each shot restarts the Shooting clip and
 * the looping laser sound. Update stops both and resets FiringStage once fire is released or
 * shooting is disallowed. It also plays the install sound during switches and passes reload
 * progress on.
 */
using Assets.Scripts.Audio;
using UnityEngine;

public class WeaponLaserMinigun : Weapon {

    public override PlayersWeapons WeaponType {
        get {
            return PlayersWeapons.LaserMinigun;
        }
    }

    public override ProjectileType ProjectileType {
        get {
            return ProjectileType.Ray;
        }
    }

    protected override void Update() {
        base.Update();

        if (GunModelAnimation.IsPlaying(Shooting.name)) {
            if (!InputManager.IsFiringMainWeapon || !allowToShoot) {
                GunModelAnimation.Stop();
                AudioManager.StopAudioClip(AudioEvent.FireLaserMinigun);
                FiringStage = 0;
            }
        }

        if (GunModelAnimation.IsPlaying(this.Install.name) || GunModelAnimation.IsPlaying(this.Uninstall.name)) {
            AudioManager.PlayAudioClipMulti(AudioEvent.InstallLaserMinigun, false, 1.0f, false, 7);
        }


        if (isReloading) {
            // The laser sound is also cut during the first tenth of a reload.
            if (ReloadingTimeoutPercent <= 0.1f) {
                AudioManager.StopAudioClip(AudioEvent.FireLaserMinigun);
            }

            if (weaponAudio != null) {
                weaponAudio.UpdateReload(ReloadingTimeoutPercent);
            }
        }
    }

    protected override void Shoot() {
        base.Shoot();
        GunModelAnimation.Play(Shooting.name);
        AudioManager.PlayAudioClipMulti(AudioEvent.FireLaserMinigun, true, 1.0f, false, 7);
    }
}
