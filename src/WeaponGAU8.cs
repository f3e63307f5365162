/*
 * Gatling gun firing Shells that must spin up before it shoots. While fire is held and shooting is
 * allowed, Update moves FiringStage through its stages: 0 plays Rotate; 1 waits for Rotate, then
 * starts StartFire and the muzzle effect; 2 waits for StartFire and moves to 3. Fire and Shoot act
 * only from stage 2 on, and Shoot starts the looping Shooting clip and shot sound once stage 3 is
 * reached. Releasing fire, or losing allowToShoot to a reload or a switch, plays EndFire if stage
 * 2 was reached and resets the stage to 0.
 */
using Assets.Scripts.Audio;
using UnityEngine;


public class WeaponGAU8 : Weapon {


    public override PlayersWeapons WeaponType {
        get {
            return PlayersWeapons.GAU8;
        }
    }

    public override ProjectileType ProjectileType {
        get {
            return ProjectileType.Shells;
        }
    }

    protected override void Update() {
        // base.Update runs first and fires through UpdateUserControls, so shots see the stage left
        // by the previous frame.
        base.Update();


        if (InputManager.IsFiringMainWeapon && allowToShoot) {
            if (FiringStage == 0) {
                GunModelAnimation.Play(Rotate.name);
                AudioManager.PlayAudioClipMulti(AudioEvent.RotateGAU8, false, 1.0f, false, 7);
                FiringStage++;
            } else if (FiringStage == 1 && !GunModelAnimation.IsPlaying(Rotate.name)) {
                UnityBehaviour.Active(EffShoot, true);
                GunModelAnimation.Play(StartFire.name);
                AudioManager.StopAudioClip(AudioEvent.RotateGAU8);
                AudioManager.PlayAudioClipMulti(AudioEvent.FireGAU8Start, true, 1.0f, false, 7);
                FiringStage++;
            } else if (FiringStage == 2 && !GunModelAnimation.IsPlaying(StartFire.name)) {
                FiringStage++;
            }
        } else {
            // A release during the Rotate stage skips the wind-down and only resets the stage.
            if (FiringStage >= 2) {
                GunModelAnimation.Stop();
                GunModelAnimation.Play(EndFire.name);

                AudioManager.StopAudioClip(AudioEvent.FireGAU8Start);
                AudioManager.StopAudioClip(AudioEvent.FireGAU8Shot);
                AudioManager.PlayAudioClipMulti(AudioEvent.FireGAU8End, false, 1.0f, false, 7);
            }
            FiringStage = 0;
        }

        if (GunModelAnimation.IsPlaying(this.Install.name) || GunModelAnimation.IsPlaying(this.Uninstall.name)) {
            AudioManager.PlayAudioClipMulti(AudioEvent.InstallGAU8, false, 1.0f, false, 7);
        }

        if (isReloading) {
            // Fire sounds are stopped during the first tenth of the reload.
            if (ReloadingTimeoutPercent <= 0.1f) {
                AudioManager.StopAudioClip(AudioEvent.FireGAU8Start);
                AudioManager.StopAudioClip(AudioEvent.FireGAU8Shot);
            }

            if (weaponAudio != null) {
                weaponAudio.UpdateReload(ReloadingTimeoutPercent);
            }
        }
    }

    protected override void Fire() {
        if (FiringStage >= 2)
            base.Fire();
    }

    protected override void Shoot() {
        if (FiringStage >= 2) {
            base.Shoot();

            if (effShootSystem != null) {
                UnityBehaviour.Active(EffShoot, true);
                effShootSystem.Play();
            }


            if (FiringStage > 2 && !GunModelAnimation.IsPlaying(Shooting.name)) {
                GunModelAnimation.Play(Shooting.name);

                AudioManager.StopAudioClip(AudioEvent.FireGAU8Start);
                AudioManager.PlayAudioClipMulti(AudioEvent.FireGAU8Shot, true, 1.0f, false, 7);
            }
        }


    }
}
