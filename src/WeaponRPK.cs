/// <summary>
/// Player machine gun whose firing runs in stages counted by FiringStage. While the stage is 0,
/// Shoot plays the StartFire animation and start sound and sets the stage to 1. After that, each
/// Shoot that finds neither StartFire nor Shooting playing starts the Shooting animation, swaps the
/// start sound for the shot sound and raises the stage. When fire input is released while
/// allowToShoot holds, Update ends a running burst with the EndFire animation and end sound and
/// resets the stage to 0. During a reload, both firing sounds are stopped whenever
/// ReloadingTimeoutPercent is 0.1 or less.
/// </summary>
public class WeaponRPK : Weapon
{
	public override PlayersWeapons WeaponType
	{
		get {
			return PlayersWeapons.RPK;
		}
	}

	public override ProjectileType ProjectileType
	{
		get
		{
			return ProjectileType.Bullet;
		}
	}
	
	protected override void Update ()
	{
		base.Update();
		if (!InputManager.IsFiringMainWeapon && allowToShoot)
		{
			if (FiringStage > 0)
			{
				GunModelAnimation.Stop();
				GunModelAnimation.Play(EndFire.name);
                AudioManager.StopAudioClip(Assets.Scripts.Audio.AudioEvent.FireRPKStart);
                AudioManager.StopAudioClip(Assets.Scripts.Audio.AudioEvent.FireRPKShot);
                AudioManager.PlayAudioClipMulti(Assets.Scripts.Audio.AudioEvent.FireRPKEnd, false, 1, true, 7);
			}
			FiringStage = 0;
		}

        if (GunModelAnimation.IsPlaying(Install.name) || GunModelAnimation.IsPlaying(Uninstall.name))
        {
            AudioManager.PlayAudioClipMulti(Assets.Scripts.Audio.AudioEvent.InstallRPK, false, 1, false, 7);//Priority: Install-Uninstall
        }
        if (isReloading)
        {
            if (ReloadingTimeoutPercent <= 0.1f)
            {
                AudioManager.StopAudioClip(Assets.Scripts.Audio.AudioEvent.FireRPKStart);
                AudioManager.StopAudioClip(Assets.Scripts.Audio.AudioEvent.FireRPKShot);
            }
            if (weaponAudio != null)
                weaponAudio.UpdateReload(ReloadingTimeoutPercent);
        }
	}

	protected override void Shoot ()
	{
		base.Shoot ();
		if (FiringStage == 0)
		{
			GunModelAnimation.Play(StartFire.name);
			FiringStage++;
            AudioManager.PlayAudioClipMulti(Assets.Scripts.Audio.AudioEvent.FireRPKStart, true, 1, false, 7);//Priority: FireRPKStart
		}
		if (FiringStage > 0 && (!GunModelAnimation.IsPlaying(StartFire.name) && !GunModelAnimation.IsPlaying(Shooting.name)))
		{
			GunModelAnimation.Play(Shooting.name);
			FiringStage++;
            AudioManager.StopAudioClip(Assets.Scripts.Audio.AudioEvent.FireRPKStart);
            AudioManager.PlayAudioClipMulti(Assets.Scripts.Audio.AudioEvent.FireRPKShot, true, 1, false, 7);//Priority: FireRPKShot
		}
	}
}
