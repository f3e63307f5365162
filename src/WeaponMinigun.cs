/*
 * Minigun firing Bullet projectiles that must spin up first. While fire is held and shooting is
 * allowed, Update moves FiringStage through its stages: 0 plays Rotate; 1 waits for Rotate, then
 * starts StartFire and the muzzle effect; 2 waits for StartFire and moves to 3. Fire and Shoot are
 * gated at stage 2, and Shoot switches to the looping Shooting clip and shot sound from stage 3. A
 * release, or allowToShoot turning false, plays EndFire once stage 2 was reached and resets the
 * stage.
 */
using Assets.Scripts.Audio;
using UnityEngine;


public class WeaponMinigun : Weapon {

    float timeTo = 0;

    public override PlayersWeapons WeaponType {
        get {
            return PlayersWeapons.Minigun;
        }
    }

    public override ProjectileType ProjectileType {
        get {
            return ProjectileType.Bullet;
        }
    }


    protected override void Update() {
        // The base update fires before the stage logic below, so shots use the stage from the
        // previous frame.
        base.Update();

        if (InputManager.IsFiringMainWeapon && allowToShoot) {
            if (FiringStage == 0) {
                GunModelAnimation.Play(Rotate.name);

                FiringStage++;
                AudioManager.PlayAudioClipMulti(AudioEvent.RotateMinigun, false, 1.0f, false, 7);
            } else if (FiringStage == 1 && !GunModelAnimation.IsPlaying(Rotate.name)) {
                UnityBehaviour.Active(EffShoot, true);
                GunModelAnimation.Play(StartFire.name);
                FiringStage++;

                AudioManager.PlayAudioClipMulti(AudioEvent.FireMinigunStart, true, 1.0f, false, 7);
            } else if (FiringStage == 2 && !GunModelAnimation.IsPlaying(StartFire.name)) {
                FiringStage++;
            }
        } else {
            // Releasing during Rotate only resets the stage, with no wind-down clip.
            if (FiringStage >= 2) {
                GunModelAnimation.Stop();
                GunModelAnimation.Play(EndFire.name);

                AudioManager.StopAudioClip(AudioEvent.FireMinigunStart);
                AudioManager.StopAudioClip(AudioEvent.FireMinigunShot);
                AudioManager.PlayAudioClipMulti(AudioEvent.FireMinigunEnd, false, 1.0f, false, 7);
            }
            FiringStage = 0;
        }

        if (GunModelAnimation.IsPlaying(this.Install.name) || GunModelAnimation.IsPlaying(this.Uninstall.name)) {
            AudioManager.PlayAudioClipMulti(AudioEvent.InstallMinigun, false, 1.0f, false, 7);
        }

        if (isReloading) {
            // Fire sounds stop during the first tenth of the reload.
            if (ReloadingTimeoutPercent <= 0.1f) {
                AudioManager.StopAudioClip(AudioEvent.FireMinigunStart);
                AudioManager.StopAudioClip(AudioEvent.FireMinigunShot);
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

                AudioManager.StopAudioClip(AudioEvent.FireMinigunStart);
                AudioManager.PlayAudioClipMulti(AudioEvent.FireMinigunShot, true, 1.0f, false, 7);
            }
        }


    }
}
