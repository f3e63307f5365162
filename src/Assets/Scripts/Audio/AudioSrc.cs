/*
 * Maps each AudioEvent to a LazyObject<AudioClip> built from a fixed path string and publishes the
 * result as the static AudioClips dictionary. The paths live in private static string fields, and
 * Init is the only member that reads them. Init creates one LazyObject per event and adds it under
 * that event's key. AudioClips is null until Init runs, so callers must run Init before any
 * lookup. A later call empties the old dictionary and installs a fresh one. The parameterless
 * constructor does nothing, since all state is static.
 */
using System.Collections.Generic;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Audio
{
    /// <summary>
    /// Holds no instance state: every field and the AudioClips property are static, so creating an
    /// AudioSrc instance has no effect on the table Init builds.
    /// </summary>
    class AudioSrc
    {
        /// <summary>
        /// Path for the Gatling shot. Unlike most weapon paths it sits directly under Sounds rather
        /// than Sounds/Weapon, and it is passed unchanged to the LazyObject for
        /// AudioEvent.FireGatling.
        /// </summary>
        private static string FireGatlingSrc = "Sounds/GatlingGunShot";
        /// <summary>
        /// Rocket launcher group: one fire path, two reload steps and an install sound. Each one
        /// feeds the AudioEvent with the same base name in Init.
        /// </summary>
        private static string FireRocketLauncherSrc = "Sounds/Weapon/RocketLauncher";
        /// <summary>
        /// ReloadRocketLauncher_1Src and ReloadRocketLauncher_2Src hold the same path. Init still
        /// wraps each in its own LazyObject under its own key, so the two events can be looked up
        /// separately.
        /// </summary>
        private static string ReloadRocketLauncher_1Src = "Sounds/Weapon/RocketLauncher_reload";
        private static string ReloadRocketLauncher_2Src = "Sounds/Weapon/RocketLauncher_reload";
        private static string InstallRocketLauncherSrc = "Sounds/Weapon/RocketLauncher_install";
        private static string FireVampireGunSrc = "Sounds/Weapon/VampireRay";
        private static string FirePlasmaGunSrc = string.Empty;
        /// <summary>
        /// The RPK, M2, minigun and GAU8 groups each split firing into Start, Shot and End paths.
        /// Init registers the three under separate keys, so a caller looks each one up on its own.
        /// </summary>
        private static string FireRPKStartSrc = "Sounds/Weapon/RPKStart";
        private static string FireRPKShotSrc = "Sounds/Weapon/RPKShot";
        private static string FireRPKEndSrc = "Sounds/Weapon/RPKEnd";
        /// <summary>
        /// Reload steps are numbered from 1 and map one-to-one to the keys ReloadRPK_1 through
        /// ReloadRPK_3.
        /// </summary>
        private static string ReloadRPK_1Src = "Sounds/Weapon/RPK_reload_1";
        private static string ReloadRPK_2Src = "Sounds/Weapon/RPK_reload_2";
        private static string ReloadRPK_3Src = "Sounds/Weapon/RPK_reload_3";
        private static string InstallRPKSrc = "Sounds/Weapon/RPK_install";
        /// <summary>
        /// M2 group under Sounds/Weapon. The M2Src field further down is a separate field under
        /// Sounds/UnitsWeapon, and it feeds AudioEvent.M2 rather than any FireM2 event.
        /// </summary>
        private static string FireM2StartSrc = "Sounds/Weapon/M2_Browning_start";
        private static string FireM2ShotSrc = "Sounds/Weapon/M2_Browning";
        private static string FireM2EndSrc = "Sounds/Weapon/M2_Browning_end";
        private static string ReloadM2_1Src = "Sounds/Weapon/M2_Browning_reload_1";
        private static string ReloadM2_2Src = "Sounds/Weapon/M2_Browning_reload_2";
        private static string ReloadM2_3Src = "Sounds/Weapon/M2_Browning_reload_3";
        private static string ReloadM2_4Src = "Sounds/Weapon/M2_Browning_reload_4";
        private static string FireMinigunStartSrc = "Sounds/Weapon/Minigun_start";
        private static string FireMinigunShotSrc = "Sounds/Weapon/Minigun";
        private static string FireMinigunEndSrc = "Sounds/Weapon/Minigun_End";
        /// <summary>
        /// Among the weapon groups, only the minigun and the GAU8 have a rotation path, keyed as
        /// RotateMinigun and RotateGAU8.
        /// </summary>
        private static string RotateMinigunSrc = "Sounds/Weapon/Minigun_rotate";
        private static string ReloadMinigun_1Src = "Sounds/Weapon/Minigun_reload_1";
        private static string ReloadMinigun_2Src = "Sounds/Weapon/Minigun_reload_2";
        /// <summary>
        /// Path casing is mixed within a group, as with minigun_install against Minigun_start. Each
        /// string is handed to LazyObject exactly as written.
        /// </summary>
        private static string InstallMinigunSrc = "Sounds/Weapon/minigun_install";
        /// <summary>
        /// The laser minigun has a single fire path with no Start/Shot/End split, plus an install
        /// path and two reload steps.
        /// </summary>
        private static string FireLaserMinigunSrc = "Sounds/Weapon/lasergun";
        private static string InstallLaserMinigunSrc = "Sounds/Weapon/lasergun_install";
        private static string ReloadLaserMinigun_1Src = "Sounds/Weapon/lasergun_reload_1";
        private static string ReloadLaserMinigun_2Src = "Sounds/Weapon/lasergun_reload_2";
        private static string FireGAU8StartSrc = "Sounds/Weapon/GAU8_start";
        private static string FireGAU8ShotSrc = "Sounds/Weapon/GAU8";
        private static string FireGAU8EndSrc = "Sounds/Weapon/GAU8_end";
        private static string RotateGAU8Src = "Sounds/Weapon/Gau8_rotate";
        private static string ReloadGAU8_1Src = "Sounds/Weapon/GAU8_reload_1";
        private static string ReloadGAU8_2Src = "Sounds/Weapon/GAU8_reload_2";
        private static string InstallGAU8Src = "Sounds/Weapon/GAU8_install";
        /// <summary>
        /// PT gun group: one fire path, six reload events and one install path.
        /// </summary>
        private static string FirePTGunSrc = "Sounds/Weapon/PTGun";
        private static string ReloadPTGun_1Src = "Sounds/Weapon/PTGun_reload_1";
        private static string ReloadPTGun_2Src = "Sounds/Weapon/PTGun_reload_2";
        /// <summary>
        /// ReloadPTGun_2Src through ReloadPTGun_6Src all hold the same path. Each one still gets a
        /// distinct LazyObject and a distinct key in Init.
        /// </summary>
        private static string ReloadPTGun_3Src = "Sounds/Weapon/PTGun_reload_2";
        private static string ReloadPTGun_4Src = "Sounds/Weapon/PTGun_reload_2";
        private static string ReloadPTGun_5Src = "Sounds/Weapon/PTGun_reload_2";
        private static string ReloadPTGun_6Src = "Sounds/Weapon/PTGun_reload_2";
        private static string InstallPTGunSrc = "Sounds/Weapon/PTGun_install";
        /// <summary>
        /// Howitzer group: five reload steps and three install events (InstallHowitzer,
        /// InstallHowitzer_1 and InstallHowitzer_2), each registered under its matching key.
        /// </summary>
        private static string FireHowitzerSrc = "Sounds/Weapon/Howitzer";
        private static string ReloadHowitzer_1Src = "Sounds/Weapon/Howitzer_reload1";
        private static string ReloadHowitzer_2Src = "Sounds/Weapon/Howitzer_reload2";
        private static string ReloadHowitzer_3Src = "Sounds/Weapon/Howitzer_reload3";
        private static string ReloadHowitzer_4Src = "Sounds/Weapon/Howitzer_reload4";
        private static string ReloadHowitzer_5Src = "Sounds/Weapon/Howitzer_reload5";
        private static string InstallHowitzerSrc = "Sounds/Weapon/Howitzer_install";
        private static string InstallHowitzer_1Src = "Sounds/Weapon/Howitzer_install1";
        private static string InstallHowitzer_2Src = "Sounds/Weapon/Howitzer_install2";
        /// <summary>
        /// Fields named Gaussian point at files named gauss. The keys in Init are FireGaussian and
        /// ReloadGaussian_1 through ReloadGaussian_6.
        /// </summary>
        private static string FireGaussianSrc = "Sounds/Weapon/gauss";
        private static string ReloadGaussian_1Src = "Sounds/Weapon/gauss_reload1";
        private static string ReloadGaussian_2Src = "Sounds/Weapon/gauss_reload2";
        private static string ReloadGaussian_3Src = "Sounds/Weapon/gauss_reload3";
        private static string ReloadGaussian_4Src = "Sounds/Weapon/gauss_reload4";
        private static string ReloadGaussian_5Src = "Sounds/Weapon/gauss_reload5";
        private static string ReloadGaussian_6Src = "Sounds/Weapon/gauss_reload6";
        /// <summary>
        /// A single shot path, mapped to AudioEvent.IWS2000shot, with the same lowercase suffix as
        /// the field.
        /// </summary>
        private static string IWS2000shotSrc = "Sounds/Weapon/IWS2000_Shot";
        /// <summary>
        /// Turret paths live under Sounds/Turret, with separate paths for horizontal and vertical
        /// rotation.
        /// </summary>
        private static string TurretRotationSrc = "Sounds/Turret/TurretRotation";
        private static string TurretRotationVerticalSrc = "Sounds/Turret/TurretRotationVertical";
        /// <summary>
        /// Time-effect paths, keyed as TimeSlow and TimeAccel in Init.
        /// </summary>
        private static string TimeSlowSrc = "Sounds/time_slowdown";
        private static string TimeAccelSrc = "Sounds/time_acceleration";
        /// <summary>
        /// Ground unit paths under Sounds/groundUnits, one per unit, keyed Engineer, Hummer, LPTV
        /// and Tank.
        /// </summary>
        private static string EngineerSrc = "Sounds/groundUnits/Engineer";
        private static string HummerSrc = "Sounds/groundUnits/hummer";
        private static string LPTVSrc = "Sounds/groundUnits/LPTV";
        private static string TankSrc = "Sounds/groundUnits/Tank";
        /// <summary>
        /// Rotor paths. RotorApache is the only one without the Src suffix, and Init uses that
        /// exact name when adding AudioEvent.RotorApache.
        /// </summary>
        private static string RotorApache = "Sounds/apache";
        private static string RotorKa50Src = "Sounds/RotorKa50";
        private static string RotorUH60Src = "Sounds/RotorUH60";
        /// <summary>
        /// Paths under Sounds/music, keyed Achivement, Defeat, Victory, Menu and Background.
        /// </summary>
        private static string AchivementSrc = "Sounds/music/achivement";
        private static string DefeatSrc = "Sounds/music/defeat";
        private static string VictorySrc = "Sounds/music/VICTORY";
        private static string MenuSrc = "Sounds/music/menu";
        private static string BackgroundSrc = "Sounds/music/Background";
        /// <summary>
        /// Paths under Sounds/UnitsWeapon, for events named after the weapon alone (M2, M16, M126,
        /// M134, M256), plus Bombfall, Missile and Missile_start.
        /// </summary>
        private static string BombfallSrc = "Sounds/UnitsWeapon/bombfall";
        private static string M2Src = "Sounds/UnitsWeapon/m2";
        private static string M16Src = "Sounds/UnitsWeapon/m16";
        private static string M126Src = "Sounds/UnitsWeapon/m126";
        private static string M134Src = "Sounds/UnitsWeapon/m134";
        private static string M256Src = "Sounds/UnitsWeapon/m256";
        private static string MissileSrc = "Sounds/UnitsWeapon/missile";
        private static string Missile_startSrc = "Sounds/UnitsWeapon/missile_start";
        /// <summary>
        /// Standalone paths directly under Sounds, keyed Biglaser, Crash, EMP and ExplodeBIG.
        /// </summary>
        private static string BiglaserSrc = "Sounds/biglaser";
        private static string CrashSrc = "Sounds/crash";
        private static string EMPSrc = "Sounds/EMP";
        private static string ExplodeBIGSrc = "Sounds/ExplodeBIG";
        /// <summary>
        /// Hit variants are indexed from 0 in field and event names, but the files are numbered
        /// from 1. So HitBullet0 is built from BulletHit1, and HitBullet4 from BulletHit5.
        /// </summary>
        private static string HitBullet0Src = "Sounds/BulletHit1";
        private static string HitBullet1Src = "Sounds/BulletHit2";
        private static string HitBullet2Src = "Sounds/BulletHit3";
        private static string HitBullet3Src = "Sounds/BulletHit4";
        private static string HitBullet4Src = "Sounds/BulletHit5";
        /// <summary>
        /// HitGaussianSrc, HitRocketSrc and HitPlasmaSrc hold string.Empty instead of a path. Init
        /// still registers all three, so their keys are present in the dictionary.
        /// </summary>
        private static string HitGaussianSrc = string.Empty;
        private static string HitRocketSrc = string.Empty;
        private static string HitPlasmaSrc = string.Empty;
        /// <summary>
        /// Fly-by variants follow the same scheme as the hit variants, 0-based names with 1-based
        /// files: FlyBullet0 uses bulletFly1.
        /// </summary>
        private static string FlyBullet0Src = "Sounds/bulletFly1";
        private static string FlyBullet1Src = "Sounds/bulletFly2";
        private static string FlyBullet2Src = "Sounds/bulletFly3";
        private static string FlyBullet3Src = "Sounds/bulletFly4";
        private static string FlyBullet4Src = "Sounds/bulletFly5";
        /// <summary>
        /// ExplosionHelicopterWaterSrc and ExplosionObjectSrc share the ExplodeGround1 path, but
        /// they are separate fields and separate keys.
        /// </summary>
        private static string ExplosionHelicopterWaterSrc = "Sounds/ExplodeGround1";
        private static string ExplosionObjectSrc = "Sounds/ExplodeGround1";
        /// <summary>
        /// TrainObjectSrc feeds AudioEvent.Train, and OverheatGatling below feeds
        /// AudioEvent.OverHeatGatling. The field names and key names differ here, so trace these
        /// two by the Add lines in Init.
        /// </summary>
        private static string TrainObjectSrc = "Sounds/train";
        private static string OverheatGatling = "Sounds/GatlingOverHeat";

        /// <summary>
        /// Empty constructor. Nothing here calls Init, so constructing an instance leaves
        /// AudioClips unchanged.
        /// </summary>
        public AudioSrc()
        {

        }

        /// <summary>
        /// Lookup table from event to clip wrapper. It is null until the first Init call, and
        /// because the setter is private, only this class can replace it.
        /// </summary>
        public static Dictionary<AudioEvent, LazyObject<AudioClip>> AudioClips { get; private set; }

        /// <summary>
        /// Builds the table from scratch. Call it before any lookup. It may be called again, and
        /// each call produces a new dictionary with the same entries.
        /// </summary>
        public static void Init()
        {
            // Because the old dictionary is emptied before it is replaced, any code still holding
            // a reference to it sees an empty dictionary after Init runs again, not the previous
            // entries.
            if (AudioClips != null)
                AudioClips.Clear();
            // A new dictionary is always created here, even when an old one existed and was just
            // cleared.
            AudioClips = new Dictionary<AudioEvent, LazyObject<AudioClip>>();
            // Dictionary.Add throws ArgumentException on a repeated key, so each AudioEvent may
            // appear only once below. A second line for an existing event would stop Init partway,
            // leaving AudioClips with only the entries added before it.
            AudioClips.Add(AudioEvent.FireGatling, new LazyObject<AudioClip>(FireGatlingSrc));
            // The Add order does not follow the field order; FirePlasmaGun comes before
            // FireRocketLauncher here. Order makes no difference to lookups by key.
            AudioClips.Add(AudioEvent.FirePlasmaGun, new LazyObject<AudioClip>(FirePlasmaGunSrc));
            AudioClips.Add(AudioEvent.FireRocketLauncher, new LazyObject<AudioClip>(FireRocketLauncherSrc));
            AudioClips.Add(AudioEvent.ReloadRocketLauncher_1, new LazyObject<AudioClip>(ReloadRocketLauncher_1Src));
            AudioClips.Add(AudioEvent.ReloadRocketLauncher_2, new LazyObject<AudioClip>(ReloadRocketLauncher_2Src));
            AudioClips.Add(AudioEvent.InstallRocketLauncher, new LazyObject<AudioClip>(InstallRocketLauncherSrc));
            AudioClips.Add(AudioEvent.FireVampireGun, new LazyObject<AudioClip>(FireVampireGunSrc));
            AudioClips.Add(AudioEvent.FireRPKStart, new LazyObject<AudioClip>(FireRPKStartSrc));
            AudioClips.Add(AudioEvent.FireRPKShot, new LazyObject<AudioClip>(FireRPKShotSrc));
            AudioClips.Add(AudioEvent.FireRPKEnd, new LazyObject<AudioClip>(FireRPKEndSrc));
            AudioClips.Add(AudioEvent.ReloadRPK_1, new LazyObject<AudioClip>(ReloadRPK_1Src));
            AudioClips.Add(AudioEvent.ReloadRPK_2, new LazyObject<AudioClip>(ReloadRPK_2Src));
            AudioClips.Add(AudioEvent.ReloadRPK_3, new LazyObject<AudioClip>(ReloadRPK_3Src));
            AudioClips.Add(AudioEvent.InstallRPK, new LazyObject<AudioClip>(InstallRPKSrc));
            AudioClips.Add(AudioEvent.FireM2Start, new LazyObject<AudioClip>(FireM2StartSrc));
            AudioClips.Add(AudioEvent.FireM2Shot, new LazyObject<AudioClip>(FireM2ShotSrc));
            AudioClips.Add(AudioEvent.FireM2End, new LazyObject<AudioClip>(FireM2EndSrc));
            AudioClips.Add(AudioEvent.ReloadM2_1, new LazyObject<AudioClip>(ReloadM2_1Src));
            AudioClips.Add(AudioEvent.ReloadM2_2, new LazyObject<AudioClip>(ReloadM2_2Src));
            AudioClips.Add(AudioEvent.ReloadM2_3, new LazyObject<AudioClip>(ReloadM2_3Src));
            AudioClips.Add(AudioEvent.ReloadM2_4, new LazyObject<AudioClip>(ReloadM2_4Src));
            AudioClips.Add(AudioEvent.FireMinigunStart, new LazyObject<AudioClip>(FireMinigunStartSrc));
            AudioClips.Add(AudioEvent.FireMinigunShot, new LazyObject<AudioClip>(FireMinigunShotSrc));
            AudioClips.Add(AudioEvent.FireMinigunEnd, new LazyObject<AudioClip>(FireMinigunEndSrc));
            AudioClips.Add(AudioEvent.RotateMinigun, new LazyObject<AudioClip>(RotateMinigunSrc));
            AudioClips.Add(AudioEvent.ReloadMinigun_1, new LazyObject<AudioClip>(ReloadMinigun_1Src));
            AudioClips.Add(AudioEvent.ReloadMinigun_2, new LazyObject<AudioClip>(ReloadMinigun_2Src));
            AudioClips.Add(AudioEvent.InstallMinigun, new LazyObject<AudioClip>(InstallMinigunSrc));
            AudioClips.Add(AudioEvent.FireLaserMinigun, new LazyObject<AudioClip>(FireLaserMinigunSrc));
            AudioClips.Add(AudioEvent.InstallLaserMinigun, new LazyObject<AudioClip>(InstallLaserMinigunSrc));
            AudioClips.Add(AudioEvent.ReloadLaserMinigun_1, new LazyObject<AudioClip>(ReloadLaserMinigun_1Src));
            AudioClips.Add(AudioEvent.ReloadLaserMinigun_2, new LazyObject<AudioClip>(ReloadLaserMinigun_2Src));
            AudioClips.Add(AudioEvent.FireGAU8Start, new LazyObject<AudioClip>(FireGAU8StartSrc));
            AudioClips.Add(AudioEvent.FireGAU8Shot, new LazyObject<AudioClip>(FireGAU8ShotSrc));
            AudioClips.Add(AudioEvent.FireGAU8End, new LazyObject<AudioClip>(FireGAU8EndSrc));
            AudioClips.Add(AudioEvent.RotateGAU8, new LazyObject<AudioClip>(RotateGAU8Src));
            AudioClips.Add(AudioEvent.ReloadGAU8_1, new LazyObject<AudioClip>(ReloadGAU8_1Src));
            AudioClips.Add(AudioEvent.ReloadGAU8_2, new LazyObject<AudioClip>(ReloadGAU8_2Src));
            AudioClips.Add(AudioEvent.InstallGAU8, new LazyObject<AudioClip>(InstallGAU8Src));
            AudioClips.Add(AudioEvent.FirePTGun, new LazyObject<AudioClip>(FirePTGunSrc));
            AudioClips.Add(AudioEvent.ReloadPTGun_1, new LazyObject<AudioClip>(ReloadPTGun_1Src));
            AudioClips.Add(AudioEvent.ReloadPTGun_2, new LazyObject<AudioClip>(ReloadPTGun_2Src));
            AudioClips.Add(AudioEvent.ReloadPTGun_3, new LazyObject<AudioClip>(ReloadPTGun_3Src));
            AudioClips.Add(AudioEvent.ReloadPTGun_4, new LazyObject<AudioClip>(ReloadPTGun_4Src));
            AudioClips.Add(AudioEvent.ReloadPTGun_5, new LazyObject<AudioClip>(ReloadPTGun_5Src));
            AudioClips.Add(AudioEvent.ReloadPTGun_6, new LazyObject<AudioClip>(ReloadPTGun_6Src));
            AudioClips.Add(AudioEvent.InstallPTGun, new LazyObject<AudioClip>(InstallPTGunSrc));
            AudioClips.Add(AudioEvent.FireHowitzer, new LazyObject<AudioClip>(FireHowitzerSrc));
            AudioClips.Add(AudioEvent.ReloadHowitzer_1, new LazyObject<AudioClip>(ReloadHowitzer_1Src));
            AudioClips.Add(AudioEvent.ReloadHowitzer_2, new LazyObject<AudioClip>(ReloadHowitzer_2Src));
            AudioClips.Add(AudioEvent.ReloadHowitzer_3, new LazyObject<AudioClip>(ReloadHowitzer_3Src));
            AudioClips.Add(AudioEvent.ReloadHowitzer_4, new LazyObject<AudioClip>(ReloadHowitzer_4Src));
            AudioClips.Add(AudioEvent.ReloadHowitzer_5, new LazyObject<AudioClip>(ReloadHowitzer_5Src));
            AudioClips.Add(AudioEvent.InstallHowitzer, new LazyObject<AudioClip>(InstallHowitzerSrc));
            AudioClips.Add(AudioEvent.InstallHowitzer_1, new LazyObject<AudioClip>(InstallHowitzer_1Src));
            AudioClips.Add(AudioEvent.InstallHowitzer_2, new LazyObject<AudioClip>(InstallHowitzer_2Src));
            AudioClips.Add(AudioEvent.FireGaussian, new LazyObject<AudioClip>(FireGaussianSrc));
            AudioClips.Add(AudioEvent.ReloadGaussian_1, new LazyObject<AudioClip>(ReloadGaussian_1Src));
            AudioClips.Add(AudioEvent.ReloadGaussian_2, new LazyObject<AudioClip>(ReloadGaussian_2Src));
            AudioClips.Add(AudioEvent.ReloadGaussian_3, new LazyObject<AudioClip>(ReloadGaussian_3Src));
            AudioClips.Add(AudioEvent.ReloadGaussian_4, new LazyObject<AudioClip>(ReloadGaussian_4Src));
            AudioClips.Add(AudioEvent.ReloadGaussian_5, new LazyObject<AudioClip>(ReloadGaussian_5Src));
            AudioClips.Add(AudioEvent.ReloadGaussian_6, new LazyObject<AudioClip>(ReloadGaussian_6Src));
            AudioClips.Add(AudioEvent.IWS2000shot, new LazyObject<AudioClip>(IWS2000shotSrc));
            // Non-weapon entries start here. Turret, time effects, ground units, rotors, music,
            // unit weapons, effects, hits, fly-bys and object sounds follow in that order.
            AudioClips.Add(AudioEvent.TurretRotation, new LazyObject<AudioClip>(TurretRotationSrc));
            AudioClips.Add(AudioEvent.TurretRotationVertical, new LazyObject<AudioClip>(TurretRotationVerticalSrc));
            AudioClips.Add(AudioEvent.TimeSlow, new LazyObject<AudioClip>(TimeSlowSrc));
            AudioClips.Add(AudioEvent.TimeAccel, new LazyObject<AudioClip>(TimeAccelSrc));
            AudioClips.Add(AudioEvent.Engineer, new LazyObject<AudioClip>(EngineerSrc));
            AudioClips.Add(AudioEvent.Hummer, new LazyObject<AudioClip>(HummerSrc));
            AudioClips.Add(AudioEvent.LPTV, new LazyObject<AudioClip>(LPTVSrc));
            AudioClips.Add(AudioEvent.Tank, new LazyObject<AudioClip>(TankSrc));
            AudioClips.Add(AudioEvent.RotorApache, new LazyObject<AudioClip>(RotorApache));
            AudioClips.Add(AudioEvent.RotorKa50, new LazyObject<AudioClip>(RotorKa50Src));
            AudioClips.Add(AudioEvent.RotorUH60, new LazyObject<AudioClip>(RotorUH60Src));
            AudioClips.Add(AudioEvent.Achivement, new LazyObject<AudioClip>(AchivementSrc));
            AudioClips.Add(AudioEvent.Defeat, new LazyObject<AudioClip>(DefeatSrc));
            AudioClips.Add(AudioEvent.Victory, new LazyObject<AudioClip>(VictorySrc));
            AudioClips.Add(AudioEvent.Menu, new LazyObject<AudioClip>(MenuSrc));
            AudioClips.Add(AudioEvent.Background, new LazyObject<AudioClip>(BackgroundSrc));
            AudioClips.Add(AudioEvent.Bombfall, new LazyObject<AudioClip>(BombfallSrc));
            AudioClips.Add(AudioEvent.M2, new LazyObject<AudioClip>(M2Src));
            AudioClips.Add(AudioEvent.M16, new LazyObject<AudioClip>(M16Src));
            AudioClips.Add(AudioEvent.M126, new LazyObject<AudioClip>(M126Src));
            AudioClips.Add(AudioEvent.M134, new LazyObject<AudioClip>(M134Src));
            AudioClips.Add(AudioEvent.M256, new LazyObject<AudioClip>(M256Src));
            AudioClips.Add(AudioEvent.Missile, new LazyObject<AudioClip>(MissileSrc));
            AudioClips.Add(AudioEvent.Missile_start, new LazyObject<AudioClip>(Missile_startSrc));
            AudioClips.Add(AudioEvent.Biglaser, new LazyObject<AudioClip>(BiglaserSrc));
            AudioClips.Add(AudioEvent.Crash, new LazyObject<AudioClip>(CrashSrc));
            AudioClips.Add(AudioEvent.EMP, new LazyObject<AudioClip>(EMPSrc));
            AudioClips.Add(AudioEvent.ExplodeBIG, new LazyObject<AudioClip>(ExplodeBIGSrc));
            AudioClips.Add(AudioEvent.HitBullet0, new LazyObject<AudioClip>(HitBullet0Src));
            AudioClips.Add(AudioEvent.HitBullet1, new LazyObject<AudioClip>(HitBullet1Src));
            AudioClips.Add(AudioEvent.HitBullet2, new LazyObject<AudioClip>(HitBullet2Src));
            AudioClips.Add(AudioEvent.HitBullet3, new LazyObject<AudioClip>(HitBullet3Src));
            AudioClips.Add(AudioEvent.HitBullet4, new LazyObject<AudioClip>(HitBullet4Src));
            // These three entries are added in a different order from their field declarations,
            // but each key still takes its own field.
            AudioClips.Add(AudioEvent.HitGaussian, new LazyObject<AudioClip>(HitGaussianSrc));
            AudioClips.Add(AudioEvent.HitPlasma, new LazyObject<AudioClip>(HitPlasmaSrc));
            AudioClips.Add(AudioEvent.HitRocket, new LazyObject<AudioClip>(HitRocketSrc));
            AudioClips.Add(AudioEvent.FlyBullet0, new LazyObject<AudioClip>(FlyBullet0Src));
            AudioClips.Add(AudioEvent.FlyBullet1, new LazyObject<AudioClip>(FlyBullet1Src));
            AudioClips.Add(AudioEvent.FlyBullet2, new LazyObject<AudioClip>(FlyBullet2Src));
            AudioClips.Add(AudioEvent.FlyBullet3, new LazyObject<AudioClip>(FlyBullet3Src));
            AudioClips.Add(AudioEvent.FlyBullet4, new LazyObject<AudioClip>(FlyBullet4Src));
            AudioClips.Add(AudioEvent.ExplosionHelicopterWater, new LazyObject<AudioClip>(ExplosionHelicopterWaterSrc));
            AudioClips.Add(AudioEvent.ExplosionObject, new LazyObject<AudioClip>(ExplosionObjectSrc));
            AudioClips.Add(AudioEvent.Train, new LazyObject<AudioClip>(TrainObjectSrc));
            // Last entry. A new AudioEvent needs both a path field above and an Add line here;
            // without the Add line, lookups for that event find no key.
            AudioClips.Add(AudioEvent.OverHeatGatling, new LazyObject<AudioClip>(OverheatGatling));
        }
    }
}
