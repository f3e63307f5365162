/*
 * Awards and revokes achievements and per-stage bonuses for the current profile, backed by two
 * static tables that map Bonus and AchievementName values to Achievement records. For each stage,
 * InitStabeBonuses seeds the set of bonuses still earnable and records the starting rank. Event
 * hooks then remove any bonus whose condition the player breaks, and HasStageBonuses reports what
 * is left. The Process methods compare Profile.Current counters with fixed thresholds and call
 * AddAchievement only when HasAchievement is false. GetAdditionalInfo shows the same thresholds as
 * progress text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AchievementHelper
{
	/// <summary>
	/// Lookup tables filled once in the static constructor; GetBonus and GetAchievement only read
	/// them.
	/// </summary>
	private static readonly Dictionary<Bonus, Achievement> Bonuses;
	private static readonly Dictionary<AchievementName, Achievement> Achievements;
	
	/// <summary>
	/// Bonuses still earnable in the running stage. The hooks only remove entries, so a bonus lost
	/// once stays lost until InitStabeBonuses replaces the set.
	/// </summary>
	private static HashSet<Bonus> CurrentStageBonuses;
	/// <summary>
	/// Rank at stage start, compared with the live rank by HasNewRank and OnStageComplete.
	/// </summary>
	private static Rank StageStartRank;
	/// <summary>
	/// Becomes true on the first shot of a stage, which lets OnChangeWeapon tell a weapon switch
	/// made before any shot from one made after it.
	/// </summary>
	private static bool firstShoot;
	
    static AchievementHelper()
	{
		// Dictionary.Add throws on a duplicate key, so each Bonus can be listed only once here.
		Bonuses = new Dictionary<Bonus, Achievement> ();
		Bonuses.Add(Bonus.Shield, new Achievement("stage_bonus_shield", "stage_bonus_shield_name", 100,100));
		Bonuses.Add(Bonus.Sturdy, new Achievement("stage_bonus_sturdy", "stage_bonus_sturdy_name", 100, 300));
		Bonuses.Add(Bonus.First, new Achievement("stage_bonus_first", "stage_bonus_first_name", 100, 100));
		Bonuses.Add(Bonus.FirstAtAll, new Achievement("stage_bonus_First_all", "stage_bonus_First_all_name", 200, 200));
		Bonuses.Add(Bonus.Friend, new Achievement("stage_bonus_friend", "stage_bonus_friend_name", 100, 300));
		Bonuses.Add(Bonus.Spitfire, new Achievement("stage_bonus_spitfire", "stage_bonus_spitfire_name", 100, 100));
		Bonuses.Add(Bonus.Careerist, new Achievement("stage_bonus_careerist", "stage_bonus_careerist_name", 200, 50));
		
		Achievements = new Dictionary<AchievementName, Achievement> ();
		Achievements.Add(AchievementName.Alto, new Achievement("achievement_Alto_rumble", "achievement_Alto_rumble_name", 10000, 1000));
		// Leading zeros, as in 0100, are ordinary decimal in C#, so this passes 100 and 500.
		Achievements.Add(AchievementName.Beginner, new Achievement("achievement_beginner", "achievement_beginner_name", 0100, 0500));
		Achievements.Add(AchievementName.Shooter, new Achievement("achievement_shooter", "achievement_shooter_name", 0500, 1000));
		Achievements.Add(AchievementName.Killer, new Achievement("achievement_killer", "achievement_killer_name", 1000, 5000));
		Achievements.Add(AchievementName.Butcher, new Achievement("achievement_butcher", "achievement_butcher_name", 5000, 10000));
		Achievements.Add(AchievementName.Death, new Achievement("achievement_death", "achievement_death_name", 10000, 15000));
		Achievements.Add(AchievementName.Sniper, new Achievement("achievement_sniper", "achievement_sniper_name", 1000, 1000));
		Achievements.Add(AchievementName.Savage, new Achievement("achievement_savage", "achievement_savage_name", 2000, 2000));
		Achievements.Add(AchievementName.Hammerer, new Achievement("achievement_hammerer", "achievement_hammerer_name", 5000, 3000));
		Achievements.Add(AchievementName.Marine, new Achievement("achievement_marine", "achievement_marine_name", 6000, 4000));
		Achievements.Add(AchievementName.Antitank, new Achievement("achievement_antitank", "achievement_antitank_name", 10000, 7000));
		Achievements.Add(AchievementName.Cannoneer, new Achievement("achievement_cannoneer", "achievement_cannoneer_name", 12000, 5000));
		Achievements.Add(AchievementName.Deffender, new Achievement("achievement_defender", "achievement_defender_name", 10000, 7000));
		Achievements.Add(AchievementName.Gigant, new Achievement("achievement_giant", "achievement_giant_name", 2000, 10000));
		Achievements.Add(AchievementName.Financier, new Achievement("achievement_financier", "achievement_financier_name", 1, 20000));
		Achievements.Add(AchievementName.Lieutenant, new Achievement("achievement_lieutenant", "achievement_lieutenant_name", 10000, 1));
		Achievements.Add(AchievementName.Engineer, new Achievement("achievement_engineer", "achievement_engineer_name", 3000, 5000));
		Achievements.Add(AchievementName.Welcome, new Achievement("achievement_welcome", "achievement_welcome_name", 0100, 0100));
		Achievements.Add(AchievementName.Incredible, new Achievement("achievement_incredible", "achievement_incredible_name", 10000, 10000));
		Achievements.Add(AchievementName.Fabler, new Achievement("achievement_fabler", "achievement_fabler_name", 0100, 0100));
		Achievements.Add(AchievementName.Messenger, new Achievement("achievement_messenger_death", "achievement_messenger_death_name", 1000, 3000));
		Achievements.Add(AchievementName.Antiaircrafter, new Achievement("achievement_antiaircrafter", "achievement_antiaircrafter_name", 1000, 1000));
		Achievements.Add(AchievementName.Debris, new Achievement("achievement_debris", "achievement_debris_name", 1000, 3000));
		
		// Starts empty so that the hooks and HasStageBonuses run, finding nothing, before the
		// first InitStabeBonuses call.
		CurrentStageBonuses = new HashSet<Bonus>();
	}

	public static void InitStabeBonuses(List<Bonus> stageBonuses)
	{ 
		// Copies the list into a new set, so later removals leave the caller's list untouched and
		// duplicate entries collapse into one.
		CurrentStageBonuses = new HashSet<Bonus>(stageBonuses);
		StageStartRank = Profile.Current.Rank;   
		firstShoot = false;
	}
	
	public static bool HasStageBonuses(Bonus bonus)
	{
		return CurrentStageBonuses.Contains(bonus);
	}
	
	public static bool HasNewRank()
	{
		return Profile.Current.Rank != StageStartRank;
	}
	
	public static void OnLostLife()
	{
		// Losing a life forfeits Shield for the rest of the stage.
		CurrentStageBonuses.Remove(Bonus.Shield);
	}
	
	public static void OnUseShield()
	{
		// Using the shield forfeits Sturdy.
		CurrentStageBonuses.Remove(Bonus.Sturdy);
	}
	
	public static void OnShootWeapon()
	{
		firstShoot = true;
	}
	
	public static void OnChangeWeapon()
	{
		// Spitfire survives weapon changes made before the first shot; once OnShootWeapon has run,
		// any change removes it.
		if (firstShoot)
			CurrentStageBonuses.Remove(Bonus.Spitfire);
	}
	
	public static void OnStageComplete()
	{
		var profile = Profile.Current;
		
		// Careerist is kept only if the rank changed during the stage.
		if (Profile.Current.Rank == StageStartRank)
			CurrentStageBonuses.Remove(Bonus.Careerist);
		
		var stageInfo = MissionManager.CurrentStageInfo;
		// Alto goes to a player who completes campaign stage index 10 of Level0, once per profile.
		if (!profile.HasAchievement(AchievementName.Alto) && stageInfo.StageLevel == Level.Level0 
		    && stageInfo.stageIndex == 10 && stageInfo.isCampaignStage)
			profile.AddAchievement(AchievementName.Alto, 0);
	}
	
	/// <summary>
	/// Awards Incredible when the profile holds every bonus listed by every survival stage of every
	/// readable mission. Null mission entries are skipped, bonuses are looked up by stage index
	/// alone, and the scan stops at the first missing bonus. With no missions or stages, the flag
	/// stays true and Incredible is awarded.
	/// </summary>
	public static void CheckAllLevelsBonuses()
	{
		var profile = Profile.Current;
		
		bool haveFullBonuses = true;
		if (!profile.HasAchievement(AchievementName.Incredible))
		{
			var levelsInfo = MissionManager.ReadAllMissionInformation();
			
			foreach (var info in levelsInfo)
			{
				if (info == null)
					continue;
				
				foreach (var stageInfo in info.SurvivalStages)
				{
					var bonuses = stageInfo.GetBonuses();
					foreach (var bonus in bonuses)
					{
						if (!profile.HasBonus(stageInfo.stageIndex, bonus))
						{
							haveFullBonuses = false;
							break;
						}
					}
					
					if (!haveFullBonuses)
						break;
				}
				
				if (!haveFullBonuses) 
					break;
			}
			
			if (haveFullBonuses) 
				profile.AddAchievement(AchievementName.Incredible, 0);
		}
	}
	
	public static void OnSetTurret()
	{
		// Placing a turret ends both First and FirstAtAll.
		CurrentStageBonuses.Remove(Bonus.FirstAtAll);
		CurrentStageBonuses.Remove(Bonus.First);
	}
	
	public static void OnDestroyOurObject(bool isTurret)
	{
		// Only the loss of a non-turret object removes Friend.
		if(CurrentStageBonuses != null && !isTurret)
			CurrentStageBonuses.Remove(Bonus.Friend);
	}
	
	public static AchievementName GetAchievementName(Achievement achievement)
	{
		// Linear search by Equals over the achievement table. On a miss it logs an error and
		// returns Welcome instead of throwing.
		foreach (var item in Achievements)
		{
			if (item.Value.Equals(achievement))
				return item.Key;
		}
		
		Debug.LogError("GetAchievementName not found Achievement");
		
		return AchievementName.Welcome;
	}
	
	public static Achievement GetAchievement(AchievementName name)
	{
		// Returns null for a name missing from the table instead of throwing.
		return Achievements.ContainsKey(name) ? Achievements[name] : null;
	}
	
	public static Achievement GetBonus(Bonus name)
	{
		return Bonuses.ContainsKey(name) ? Bonuses[name] : null;
	}
	
	public static void ProcessAchievemntsMoney()
	{
		Profile profile = Profile.Current;
		if (profile == null) return;

		// Financier is granted once Money reaches 100000.
		if (!profile.HasAchievement(AchievementName.Financier) && profile.Money >= 100000)
			profile.AddAchievement(AchievementName.Financier, 0);
	}
	
	public static void ProcessAchievemnts()
	{
		Profile profile = Profile.Current;
		if (profile == null) return;

		// Each check is guarded by HasAchievement, so held achievements are skipped and several
		// can be granted in one call. With KillCount 1200 and none held, Beginner, Shooter, Killer
		// and Welcome are all added.
		if (!profile.HasAchievement(AchievementName.Beginner) && profile.KillCount >= 100)
			profile.AddAchievement(AchievementName.Beginner, 0);
		if (!profile.HasAchievement(AchievementName.Shooter) && profile.KillCount >= 500)
			profile.AddAchievement(AchievementName.Shooter, 0);
		if (!profile.HasAchievement(AchievementName.Killer) && profile.KillCount >= 1000)
			profile.AddAchievement(AchievementName.Killer, 0);
		if (!profile.HasAchievement(AchievementName.Butcher) && profile.KillCount >= 5000)
			profile.AddAchievement(AchievementName.Butcher, 0);
		if (!profile.HasAchievement(AchievementName.Death) && profile.KillCount >= 10000)
			profile.AddAchievement(AchievementName.Death, 0);
		if (!profile.HasAchievement(AchievementName.Sniper) && profile.GetKillCount(UnitName.Soldier) >= 1000)
			profile.AddAchievement(AchievementName.Sniper, 0);
		if (!profile.HasAchievement(AchievementName.Savage) && profile.GetKillCount(UnitName.Engineer) >= 1000)
			profile.AddAchievement(AchievementName.Savage, 0);
		if (!profile.HasAchievement(AchievementName.Hammerer) && profile.GetKillCount(UnitName.Hummer) >= 1000)
			profile.AddAchievement(AchievementName.Hammerer, 0);
		if (!profile.HasAchievement(AchievementName.Marine) && profile.GetKillCount(UnitName.LPTV7) >= 800)
			profile.AddAchievement(AchievementName.Marine, 0);
		if (!profile.HasAchievement(AchievementName.Antitank) && profile.GetKillCount(UnitName.Abrams) >= 500)
			profile.AddAchievement(AchievementName.Antitank, 0);
		if (!profile.HasAchievement(AchievementName.Cannoneer) && profile.GetKillCount(UnitName.M109) >= 500)
			profile.AddAchievement(AchievementName.Cannoneer, 0);
		// Destroyer and Gepard kills count together toward a single total of 500.
		if (!profile.HasAchievement(AchievementName.Deffender) && (profile.GetKillCount(UnitName.Destroyer) + profile.GetKillCount(UnitName.Gepard)) >= 500)
			profile.AddAchievement(AchievementName.Deffender, 0);
		if (!profile.HasAchievement(AchievementName.Gigant) && profile.GetKillCount(UnitName.Giant) >= 3)
			profile.AddAchievement(AchievementName.Gigant, 0);
		if (!profile.HasAchievement(AchievementName.Lieutenant) && profile.Rank == Rank.Lieutenant)
			profile.AddAchievement(AchievementName.Lieutenant, 0);
		// Engineer needs just one weapon at MaxUpgradeLevel; the loop stops at the first one
		// found.
		if (!profile.HasAchievement(AchievementName.Engineer))
		{
			var weapons = Enum.GetValues(typeof(PlayersWeapons));
			foreach (var item in weapons)
				if (profile.WeaponUpgradeLevelPlayers((PlayersWeapons)item) == WeaponUpgradeHelper.MaxUpgradeLevel)
				{
					profile.AddAchievement(AchievementName.Engineer, 0);
					break;
				}
		}
		
		if (!profile.HasAchievement(AchievementName.Welcome) && profile.KillCount > 0)
			profile.AddAchievement(AchievementName.Welcome, 0);
		// Fabler and Antiaircrafter require a kill of one unit type made with one specific weapon.
		if (!profile.HasAchievement(AchievementName.Fabler) && profile.GetKillCount(UnitName.Abrams, PlayersWeapons.RPK) > 0)
			profile.AddAchievement(AchievementName.Fabler, 0);
		if (!profile.HasAchievement(AchievementName.Antiaircrafter) && profile.GetKillCount(UnitName.Apache, PlayersWeapons.PTGun) > 0)
			profile.AddAchievement(AchievementName.Antiaircrafter, 0);
	}

	/// <summary>
	/// Burst counters for ProcessStrikeKillAchievemnts; each time field marks where the current
	/// one-second window began.
	/// </summary>
	private static float GaussStrikeTime;
	private static int GaussStrikeNum;
	private static float HortStrikeTime;
	private static int HortStrikeNum;
	/// <summary>
	/// Counts kills per weapon inside a fixed window that opens at the first kill and is not
	/// extended by later ones. Messenger needs 10 GaussianGun kills and Debris needs 20 Howitzer
	/// kills within one second of the window's start. For example, Gauss kills at 0.0, 0.1 and so
	/// on up to 0.9 seconds reach 10 at 0.9 and grant Messenger, while a kill at 1.2 instead opens
	/// a new window with a count of 1.
	/// </summary>
	public static void ProcessStrikeKillAchievemnts(PlayersWeapons weapon, UnitName unit)
	{
		Profile profile = Profile.Current;
		if (weapon == PlayersWeapons.GaussianGun && profile != null && !profile.HasAchievement(AchievementName.Messenger))
		{
			if (Time.time - GaussStrikeTime < 1.0f)
			{
				GaussStrikeNum++;
				if (GaussStrikeNum >= 10)
					profile.AddAchievement(AchievementName.Messenger, 0);
			}
			else
			{
				GaussStrikeNum = 1;
				GaussStrikeTime = Time.time;
			}
		}
		if (weapon == PlayersWeapons.Howitzer && profile != null && !profile.HasAchievement(AchievementName.Debris))
		{
			if (Time.time - HortStrikeTime < 1.0f)
			{
				HortStrikeNum++;
				if (HortStrikeNum >= 20)
					profile.AddAchievement(AchievementName.Debris, 0);
			}
			else
			{
				HortStrikeNum = 1;
				HortStrikeTime = Time.time;
			}
		}
	}

	/// <summary>
	/// Returns "current/target" progress text for counter-based achievements the profile does not
	/// yet hold, using the same targets as ProcessAchievemnts; for example, 250 kills gives
	/// "250/500" for Shooter. Held achievements and those without a counter get an empty string.
	/// </summary>
	public static string GetAdditionalInfo(AchievementName achievement)
	{
		Profile profile = Profile.Current;
		if (!profile.HasAchievement(achievement))
		{
			switch (achievement)
			{
					case AchievementName.Beginner:
					return profile.KillCount + "/100";
					case AchievementName.Shooter:
					return profile.KillCount + "/500";
					case AchievementName.Killer:
					return profile.KillCount + "/1000";
					case AchievementName.Butcher:
					return profile.KillCount + "/5000";
					case AchievementName.Death:
					return profile.KillCount + "/10000";
					case AchievementName.Sniper:
					return profile.GetKillCount(UnitName.Soldier) + "/1000";
					case AchievementName.Savage:
					return profile.GetKillCount(UnitName.Engineer) + "/1000";
					case AchievementName.Hammerer:
					return profile.GetKillCount(UnitName.Hummer) + "/1000";
					case AchievementName.Marine:
					return profile.GetKillCount(UnitName.LPTV7) + "/800";
					case AchievementName.Antitank:
					return profile.GetKillCount(UnitName.Abrams) + "/500";
					case AchievementName.Cannoneer:
					return profile.GetKillCount(UnitName.M109) + "/500";
					case AchievementName.Deffender:
					return (profile.GetKillCount(UnitName.Destroyer) + profile.GetKillCount(UnitName.Gepard)) + "/500";
					case AchievementName.Gigant:
					return profile.GetKillCount(UnitName.Giant) + "/3";
			}
		}
		return string.Empty;
	}
}
