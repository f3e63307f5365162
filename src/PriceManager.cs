/*
 * Holds the game's fixed price tables and answers cost queries for weapons, shields, shield
 * charges, modifiers, packs and air support. Weapon and shield tables are indexed by level, and
 * their sell prices are half the sum of every price from level 0 up to the current one. Lookups
 * that miss log an error and return either int.MaxValue (upgrade and charge costs) or 0 (sell,
 * modifier, pack and support costs). Pack prices are the only ones changed at run time; lowering
 * one through SetPackCost marks that pack as discounted.
 */
using UnityEngine;
using System.Collections.Generic;
using Secure;

public class PriceManager  {

	static public readonly int InitProfileMoney = 1000;

	/// <summary>
	/// Six entries per weapon, indexed by level 0 to 5; index 0 is the cost of level 0 and is
	/// included in the sell total.
	/// </summary>
	static readonly Dictionary<PlayersWeapons, SecureInt32[]> Costs = new Dictionary<PlayersWeapons, SecureInt32[]>()
	{
		{PlayersWeapons.RPK, new SecureInt32[] {1000 , 2000, 3000, 4000, 6000, 8000}},
		{PlayersWeapons.M2, new SecureInt32[] {6000 , 2000, 3000, 4000, 6000, 8000}},
		{PlayersWeapons.Minigun, new SecureInt32[] {12000 , 5000, 5000, 8000, 10000, 20000}},
		{PlayersWeapons.LaserMinigun, new SecureInt32[] {20000 , 6000, 6000, 8000, 8000, 12000}},
		{PlayersWeapons.RocketLauncher, new SecureInt32[] {30000 , 8000, 10000, 11000, 13000, 15000}},
		{PlayersWeapons.PTGun, new SecureInt32[] {20000 , 6000, 6000, 6000, 8000, 10000}},
		{PlayersWeapons.Howitzer, new SecureInt32[] {40000 , 8000, 8000, 10000, 14000, 18000}},
		{PlayersWeapons.GAU8, new SecureInt32[] {54000 , 8000, 10000, 10000, 14000, 20000}},
		{PlayersWeapons.GaussianGun, new SecureInt32[] {70000 , 12000, 12000, 14000, 18000, 24000}},
		{PlayersWeapons.IWS2000, new SecureInt32[] {1500 , 2000, 2000, 4000, 5000, 7000}},
	};

	/// <summary>
	/// Five levels per shield, indexes 0 to 4; the charge table below uses the same indexing.
	/// </summary>
	static readonly Dictionary<ShieldType, SecureInt32[]> ShieldCosts = new Dictionary<ShieldType, SecureInt32[]>()
	{
		{ShieldType.Energy, new SecureInt32[] {5000 , 7000, 10000, 12000, 14000}},
	};

	static readonly Dictionary<ShieldType, SecureInt32[]> ShieldChargeCost = new Dictionary<ShieldType, SecureInt32[]>()
	{
		{ShieldType.Energy, new SecureInt32[] {400 , 550, 750, 900, 1000}},
	};

	static readonly Dictionary<ModifierEffect, SecureInt32> ModifiersCost = new Dictionary<ModifierEffect, SecureInt32>()
	{
		{ModifierEffect.BulletPlusOne, 1000},
		{ModifierEffect.BulletPlusTwo, 1500},
		{ModifierEffect.BulletSlowing, 1100},
		{ModifierEffect.ShellTenPercent, 1000},
		{ModifierEffect.ShellUranimThirtyPercent, 1500},
		{ModifierEffect.ShellEMP, 1400},
		{ModifierEffect.FShellEmp, 1700},
		{ModifierEffect.FShellFiftyPercent, 2000},
		{ModifierEffect.RayExpandFiftyPercent, 1500},
		{ModifierEffect.RayPlusOne, 800},
		{ModifierEffect.RocketEmp, 1500},
		{ModifierEffect.RocketFurious, 1000},
	};

	static readonly Dictionary<AircraftSupportWeaponType, SecureInt32> SupportCost = new Dictionary<AircraftSupportWeaponType, SecureInt32>()
	{
		{AircraftSupportWeaponType.EMP, 12000},
		{AircraftSupportWeaponType.Artillery, 8000},
		{AircraftSupportWeaponType.LaserBeam, 10000},
		{AircraftSupportWeaponType.Rockets, 8000},
        {AircraftSupportWeaponType.Mine, 1000},
		{AircraftSupportWeaponType.TurretSupport, 5000},
	};

	static public int GetNextUpgradeCost(PlayersWeapons pw, int toLv)
	{
		// Accepts levels 0 to 5 for weapons present in Costs; anything else yields int.MaxValue, a
		// price no int balance can exceed.
		if (toLv < 6 && Costs.ContainsKey(pw) && toLv >= 0)
			return Costs[pw][toLv];

		Debug.LogError("Error: Level > 6 or unsupported PlayersWeapons");
		return int.MaxValue;
	}

