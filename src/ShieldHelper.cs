/*
 * Static table of upgrade levels per shield type, plus localization keys and sprite names. Only
 * Energy is filled, with five levels whose capacity rises and recharge timeout falls.
 */
using System.Collections.Generic;
using UnityEngine;


public class ShieldHelper
{
	static readonly Dictionary<ShieldType, List<Shield>> UpgradeShiledInfo;

	static ShieldHelper()
	{
		UpgradeShiledInfo = new Dictionary<ShieldType, List<Shield>>();
		UpgradeShiledInfo.Add(ShieldType.Energy, GetEnergyInfo());
	}
	
	static List<Shield> GetEnergyInfo()
	{
		var result = new List<Shield>(5);
		result.Add(new Shield(500, 10, 50));
		result.Add(new Shield(1000, 8, 90));
		result.Add(new Shield(1500, 6, 130));
		result.Add(new Shield(2000, 5, 180));
		result.Add(new Shield(2500, 5, 220));
		return result;
	}
	
	public static int GetMaxLvl(ShieldType type)
	{
		// The level index is the list position, so Energy gives 4.
		return UpgradeShiledInfo[type].Count - 1;
	}
	
	public static Shield GetInfo(ShieldType shieldType, int lvl)
	{
		// Returns the stored instance, so callers share it. An unknown type or an out-of-range
		// level throws from the dictionary or the list.
		return UpgradeShiledInfo[shieldType][lvl];
	}
	
	public static string GetLocalizeKey(ShieldType shieldType)
	{
		switch (shieldType)
		{
		case ShieldType.Energy: return "energy_shield_mk1";
		}
		Debug.LogError("No localization set for shield type:" + shieldType);
		return null;
	}
	
	public static string GetSpriteName(ShieldType shieldType)
	{
		switch (shieldType)
		{
		case ShieldType.Energy: return "Energy_icon_small";
		}
		Debug.LogError("No sprite set for shield type:" + shieldType);
		return null;
	}
}
