/*
 * Player shell gun built on the base weapon. Each frame it plays the install sound while an
 * install or uninstall animation runs and passes reload progress to weaponAudio; each shot adds a
 * camera shake, the shooting animation and the fire sound.
 */
using UnityEngine;

public class WeaponPTGun : Weapon
{
	public override PlayersWeapons WeaponType
	{
		get
		{
			return PlayersWeapons.PTGun;
		}
	}

	public override ProjectileType ProjectileType
	{
		get
		{
			return ProjectileType.Shells;
		}
	}
	protected override void Update ()
	{
		base.Update();

        if (GunModelAnimation.IsPlaying(Install.name) || GunModelAnimation.IsPlaying(Uninstall.name))
        {
            AudioManager.PlayAudioClipMulti(Assets.Scripts.Audio.AudioEvent.InstallPTGun, false, 1, false, 7);//Priority: Install-Uninstall
        }
        if (isReloading)
        {
            // weaponAudio can be null, so reload progress is passed only when it is set.
            if (weaponAudio != null)
                weaponAudio.UpdateReload(ReloadingTimeoutPercent);
        }
	}

	protected override void Shoot ()
	{
		base.Shoot ();
		GameViewCamera.MakeCameraShake(new Vector3(0.001f, 0.001f, 0.02f), 0.2f, 150.0f);
		GunModelAnimation.Play(Shooting.name);
        AudioManager.PlayAudioClip(Assets.Scripts.Audio.AudioEvent.FirePTGun, false, 1f, false, 7);//Priority: FirePTGun
	}
}