	static public int GetNextUpgradeCost(ShieldType shieldType, int toLv)
	{
		int maxLvl = ShieldHelper.GetMaxLvl(shieldType);
		// The upper bound comes from ShieldHelper.GetMaxLvl and is inclusive, so the table needs
		// maxLvl + 1 entries for the top level to be found.
		if (toLv <= maxLvl && ShieldCosts.ContainsKey(shieldType) && toLv >= 0)
			return ShieldCosts[shieldType][toLv];

		Debug.LogError("Error: Level > " + maxLvl + "  or <0 or unsupported ShieldType");
		return int.MaxValue;
	}

	static public int GetChargeCost(ShieldType shieldType, int toLv)
	{
		int maxLvl = ShieldHelper.GetMaxLvl(shieldType);
		if (toLv <= maxLvl && ShieldChargeCost.ContainsKey(shieldType) && toLv >= 0)
			return ShieldChargeCost[shieldType][toLv];

		Debug.LogError("Error: Level > " + maxLvl + " or <0  or unsupported ShieldType");
		return int.MaxValue;
	}

	static public int GetSellCost(PlayersWeapons pw, int lv)
	{
		// Worked example: RPK at level 2 sums 1000 + 2000 + 3000 = 6000 and sells for 3000;
		// integer division drops any odd remainder. A negative level skips the loop and sells for
		// 0.
		if (lv < 6)
		{
			SecureInt32[] arr = Costs [pw];
			int cost = 0;
			for (int i = 0; i <= lv; i++)
				cost += arr [i];
			return cost / 2;
		}
		Debug.LogError("Error: Level > 6");
		return 0;
	}

	static public int GetSellCost(ShieldType shieldType, int lv)
	{
		// An Energy shield at level 1 sells for (5000 + 7000) / 2 = 6000.
		if (lv < 5)
		{
			SecureInt32[] arr = ShieldCosts [shieldType];
			int cost = 0;
			for (int i = 0; i <= lv; i++)
				cost += arr [i];
			return cost / 2;
		}
		Debug.LogError("Error: Level > 5");
		return 0;
	}

	static public int GetModifierCost(ModifierEffect effect)
	{
		// Unknown effects cost 0 here, not int.MaxValue as in the upgrade lookups.
		if (ModifiersCost.ContainsKey (effect)) {
			return ModifiersCost [effect];
		}
		Debug.LogError("No " +effect+ " settings in PriceManager");
		return 0;
	}

	/// <summary>
	/// Plain int values that SetPackCost can overwrite at run time.
	/// </summary>
	static readonly Dictionary<PackName, int> PacksCost = new Dictionary<PackName, int>()
	{
		{PackName.Pack5000, 1},
		{PackName.Pack25000, 3},
		{PackName.Pack50000, 5},
		{PackName.PackPiercingRain, 1},
		{PackName.PackPiersingStorm, 1},
		{PackName.PackImChief, 1},
		{PackName.PackPyromaniac, 1},
		{PackName.PackRocketStrike, 1},
		{PackName.PackNovice, 1},
		{PackName.PackGunner, 2},
		{PackName.PackIntimidator, 4},
		{PackName.PackPiroman, 3},
		{PackName.PackRocketman, 4},
		{PackName.PackAntitank, 3},
		{PackName.PackArtilleryman, 4},
		{PackName.PackDestroyer, 5},
		{PackName.DeathSpike, 6},
		{PackName.PackApocalypse, 25},
	};

	/// <summary>
	/// Starts empty; a pack gets a true entry the first time its price is lowered and keeps it
	/// afterwards.
	/// </summary>
	static readonly Dictionary<PackName, bool> PacksCostChange = new Dictionary<PackName, bool> ();

	static public int GetPackCost(PackName name)
	{
		if (PacksCost.ContainsKey (name)) {
			return PacksCost [name];
		}
		Debug.LogError("No pack " + name + " price set in PriceManager");
		return 0;
	}

	static public bool IsPackDiscount(PackName name)
	{
		if (PacksCostChange.ContainsKey (name)) {
			return PacksCostChange [name];
		}
		return false;
	}

	static public void SetPackCost(PackName name, int cost)
	{
		if (PacksCost.ContainsKey (name)) {
			// Only a lower price sets the flag, and nothing clears it: Pack25000 set from 3 to 2
			// becomes discounted and stays so when set back to 3.
			if (PacksCost [name] > cost) {
				if (!PacksCostChange.ContainsKey (name))
					PacksCostChange.Add (name, true);
				else
					PacksCostChange [name] = true;
			}
			PacksCost [name] = cost;
		}
		else
			Debug.LogError("No pack " + name + " price set in PriceManager");
	}

	static public int GetSupportCost(AircraftSupportWeaponType name)
	{
		if (SupportCost.ContainsKey (name)) {
			return SupportCost [name];
		}
		Debug.LogError("No support " + name + " price set in PriceManager");
		return 0;
	}
}
