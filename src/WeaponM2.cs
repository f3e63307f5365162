/*
 * Heavy machine gun whose bullets fly from the first trigger frame, with animation and sound
 * staged around the shots. The first shot plays StartFire and its sound and sets FiringStage to 1.
 * Later shots start the Shooting clip and shot sound whenever neither clip is playing. On release,
 * Update plays EndFire and the end sound and resets the stage.
 */
using Assets.Scripts.Audio;
using UnityEngine;

public class WeaponM2 : Weapon {

    protected AnimationClip EndCartridge = null;


    public override PlayersWeapons WeaponType {
        get {
            return PlayersWeapons.M2;
        }
    }

    public override ProjectileType ProjectileType {
        get {
            return ProjectileType.Bullet;
        }
    }


    public override void Init() {
        // base.Init has already assigned GunModelAnimation; the extra clip is looked up the same
        // way and stays null if it is missing.
        base.Init();

        if (GunModel != null) {
            GunModelAnimation = GunModel.animation;

            if (GunModelAnimation != null) {
                EndCartridge = GunModelAnimation.GetClip("end_cartridge");
            }
        }
    }


    protected override void Update() {
        base.Update();

        // Requires allowToShoot, so a release during a reload or switch is handled only once
        // shooting is allowed again.
        if (!InputManager.IsFiringMainWeapon && allowToShoot) {
            if (FiringStage > 0) {
                if (!this.isReloading) {
                    GunModelAnimation.Stop();
                }

                GunModelAnimation.Play(EndFire.name);

                AudioManager.StopAudioClip(AudioEvent.FireM2Start);
                AudioManager.StopAudioClip(AudioEvent.FireM2Shot);
                AudioManager.PlayAudioClipMulti(AudioEvent.FireM2End, false, 1.0f, true, 7);
            }
            FiringStage = 0;
        }

        if (isReloading) {
            if (ReloadingTimeoutPercent <= 0.1f) {
                AudioManager.StopAudioClip(AudioEvent.FireM2Start);
                AudioManager.StopAudioClip(AudioEvent.FireM2Shot);
            }

            if (weaponAudio != null) {
                weaponAudio.UpdateReload(ReloadingTimeoutPercent);
            }
        }
    }

    protected override void Shoot() {
        base.Shoot();

        if (FiringStage == 0) {
            GunModelAnimation.Play(StartFire.name);
            FiringStage++;
            AudioManager.PlayAudioClipMulti(AudioEvent.FireM2Start, true, 1.0f, false, 7);
        }

        // FiringStage keeps counting up with each restart of Shooting; any value above 0 counts as
        // firing.
        if (FiringStage > 0 && !GunModelAnimation.IsPlaying(StartFire.name) && !GunModelAnimation.IsPlaying(Shooting.name)) {
            GunModelAnimation.Play(Shooting.name);
            FiringStage++;

            AudioManager.StopAudioClip(AudioEvent.FireM2Start);
            AudioManager.PlayAudioClipMulti(AudioEvent.FireM2Shot, true, 1.0f, false, 7);
        }
    }
}
