/*
 * Drives a player-mounted gun. Init loads the stats for the upgrade level, the animation clips,
 * the muzzle effect and the audio. After that, Update aims along the camera's line of sight each
 * frame, fires while input is held, and runs the reload countdown once the magazine is empty.
 * Install and uninstall play clips whose speeds Init scaled, and start coroutines that raise the
 * finished events after a delay unless the opposite switch has set a cancel flag in the meantime.
 * allowToShoot is the shared gate: an uninstall or an empty magazine clears it, and it is set
 * again by an install that was not canceled or by a reload that ends outside an install. Init must
 * run before Update, which otherwise only logs an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon : WeaponBase {

    /// <summary>
    /// Muzzle point: projectiles spawn at its position, the instantiated EffShoot is parented to
    /// it, and bullet shots publish it to shaders as GunShotPoint.
    /// </summary>
    public Transform ShootEffectPoint;
    /// <summary>
    /// Overwritten in Init from the current profile, or set to 0 when there is no profile.
    /// </summary>
    public int upgradeLevel = 0;

    public GameObject GunModel;
    /// <summary>
    /// GunModelRenderer is filled in Init from GunModel's renderer.
    /// </summary>
    [HideInInspector]
    public Renderer GunModelRenderer;
    /// <summary>
    /// Holds the prefab until Init replaces it with an instance under ShootEffectPoint; later code
    /// toggles that instance.
    /// </summary>
    public GameObject EffShoot;

    protected Animation GunModelAnimation;
    protected ParticleSystem effShootSystem;

    /// <summary>
    /// Global shader colour for the shot flash. Alpha starts at 0 and each bullet shot sets it to
    /// 1. Update lowers it by ten per second, so a flash lasts about 0.1 s.
    /// </summary>
    protected Color GunShotColor = new Color(152 / 255.0f, 62 / 255.0f, 52 / 255.0f, 0);    

    protected WeaponInfo weaponStats;
    protected WeaponAudio weaponAudio;


    /// <summary>
    /// Set by Init; until then Update only logs an error.
    /// </summary>
    protected bool isInited = false;
    /// <summary>
    /// Read by the delayed install and uninstall coroutines. Each switch clears its own flag and
    /// sets the other one, so a newer switch suppresses the pending event of the opposite switch.
    /// </summary>
    protected bool cancelInstall = false;
    protected bool cancelUnInstall = false;

    protected bool isReloading = false;
    /// <summary>
    /// Seconds left in the running reload, counted down by ReloadingWait.
    /// </summary>
    protected float reloadingTimeout = 0.0f;

    /// <summary>
    /// Seconds until the next shot is allowed; Fire sets it to ShootingRate and Update counts it
    /// down.
    /// </summary>
    protected float shootingRateTimout = 0.0f;

    protected bool allowToShoot = false;

    /// <summary>
    /// Projectile fired in the current frame, or null; Update clears it at the start of each frame.
    /// </summary>
    protected ProjectileBase LastShootedProjectile;

    /// <summary>
    /// Spin-up stage kept for subclasses; this class never changes it.
    /// </summary>
    protected int FiringStage = 0;

    /// <summary>
    /// Looked up by name in Init; a clip stays null when the model's Animation has no clip of that
    /// name.
    /// </summary>
    protected AnimationClip Rotate      = null;
    protected AnimationClip StartFire   = null;
    protected AnimationClip Shooting    = null;
    protected AnimationClip EndFire     = null;

    protected AnimationClip Uninstall   = null;
    protected AnimationClip Install     = null;
    protected AnimationClip Reload      = null;

    public event EventHandler OnWeaponInstalled;
    public event EventHandler OnWeaponStartInstall;

    public event EventHandler OnWeaponUninstalled;
    public event EventHandler OnWeaponStartUninstall;

    /// <summary>
    /// Фраккция, к которой пренадлежит оружие
    /// </summary>
    public override WeaponsFraction Fraction {
        get {
            // Fixed to Player in this class.
            return WeaponsFraction.Player;
        }
    }

    /// <summary>
    /// Тип оружия
    /// </summary>
    public virtual PlayersWeapons WeaponType {
        get {
            // Default for this class; subclasses return their own type, which Init uses to look up
            // the upgrade level and the stats.
            return PlayersWeapons.RPK;
        }
    }


    /// <summary>
    /// Тип снаряда
    /// </summary>
    public virtual ProjectileType ProjectileType {
        get {
            // Selects the projectile prefab and speed in Shoot; only Bullet triggers the shader
            // shot flash.
            return ProjectileType.Bullet;
        }
    }

    /// <summary>
    /// Устанавливаем или получаем количество оставшихся патронов туррели
    /// </summary>
    public int BulletsCount {
        // Fire decrements it, ReloadingWait refills it to weaponStats.Ammo, and MakeReload can set
        // it to -1.
        get;
        protected set;
    }

    /// <summary>
    /// Процент времени перезарядки
    /// </summary>
    public float ReloadingTimeoutPercent {
        // Reload progress from 0 to 1; it stays at 1 outside a reload.
        get;
        private set;
    }

    /// <summary>
    /// Время установки оружия
    /// </summary>
    public float SwitchingTimeout {
        // The same InstallTime sets the speed of both the install and the uninstall clip in Init.
        get { return weaponStats.InstallTime; }
    }

    /// <summary>
    /// Прошедшее время установки оружия
    /// </summary>
    public float SwitchingElapsedTime {
        // Reset to 0 when a switch starts. Update advances it on every frame in which shooting is
        // disabled, so it also grows during reloads.
        get;
        private set;
    }

    /// <summary>
    /// Проигрывается ли анимация установки
    /// </summary>
    public bool InstallAnimationStarted {
        // True while SendIntsalledEventAfter waits; ReloadingWait does not re-enable shooting
        // during that time.
        get;
        private set;
    }

    /// <summary>
    /// Получаем процент оставшихся патронов установленного оружия 
    /// </summary>
    public float AmmoPercent {
        // Example: 30 of 45 rounds gives about 0.67.
        get { return (float)BulletsCount / weaponStats.Ammo; }
    }

    /// <summary>
    /// Устанавливаем или получаем бонус, установленый у текущего оружия
    /// </summary>
    public ModifierEffect CurrentModifier {
        get;
        private set;
    }

    /// <summary>
    /// Анимация возможно будет перенесена в PlayerPlane.
    /// </summary>
    public virtual void PlayUninstallAnimation(float timeNeedToCompleteHideAnimation) {
        // Clearing cancelUnInstall lets this uninstall's event fire. Setting cancelInstall
        // suppresses a pending install event and the allowToShoot it would set.
        cancelUnInstall = false;
        cancelInstall = true;
        SwitchingElapsedTime = 0.0f;

        if (GunModelAnimation != null && Uninstall != null) {
            GunModelAnimation.Stop();
            GunModelAnimation.Play(Uninstall.name);
        }

        if (OnWeaponStartUninstall != null)
            OnWeaponStartUninstall(this, null);

        // The uninstalled event follows after the caller's delay rather than InstallTime, while
        // shooting is blocked and the muzzle effect hidden at once.
        GameContent.Instance.StartCoroutine(this.SendUninstalledEventAfter(timeNeedToCompleteHideAnimation));
        allowToShoot = false;
        UnityBehaviour.Active(EffShoot, false);
    }

    /// <summary>
    /// Код устанавливающийся во время начала установки оружия
    /// (Отображение анимации установки оружия, начало движения пушки)
    /// </summary>
    public virtual void PlayInstallAnimationNow() {
        // Mirror of the uninstall path: a pending uninstall event is suppressed, and this
        // install's coroutine raises OnWeaponInstalled and sets allowToShoot after
        // SwitchingTimeout.
        cancelUnInstall = true;
        cancelInstall = false;
        SwitchingElapsedTime = 0.0f;

        if (GunModelAnimation != null && Install != null) {
            GunModelAnimation.Stop();
            GunModelAnimation.Play(Install.name);
        }

        if (OnWeaponStartInstall != null)
            OnWeaponStartInstall(this, null);

        
        GameContent.Instance.StartCoroutine(this.SendIntsalledEventAfter(SwitchingTimeout));
        UnityBehaviour.Active(EffShoot, false);
    }

    /// <summary>
    /// Only the flags are set; clips keep playing, and each coroutine checks its flag when its wait
    /// ends.
    /// </summary>
    public virtual void CancelInstallAnimationAndEvents() {
        cancelInstall = true;
    }
    public virtual void CancelUninstallAnimationAndEvents() {
        cancelUnInstall = true;
    }


    /// <summary>
    /// Удаляем модификатор у оружия
    /// </summary>
    public void RemoveModifier() {
        SetModifier(ModifierEffect.none);
    }

    /// <summary>
    /// Устанавливает модификатор для оружия
    /// </summary>
    /// <param name="me">Модификатор</param>
    public void SetModifier(ModifierEffect me) {
        CurrentModifier = me;
        // Calls AmmoSprite.SetCurrentModifierIcon after storing the modifier so the shown icon
        // follows it.
        AmmoSprite.SetCurrentModifierIcon();
    }


    public override PlayersWeapons GetPlayerWeaponType() {
        return this.WeaponType;
    }

    public override GroundUnitsWeapons GetUnitWeaponType() {
        // Player weapons have no ground-unit type, so this logs an error and returns m16.
        Debug.LogError("Function \"GetUnitWeaponType()\" called on player weapon. check code!");
        return GroundUnitsWeapons.m16;
    }


    /// <summary>
    /// Немедленно запускает перезарядку оружия
    /// </summary>
    public void MakeReload() {
        // -1 only marks the magazine empty. The next Update sees a count of 0 or less and, unless
        // a reload is already running, clamps it to 0 and starts one; during a reload it stays -1
        // until ReloadingWait refills it.
        BulletsCount = -1;
    }

    /// <summary>
    /// Устанавливаем характеристики оружия в зависимости от уровня улучшения.
    /// </summary>
    public virtual void Init() {
        
		// Sets enabled from the current game state right away instead of waiting for the next
		// change event.
		GameStateManager_OnGameStateChanged();

        isInited = true;
		
        if (Profile.Current != null) {
            upgradeLevel = Profile.Current.WeaponUpgradeLevel(WeaponType, MissionManager.IsCampaign);
        } else {
            upgradeLevel = 0;
        }

        weaponStats = WeaponUpgradeHelper.GetWeaponInfoForUpgradeLevel(WeaponType, upgradeLevel);

        BulletsCount = weaponStats.Ammo;
        ReloadingTimeoutPercent = 1;

        // Подписываемся на обновления только для PlayerPlane
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
        // Removing the handler before adding it keeps a single subscription even if Init runs more
        // than once.
        GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;

        if (GunModel != null) {
            GunModelRenderer = GunModel.renderer;
            GunModelAnimation = GunModel.animation;

            if (GunModelAnimation != null) {
                Rotate      = GunModelAnimation.GetClip("rotate");
                StartFire   = GunModelAnimation.GetClip("start_shooting");
                Shooting    = GunModelAnimation.GetClip("shooting");
                EndFire     = GunModelAnimation.GetClip("end_shooting");

                Uninstall   = GunModelAnimation.GetClip("uninstall");
                Install     = GunModelAnimation.GetClip("install");
                Reload      = GunModelAnimation.GetClip("reload");

                if (Shooting != null && Shooting.wrapMode != WrapMode.Loop) {
                    // A non-looping fire clip is sped up to last slightly less than one shot
                    // interval. Example: a 0.2 s clip with ShootingRate 0.1 gets speed 2.1 and
                    // lasts about 0.095 s. A looping clip keeps its speed.
                    GunModelAnimation[Shooting.name].speed = GunModelAnimation[Shooting.name].length / weaponStats.ShootingRate + 0.1f;
                }

                if (Reload != null) {
                    // speed = length / target duration makes the clip last ReloadTime; a 3 s clip
                    // with ReloadTime 1.5 plays at speed 2. The install and uninstall clips are
                    // scaled to InstallTime the same way.
                    GunModelAnimation[Reload.name].speed = GunModelAnimation[Reload.name].length / weaponStats.ReloadTime;
                }

                if (Install != null) {
                    GunModelAnimation[Install.name].speed = GunModelAnimation[Install.name].length / weaponStats.InstallTime;
                }

                if (Uninstall != null) {
                    GunModelAnimation[Uninstall.name].speed = GunModelAnimation[Uninstall.name].length / weaponStats.InstallTime;
                }
            }
        }


        // Once effShootSystem is set, EffShoot already holds the instance, so a repeated Init does
        // not instantiate again.
        if (EffShoot != null && effShootSystem == null) {
            GameObject instance = (GameObject)GameObject.Instantiate(EffShoot);
            instance.transform.parent = this.ShootEffectPoint;
            instance.transform.localPosition = Vector3.zero;
            EffShoot = instance;
            effShootSystem = EffShoot.GetComponent<ParticleSystem>();
            UnityBehaviour.Active(EffShoot, false);
        }


        if (weaponAudio == null) {
            weaponAudio = this.GetComponent<WeaponAudio>();
        }
    }

    /// <summary>
    /// Игровое состояние изменилось. 
    /// </summary>
    private void GameStateManager_OnGameStateChanged() {
        // A disabled component gets no Update calls, so aiming, firing, the reload countdown and
        // the flash fade all pause outside InGame.
        if (GameStateManager.CurrentState == GameState.InGame)
            enabled = true;
        else
            enabled = false;
    }

    private void OnDestroy() {
        // Removes the handler so the state event no longer calls into a destroyed component.
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
    }

    /// <summary>
    /// Обновление движения пушки.
    /// </summary>
    private void UpdateUserControls() {
        // Aims at a point 1000 units along the camera's forward ray, so the gun points where the
        // camera looks.
        Transform.LookAt(GameViewCamera.MainCameraTransform.position + 
            (1000 * GameViewCamera.MainCameraTransform.forward));

        // Fire still applies the ammo and fire-rate checks.
        if (InputManager.IsFiringMainWeapon && allowToShoot)
            Fire();
    }

    /// <summary>
    /// Ждем пока не закончится перезарядка
    /// </summary>
    private void ReloadingWait() {
        reloadingTimeout -= Time.deltaTime;

        if (reloadingTimeout <= 0) {
            isReloading = false;
            shootingRateTimout = 0;
            BulletsCount = weaponStats.Ammo;
            // A reload that finishes during a switch does not arm the gun; shooting resumes only
            // if no install is waiting and the last install was not canceled.
            allowToShoot = !InstallAnimationStarted && !cancelInstall;
            ReloadingTimeoutPercent = 1;

            if (weaponAudio != null) {
                weaponAudio.ResetReloadEvents();
            }
        } else {
            // Example: ReloadTime 1.5 with 0.6 s left gives 1 - 0.4 = 0.6.
            ReloadingTimeoutPercent = 1 - Mathf.Clamp01(reloadingTimeout / weaponStats.ReloadTime);
        }
    }

    private IEnumerator SendIntsalledEventAfter(float waitTime) {
        InstallAnimationStarted = true;
        yield return new WaitForSeconds(waitTime);
        InstallAnimationStarted = false;

        // A canceled install neither raises the event nor enables shooting.
        if (!cancelInstall) {
            if (OnWeaponInstalled != null)
                OnWeaponInstalled(this, null);
            allowToShoot = true;
        } else {
            Debug.Log("Weapon:" + WeaponType + " install was canceled. Event Not Sent. allow to shoot false");
        }

    }
    private IEnumerator SendUninstalledEventAfter(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        if (!cancelUnInstall) {
            if (OnWeaponUninstalled != null)
                OnWeaponUninstalled(this, null);
        } else {
            Debug.Log("Weapon:" + WeaponType + " uninstall was canceled. Event Not Sent. allow to shoot:" + allowToShoot);
        }
    }


    protected virtual void Update() {
        if (isInited) {
            // Pressing R forces a reload through MakeReload.
            if (Input.GetKeyDown(KeyCode.R)) {
                MakeReload();
            }

            LastShootedProjectile = null;

            if (!allowToShoot)
                SwitchingElapsedTime += Time.deltaTime;

            // Firing runs before the empty check below, so the shot that spends the last round
            // starts the reload in the same frame.
            UpdateUserControls();

            if (BulletsCount <= 0 && !isReloading) {
                BulletsCount = 0;
                allowToShoot = false;

                if (Shooting != null) {
                    // A looping fire clip is cut off and the reload starts at once. A non-looping
                    // clip is left to finish, and the reload starts on a later frame once it has
                    // stopped.
                    if (GunModelAnimation[Shooting.name].wrapMode == WrapMode.Loop
                        && GunModelAnimation.IsPlaying(Shooting.name)) {
                        GunModelAnimation.Stop(Shooting.name);
                        reloadingTimeout = weaponStats.ReloadTime;
                        isReloading = true;
                    } else if (!GunModelAnimation.IsPlaying(Shooting.name)) {
                        reloadingTimeout = weaponStats.ReloadTime;
                        isReloading = true;
                    }
                } else {
                    reloadingTimeout = weaponStats.ReloadTime;
                    isReloading = true;
                }

                if (isReloading && Reload != null && !GunModelAnimation.IsPlaying(Reload.name)) {
                    GunModelAnimation.Play(Reload.name);
                }

            }

            if (isReloading)
                ReloadingWait();

            if (shootingRateTimout > 0)
                shootingRateTimout -= Time.deltaTime;

            // When fire is released, a reload is running or shooting is blocked, a looping muzzle
            // effect is stopped and passed to UnityBehaviour.Active with false and the system's
            // duration.
            if (!InputManager.IsFiringMainWeapon || isReloading || !allowToShoot) {
                if (effShootSystem != null && effShootSystem.isPlaying && effShootSystem.loop) {
                    effShootSystem.Stop();
                    UnityBehaviour.Active(EffShoot, false, effShootSystem.duration);
                }
            }

        } else {
            Debug.LogError("You are using uninitaziled weapon, make sure you call when creating this object init()");
        }

        // Runs even before Init, so the flash keeps fading.
        if (GunShotColor.a > 0) {
            GunShotColor.a -= Time.deltaTime * 10;
        }

        Shader.SetGlobalColor("GunShotColor", GunShotColor);
    }


    protected virtual void Fire() {
        // Example: with ShootingRate 0.4 the gun fires at most one round every 0.4 s while the
        // trigger is held.
        if (BulletsCount > 0 && shootingRateTimout <= 0) {
            shootingRateTimout = weaponStats.ShootingRate;
            BulletsCount--;
            Shoot();
        }
    }

    /// <summary>
    /// Учитывая оружие выстреливает
    /// </summary>
    protected virtual void Shoot() {
        Vector3 direction = Transform.forward;

        // Scatter is a random vector up to ScatterAngleDeg in radians long (5° gives about 0.087).
        // It is scaled by 0.1 and Difficulty.Multiplier, added to forward, and the sum is
        // normalised below.
        direction += weaponStats.Scatter * 0.1f * Difficulty.Multiplier;


        LastShootedProjectile = WeaponManager.Shoot(this,
            ShootEffectPoint.position,
            direction.normalized,
            ProjectileHelper.GetProjectilePrefab(this.ProjectileType),
            weaponStats.Damage,
            ProjectileHelper.GetProjectileSpeed(this.ProjectileType));

        if (Profile.Current != null)
            Profile.Current.Shoot(WeaponType);

        if (ProjectileType == ProjectileType.Bullet) {
            // Only bullets publish the muzzle position and restart the flash that Update fades.
            Shader.SetGlobalVector("GunShotPoint", ShootEffectPoint.position);
            GunShotColor.a = 1;
        }

        if (effShootSystem != null) {

            if (!UnityBehaviour.WouldBeActivated(EffShoot)) {
                UnityBehaviour.CancelActivate(EffShoot);
            }
            UnityBehaviour.Active(EffShoot, true);
            effShootSystem.Play();
        }

        AchievementHelper.OnShootWeapon();
    }
}
