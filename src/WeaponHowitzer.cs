/*
 * Howitzer firing FShells. Each shot that base Fire allows plays the Shooting clip, a camera shake
 * and the fire sound. Update plays the InstallHowitzer_2 sound while an install or uninstall clip
 * runs and passes reload progress to WeaponAudio.
 */
using Assets.Scripts.Audio;
using UnityEngine;


public class WeaponHowitzer : Weapon {


    public override PlayersWeapons WeaponType {
        get {
            return PlayersWeapons.Howitzer;
        }
    }

    public override ProjectileType ProjectileType {
        get {
            return ProjectileType.FShells;
        }
    }

    protected override void Update() {
        base.Update();

        if (GunModelAnimation.IsPlaying(this.Install.name) || GunModelAnimation.IsPlaying(this.Uninstall.name)) {
            AudioManager.PlayAudioClipMulti(AudioEvent.InstallHowitzer_2, false, 1.0f, false, 7);
        }

        if (isReloading && weaponAudio != null) {
            weaponAudio.UpdateReload(ReloadingTimeoutPercent);
        }
    }

    protected override void Shoot() {
        base.Shoot();
        GunModelAnimation.Play(Shooting.name);

        GameViewCamera.MakeCameraShake(new Vector3(0.05f, 0.05f, 0.1f), 0.3f, 50f);
        AudioManager.PlayAudioClip(AudioEvent.FireHowitzer, false, 1.0f, false, 7);
    }

}
