/*
 * Holds a fixed table of WeaponInfo stats for each player weapon at upgrade levels 0 to 5 and
 * returns the entry for a given weapon and level. The static constructor fills the table once,
 * from one builder method per weapon, before any static member is used. The lookup clamps
 * out-of-range levels instead of failing.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponUpgradeHelper
{
	/// <summary>
	/// Each list is indexed by upgrade level, so entry 0 is the unupgraded weapon.
	/// </summary>
	private static Dictionary<PlayersWeapons, List<WeaponInfo>> UpgradeLevelsWeaponsInfo = new Dictionary<PlayersWeapons, List<WeaponInfo>>();
	/// <summary>
	/// Equals the last index of every list, since each list holds six entries.
	/// </summary>
	public static int MaxUpgradeLevel = 5;
	
	static WeaponUpgradeHelper()
	{
		// Dictionary.Add throws on a repeated key, so each weapon may appear only once here; for a
		// weapon left out, the lookup returns null.
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.RPK, GetRPKInfos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.M2, GetM2Infos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.Minigun, GetMinigunInfos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.LaserMinigun, GetLaserMinigunInfos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.GAU8, GetGAU8Infos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.PTGun, GetPTGunInfos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.Howitzer, GetHowitzerInfos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.RocketLauncher, GetRocketLauncherInfos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.GaussianGun, GetGaussianGunInfos());
		UpgradeLevelsWeaponsInfo.Add(PlayersWeapons.IWS2000, GetIWS2000GunInfos());
	}
	
	public static WeaponInfo GetWeaponInfoForUpgradeLevel(PlayersWeapons weapon, int upgradeLevel)
	{
		// -2 is quietly treated as level 0, while any other negative level logs a warning before
		// being forced to 0.
		if (upgradeLevel == -2) {
			upgradeLevel = 0;
		}

		if (upgradeLevel < 0) {
			Debug.LogWarning("Warning: incorrect upgrade level: \"" + upgradeLevel + "\" for weapon \"" + weapon + "\" forcing to 0");
			upgradeLevel = 0;
		}

		if (UpgradeLevelsWeaponsInfo.ContainsKey(weapon)) {
			var infos = UpgradeLevelsWeaponsInfo[weapon];
			// Levels past the end are clamped: with six entries, level 7 returns the entry at
			// index 5.
			if (upgradeLevel >= infos.Count) {
				Debug.LogWarning("Warning: given upgrade level \"" + upgradeLevel + "\" higher than any known. Returning max known upgrade info");
				upgradeLevel = infos.Count - 1;
			}
			// Returns the stored object itself, so every caller asking for the same weapon and
			// level shares one instance, and a change to it is seen by all.
			return infos[upgradeLevel];
		}
		else {
			Debug.LogError("Error: Weapon upgrade helper doesn't have info for: \"" + weapon + "\"");
			// Callers must handle null for weapons missing from the table.
			return null;
		}
	}
	
	private static List<WeaponInfo> GetRPKInfos()
	{
		// Capacity 6 matches the six levels added, and the order of the Add calls sets the level
		// each entry belongs to.
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		infos.Add(new WeaponInfo(1.0f, 0.2f, 45, 1.5f, 5.0f, 0.5f));
		infos.Add(new WeaponInfo(1.0f, 0.2f, 45, 1.3f, 4.0f, 0.5f));
		infos.Add(new WeaponInfo(2.0f, 0.2f, 60, 1.3f, 4.0f, 0.5f));
		infos.Add(new WeaponInfo(2.0f, 0.15f, 60, 1.2f, 4.0f, 0.5f));
		infos.Add(new WeaponInfo(3.0f, 0.15f, 80, 1.2f, 3.0f, 0.5f));
		infos.Add(new WeaponInfo(3.0f, 0.15f, 100, 1.0f, 2.0f, 1.0f));
		return infos;
	}
	
	private static List<WeaponInfo> GetM2Infos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		infos.Add(new WeaponInfo(1.0f, 0.2f, 110, 2.0f, 4.0f, 0.5f));
		infos.Add(new WeaponInfo(1.0f, 0.2f, 110, 1.8f, 4.0f, 0.5f));
		infos.Add(new WeaponInfo(2.0f, 0.2f, 110, 1.7f, 4.0f, 0.5f));
		infos.Add(new WeaponInfo(2.0f, 0.15f, 130, 1.7f, 3.0f, 0.5f));
		infos.Add(new WeaponInfo(3.0f, 0.15f, 130, 1.7f, 2.0f, 0.5f));
		infos.Add(new WeaponInfo(3.0f, 0.15f, 150, 1.5f, 1.5f, 1.0f));
		return infos;
	}
	
	
	private static List<WeaponInfo> GetMinigunInfos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		infos.Add(new WeaponInfo(2.0f, 0.1f, 300, 2.0f, 6.0f, 1.0f));
		infos.Add(new WeaponInfo(2.0f, 0.1f, 300, 2.0f, 5.0f, 1.0f));
		infos.Add(new WeaponInfo(3.0f, 0.1f, 300, 1.5f, 5.0f, 1.0f));
		infos.Add(new WeaponInfo(3.0f, 0.1f, 400, 1.5f, 5.0f, 1.0f));
		infos.Add(new WeaponInfo(4.0f, 0.1f, 400, 1.5f, 4.0f, 1.0f));
		infos.Add(new WeaponInfo(4.0f, 0.1f, 500, 1.0f, 3.0f, 1.0f));
		return infos;
	}
	
	private static List<WeaponInfo> GetLaserMinigunInfos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		// The second and fifth arguments stay fixed at every laser minigun level.
		infos.Add(new WeaponInfo(1.0f, 0.1f, 200, 1f, 0.3f, 2.0f));
		infos.Add(new WeaponInfo(2.0f, 0.1f, 200, 1f, 0.3f, 2.0f));
		infos.Add(new WeaponInfo(2.0f, 0.1f, 300, 1.0f, 0.3f, 2.0f));
		infos.Add(new WeaponInfo(3.0f, 0.1f, 300, 1.0f, 0.3f, 1.5f));
		infos.Add(new WeaponInfo(3.0f, 0.1f, 400, 1.0f, 0.3f, 1.5f));
		infos.Add(new WeaponInfo(3.0f, 0.1f, 400, 0.5f, 0.3f, 1.5f));
		return infos;
	}
	
	private static List<WeaponInfo> GetGAU8Infos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		infos.Add(new WeaponInfo(6.0f, 0.1f, 300, 3.0f, 2.0f, 3.0f));
		infos.Add(new WeaponInfo(7.0f, 0.1f, 300, 2.5f, 2.0f, 3.0f));
		infos.Add(new WeaponInfo(7.0f, 0.1f, 400, 2.5f, 2.0f, 3.0f));
		infos.Add(new WeaponInfo(8.0f, 0.1f, 400, 2.0f, 2.0f, 3.0f));
		infos.Add(new WeaponInfo(8.0f, 0.1f, 500, 2.0f, 2.0f, 3.0f));
		infos.Add(new WeaponInfo(9.0f, 0.1f, 500, 1.5f, 2.0f, 2.5f));
		return infos;
	}
	
	private static List<WeaponInfo> GetPTGunInfos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		// Only the first three arguments change across PTGun levels; the last three stay the same.
		infos.Add(new WeaponInfo(25.0f, 1.0f, 5, 5.0f, 1.0f, 3.0f));
		infos.Add(new WeaponInfo(25.0f, 0.9f, 8, 5.0f, 1.0f, 3.0f));
		infos.Add(new WeaponInfo(25.0f, 0.8f, 10, 5.0f, 1.0f, 3.0f));
		infos.Add(new WeaponInfo(27.0f, 0.7f, 10, 5.0f, 1.0f, 3.0f));
		infos.Add(new WeaponInfo(27.0f, 0.6f, 12, 5.0f, 1.0f, 3.0f));
		infos.Add(new WeaponInfo(30.0f, 0.5f, 15, 5.0f, 1.0f, 3.0f));
		return infos;
	}
	
	private static List<WeaponInfo> GetHowitzerInfos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		// The third argument is 1 at every howitzer level, while the first rises and the fourth
		// and sixth fall.
		infos.Add(new WeaponInfo(50.0f, 1.0f, 1, 10.0f, 0.6f, 3.0f));
		infos.Add(new WeaponInfo(55.0f, 1.0f, 1, 9.0f, 0.6f, 3.0f));
		infos.Add(new WeaponInfo(60.0f, 1.0f, 1, 7.0f, 0.6f, 2.5f));
		infos.Add(new WeaponInfo(65.0f, 1.0f, 1, 5.0f, 0.6f, 2.5f));
		infos.Add(new WeaponInfo(70.0f, 1.0f, 1, 4.0f, 0.6f, 2.0f));
		infos.Add(new WeaponInfo(80.0f, 1.0f, 1, 3.0f, 0.6f, 1.5f));
		return infos;
	}
	
	private static List<WeaponInfo> GetRocketLauncherInfos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		// The fourth argument dips to 4.0 and rises back to 4.5 at the last level.
		infos.Add(new WeaponInfo(10.0f, 0.5f, 2, 5.0f, 0.01f, 3.0f));
		infos.Add(new WeaponInfo(10.0f, 0.25f, 2, 4.5f, 0.01f, 3.0f));
		infos.Add(new WeaponInfo(11.0f, 0.25f, 2, 4.0f, 0.01f, 2.5f));
		infos.Add(new WeaponInfo(12.0f, 0.25f, 3, 4.0f, 0.01f, 2.0f));
		infos.Add(new WeaponInfo(13.0f, 0.25f, 3, 4.0f, 0.01f, 2.0f));
		infos.Add(new WeaponInfo(15.0f, 0.25f, 4, 4.5f, 0.01f, 1.5f));
		return infos;
	}
	
	private static List<WeaponInfo> GetGaussianGunInfos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		// Only the first, fourth and sixth arguments change between Gaussian gun levels.
		infos.Add(new WeaponInfo(150.0f, 0.3f, 1, 10.0f, 0.01f, 3.0f));
		infos.Add(new WeaponInfo(160.0f, 0.3f, 1, 9.0f, 0.01f, 2.5f));
		infos.Add(new WeaponInfo(170.0f, 0.3f, 1, 8.0f, 0.01f, 2.5f));
		infos.Add(new WeaponInfo(180.0f, 0.3f, 1, 7.0f, 0.01f, 2.0f));
		infos.Add(new WeaponInfo(190.0f, 0.3f, 1, 6.0f, 0.01f, 2.0f));
		infos.Add(new WeaponInfo(200.0f, 0.3f, 1, 5.0f, 0.01f, 1.5f));
		return infos;
	}

	private static List<WeaponInfo> GetIWS2000GunInfos()
	{
		List<WeaponInfo> infos = new List<WeaponInfo>(6);
		// The sixth argument stays 0.5 at every level, and all the others change.
		infos.Add(new WeaponInfo(4.0f, 1.0f, 5, 2f, 1.0f, 0.5f));
		infos.Add(new WeaponInfo(4.0f, 1.0f, 10, 2f, 1.0f, 0.5f));
		infos.Add(new WeaponInfo(4.0f, 0.7f, 10, 1.5f, 1f, 0.5f));
		infos.Add(new WeaponInfo(6.0f, 0.7f, 10, 1.3f, 1f, 0.5f));
		infos.Add(new WeaponInfo(6.0f, 0.5f, 15, 1.3f, 0.5f, 0.5f));
		infos.Add(new WeaponInfo(8.0f, 0.5f, 15, 1.0f, 0.5f, 0.5f));
		return infos;
	}
}
