/*
 * Rail gun with no spin-up: every shot that base Fire allows plays the Shooting clip, shakes the
 * camera and plays the fire sound. Update plays the install sound shared with the GAU8 while an
 * install or uninstall clip runs, and passes reload progress to WeaponAudio.
 */
using Assets.Scripts.Audio;
using UnityEngine;

public class WeaponGaussianGun : Weapon {


    public override PlayersWeapons WeaponType {
        get {
            return PlayersWeapons.GaussianGun;
        }
    }

    public override ProjectileType ProjectileType {
        get {
            return ProjectileType.Rail;
        }
    }

    protected override void Update() {
        base.Update();

        if (GunModelAnimation.IsPlaying(this.Install.name) || GunModelAnimation.IsPlaying(this.Uninstall.name)) {
            AudioManager.PlayAudioClipMulti(AudioEvent.InstallGAU8, false, 1.0f, false, 7);
        }

        if (isReloading && weaponAudio != null) {
            weaponAudio.UpdateReload(ReloadingTimeoutPercent);
        }
    }

    protected override void Shoot() {
        base.Shoot();
        GunModelAnimation.Play(Shooting.name);

        GameViewCamera.MakeCameraShake(new Vector3(0.07f, 0.07f, 0.9f), 0.3f, 50f);
        AudioManager.PlayAudioClip(AudioEvent.FireGaussian, false, 1.0f, false, 7);
    }
}
