/*
 * Holds one player's save state with the rules for changing it, and converts it to and from a
 * single XML element. Money and experience are SecureInt32 fields, and most other state sits in
 * dictionaries of counts or levels keyed by enums. Campaign play uses a second set of weapons,
 * supports, modifiers and shield, chosen by MissionManager.IsCampaign or an isCampaign argument,
 * and Serialize writes only the bought set. Stage records per Level are created on demand by
 * Progress and Stage, so lookups never fail on a missing level or stage. Deserialize reads back
 * each element kind that Serialize writes.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Text;
using System.Xml;
using ExtensionMethods;
using Secure;
using Statistics;

/// <summary>
/// The save-game of one player: money, experience, weapons, shields, supports, modifiers,
/// achievements, kills, stage progress and settings. ProfileManager keeps the list and saves it.
/// Campaign stages hand out their own weapons, supports and modifiers, which are not saved.
/// </summary>
public class Profile
{
    /// <summary>
    /// Set from within the assembly; shop and purchase code read the active player through it.
    /// </summary>
    public static Profile Current { get; internal set; }

    public string ProfileName { get; set; }
    public int Avatar { get; set; }
    public Language Language { get; private set; }
    public GraphicsSettings GraphicsSettings { get; private set; }
    public bool UnlockAll { get; set; }
    public string SentFPSStatistics { get; set; }

    /// <summary>
    /// SecureInt32 converts to and from int, which the assignments and the Money getter rely on.
    /// </summary>
    private SecureInt32 money = 0;
    private SecureInt32 experience = 0;
    private readonly HashSet<AchievementName> achievements = new HashSet<AchievementName>();
    /// <summary>
    /// Maps a stage index to the bonuses earned there; AddStageBonus keeps each list free of
    /// duplicates.
    /// </summary>
    private readonly Dictionary<int, List<Bonus>> stageBonuses = new Dictionary<int, List<Bonus>>();
    /// <summary>
    /// Kill counts per unit and weapon pair; the totals and per-unit counts are summed from this.
    /// </summary>
    private readonly Dictionary<KeyValuePair<UnitName, PlayersWeapons>, int> kills = new Dictionary<KeyValuePair<UnitName, PlayersWeapons>, int>();
    private readonly Dictionary<PlayersWeapons, int> shots = new Dictionary<PlayersWeapons, int>();
    private readonly Dictionary<Level, GameProgressStatistics> progress = new Dictionary<Level, GameProgressStatistics>();
    /// <summary>
    /// Maps each owned weapon to its upgrade level, which UpgradeWeapon raises up to
    /// WeaponUpgradeHelper.MaxUpgradeLevel.
    /// </summary>
    private readonly Dictionary<PlayersWeapons, int> weapons = new Dictionary<PlayersWeapons, int>();
    private readonly Dictionary<PlayersWeapons, int> campaignWeapons = new Dictionary<PlayersWeapons, int>();
    private readonly Dictionary<ShieldType, int> shields = new Dictionary<ShieldType, int>();
    private readonly Dictionary<AircraftSupportWeaponType, int> supports = new Dictionary<AircraftSupportWeaponType, int>();
    private readonly Dictionary<AircraftSupportWeaponType, int> campaignSupports = new Dictionary<AircraftSupportWeaponType, int>();
    private readonly List<Modifier> modifiers = new List<Modifier>();
    private readonly List<Modifier> campaignModifiers = new List<Modifier>();
    /// <summary>
    /// The bought shield in use, rebuilt by AddShield and cleared by RemoveShield.
    /// </summary>
    private Shield installedShield;
    private Shield campaignShield = Shield.CampaignShield();

    /// <summary>
    /// A new player starts with the starting money and an RPK at level 0.
    /// </summary>
    public Profile(string name)
    {
        ProfileName = name;
        SentFPSStatistics = string.Empty;
        GraphicsSettings = new GraphicsSettings();
        money = PriceManager.InitProfileMoney;
        // Deserialize clears this starting weapon before it reads the saved list.
        weapons.Add(PlayersWeapons.RPK, 0);
    }

    public void Save()
    {
        ProfileManager.Save();
    }

    public void SetLanguage(Language language)
    {
        Language = language;
        // The live localization is switched too, so text changes at once, and then the profile is
        // saved.
        Localization.instance.currentLanguage = language.ToString();
        Save();
    }

    #region Money, experience and rank

    public int Money { get { return money; } }
    public int Experience { get { return experience; } }
    /// <summary>
    /// Rank is worked out again from experience on every read.
    /// </summary>
    public Rank Rank { get { return RankHelper.GetRank(experience); } }

    public void AddMoney(int amount)
    {
        money += amount;
        // Every credit runs the money achievement check. AddAchievement's payouts also come
        // through here.
        AchievementHelper.ProcessAchievemntsMoney();
    }

    public void SubMoney(int amount)
    {
        // Subtracts without any check against the balance.
        money -= amount;
    }

    public void AddExperience(int amount)
    {
        experience += amount;
    }

    #endregion

    #region Achievements, bonuses and statistics

    public bool HasAchievement(AchievementName name)
    {
        return achievements.Contains(name);
    }

    /// <summary>
    /// An achievement is earned once; it pays its money and experience and is shown.
    /// </summary>
    public void AddAchievement(AchievementName name, int level)
    {
        // HashSet.Add returns false for a duplicate, so an achievement earned again pays nothing
        // and shows nothing.
        if (!achievements.Add(name))
        {
            return;
        }
        var achievement = AchievementHelper.GetAchievement(name);
        // A name without achievement data is still recorded, but it pays nothing.
        if (achievement != null)
        {
            AddMoney(achievement.sl);
            AddExperience(achievement.xp);
        }
        if (GuiManager.Instance != null)
        {
            GuiManager.ShowAchievementUnlock(name, level);
        }
    }

    public int GetNumOfAchievements()
    {
        return achievements.Count;
    }

    /// <summary>
    /// Sums every unit and weapon count. For example, 3 kills of one unit with M2 and 2 with RPK
    /// give 5.
    /// </summary>
    public int KillCount
    {
        get
        {
            int count = 0;
            foreach (var n in kills.Values)
            {
                count += n;
            }
            return count;
        }
    }

    /// <summary>
    /// Adds up one unit's kills across all weapons.
    /// </summary>
    public int GetKillCount(UnitName unit)
    {
        int count = 0;
        foreach (var pair in kills)
        {
            if (pair.Key.Key == unit)
            {
                count += pair.Value;
            }
        }
        return count;
    }

    public int GetKillCount(UnitName unit, PlayersWeapons weapon)
    {
        int count;
        // TryGetValue leaves count at 0 for a pair never killed.
        kills.TryGetValue(new KeyValuePair<UnitName, PlayersWeapons>(unit, weapon), out count);
        return count;
    }

    public void Hit(PlayersWeapons weapon, UnitName unit, bool killed)
    {
        // Only kills are recorded; a hit that does not kill leaves no trace.
        if (killed)
        {
            Add(kills, new KeyValuePair<UnitName, PlayersWeapons>(unit, weapon), 1);
        }
    }

    public void Shoot(PlayersWeapons weapon)
    {
        Add(shots, weapon, 1);
    }

    public bool HasBonus(int stageIndex, Bonus bonus)
    {
        return stageBonuses.ContainsKey(stageIndex) && stageBonuses[stageIndex].Contains(bonus);
    }

    /// <summary>
    /// The stage's list is created on first use, and a bonus already held is not added twice.
    /// </summary>
    public void AddStageBonus(int stageIndex, Bonus bonus)
    {
        if (!stageBonuses.ContainsKey(stageIndex))
        {
            stageBonuses.Add(stageIndex, new List<Bonus>());
        }
        if (!stageBonuses[stageIndex].Contains(bonus))
        {
            stageBonuses[stageIndex].Add(bonus);
        }
    }

    #endregion

    #region Stage progress

    /// <summary>
    /// Stage 0 of each mode is open from the start; completing a stage opens the next one.
    /// </summary>
    public int GetOpenedStage(Level level, bool isCampaign)
    {
        return Progress(level).OpenedStages.Max(isCampaign).stageIndex;
    }

    public bool IsStageOpened(Level level, int stageIndex, bool isCampaign)
    {
        return Progress(level).OpenedStages.Find(stageIndex, isCampaign) != null;
    }

    /// <summary>
    /// Returns 0 both for a stage not opened and for one whose wave was reset on completion.
    /// </summary>
    public int GetStageLastWave(Level level, int stageIndex, bool isCampaign)
    {
        var info = Progress(level).OpenedStages.Find(stageIndex, isCampaign);
        return info != null ? info.lastWave : 0;
    }

    public void OnSatgeInit(Level level, int stageIndex, bool isCampaign)
    {
        // Only makes sure the stage has a record, opening it if there was none.
        Stage(level, stageIndex, isCampaign);
    }

    public void OnNextWave(Level level, int stageIndex, int waveIndex, bool isCampaign)
    {
        // Records the wave reached, which GetStageLastWave reads back.
        Stage(level, stageIndex, isCampaign).lastWave = waveIndex;
    }

    public void OnSatgeComplete(Level level, int stageIndex, bool isCampaign)
    {
        // Completion resets the saved wave to 0 and opens the next index. For example, finishing
        // stage 2 creates the record for stage 3 in the same mode.
        Stage(level, stageIndex, isCampaign).lastWave = 0;
        Stage(level, stageIndex + 1, isCampaign);
    }

    /// <summary>
    /// Adds a record for the level when there is none, so every caller gets a non-null one.
    /// </summary>
    private GameProgressStatistics Progress(Level level)
    {
        if (!progress.ContainsKey(level))
        {
            progress.Add(level, new GameProgressStatistics { Level = level });
        }
        return progress[level];
    }

    /// <summary>
    /// Finds or creates the record of one stage in one mode. Campaign and non-campaign records with
    /// the same index are kept apart.
    /// </summary>
    private GameProgressStatistics.OpenedStageInfo Stage(Level level, int stageIndex, bool isCampaign)
    {
        var stages = Progress(level).OpenedStages;
        var info = stages.Find(stageIndex, isCampaign);
        if (info == null)
        {
            info = new GameProgressStatistics.OpenedStageInfo { isCampaign = isCampaign, stageIndex = stageIndex };
            stages.Add(info);
        }
        return info;
    }

    #endregion

    #region Weapons

    /// <summary>
    /// The weapons of the mode being played: the stage's own in a campaign, the bought ones otherwise.
    /// </summary>
    public List<PlayersWeapons> Weapons
    {
        get
        {
            // The keys are copied into a new list sorted in enum value order, so callers may
            // change it without touching the profile.
            var list = new List<PlayersWeapons>((MissionManager.IsCampaign ? campaignWeapons : weapons).Keys);
            list.Sort();
            return list;
        }
    }

    public bool HasWeapon(PlayersWeapons weapon, bool isCampaign)
    {
        return (isCampaign ? campaignWeapons : weapons).ContainsKey(weapon);
    }

    /// <summary>
    /// -2: the weapon is not owned, or the campaign stage does not hand it out (WeaponUpgradeHelper
    /// takes -2 silently as level 0).
    /// </summary>
    public int WeaponUpgradeLevel(PlayersWeapons weapon, bool isCampaign)
    {
        if (isCampaign)
        {
            return campaignWeapons.ContainsKey(weapon) ? campaignWeapons[weapon] : -2;
        }
        return WeaponUpgradeLevelPlayers(weapon);
    }

    public int WeaponUpgradeLevelPlayers(PlayersWeapons weapon)
    {
        return weapons.ContainsKey(weapon) ? weapons[weapon] : -2;
    }

    public int GetNumOfWeapons()
    {
        return weapons.Count;
    }

    public void AddWeapon(PlayersWeapons weapon, int level)
    {
        // Overwrites the level if the weapon is already owned.
        weapons[weapon] = level;
    }

    public void RemoveWeapon(PlayersWeapons weapon)
    {
        weapons.Remove(weapon);
    }

    public void UpgradeWeapon(PlayersWeapons weapon)
    {
        // Does nothing for a weapon not owned or already at MaxUpgradeLevel. With a maximum of 3,
        // for example, level 3 stays 3.
        if (weapons.ContainsKey(weapon) && weapons[weapon] < WeaponUpgradeHelper.MaxUpgradeLevel)
        {
            weapons[weapon]++;
        }
    }

    /// <summary>
    /// A campaign stage starts from its own kit: its weapons, supports and modifiers.
    /// </summary>
    public void ClearCampaignWeapons()
    {
        // The campaign shield is left as it is here.
        campaignWeapons.Clear();
        campaignSupports.Clear();
        campaignModifiers.Clear();
    }

    public void AddCampaignWeapons(PlayersWeapons weapon, int level)
    {
        campaignWeapons[weapon] = level;
    }

    #endregion

    #region Shields

    /// <summary>
    /// A campaign stage always has the campaign shield; otherwise the bought one, or null.
    /// </summary>
    public Shield InstalledShield
    {
        get { return MissionManager.IsCampaign ? campaignShield : installedShield; }
        // An assignment goes to the shield of the mode being played.
        set { if (MissionManager.IsCampaign) campaignShield = value; else installedShield = value; }
    }

    public bool HasShiled(ShieldType type)
    {
        return shields.ContainsKey(type);
    }

    public int GetShieldLvl(ShieldType type)
    {
        // Returns -1 when the shield is not owned, which TabGridContainer shows as an empty bar.
        return shields.ContainsKey(type) ? shields[type] : -1;
    }

    public void AddShield(ShieldType type, int lvl)
    {
        // Buying or upgrading also installs this shield at once, built from ShieldHelper's data
        // for that level, and it replaces whichever shield was installed.
        shields[type] = lvl;
        var info = ShieldHelper.GetInfo(type, lvl);
        installedShield = new Shield(info.HP, info.RechargeTimeout, info.RechargeSpeed);
    }

    public void RemoveShield(ShieldType type)
    {
        shields.Remove(type);
        // Uninstalls the installed shield even if it is of another type.
        installedShield = null;
    }

    #endregion

    #region Supports and modifiers

    public void AddSupport(AircraftSupportWeaponType type, int count = 1, bool isCampaign = false)
    {
        // Counts add up, and a negative count subtracts.
        Add(isCampaign ? campaignSupports : supports, type, count);
    }

    public int GetSupportCount(AircraftSupportWeaponType type)
    {
        int count;
        // Reads only the bought stock; campaign supports are not counted here.
        supports.TryGetValue(type, out count);
        return count;
    }

    public void UseSupport(AircraftSupportWeaponType type)
    {
        // Takes one from the bought stock, with no lower bound.
        Add(supports, type, -1);
    }

    public void AddModifier(ProjectileType projectile, ModifierEffect effect, int count, bool isCampaign)
    {
        // There is one modifier per projectile and effect pair: a match gains the count, and
        // otherwise a new modifier is added.
        var modifier = FindModifier(projectile, effect, isCampaign);
        if (modifier != null)
        {
            modifier.AddCount(count);
        }
        else
        {
            (isCampaign ? campaignModifiers : modifiers).Add(new Modifier(count, effect, projectile));
        }
    }

    public int GetModifiersCount(ProjectileType projectile, ModifierEffect effect, bool isCampaign = false)
    {
        var modifier = FindModifier(projectile, effect, isCampaign);
        return modifier != null ? (int)modifier.ModifiersCount : 0;
    }

    public void ShootModifyier(ProjectileType projectile, ModifierEffect effect, bool isCampaign)
    {
        // Has no effect when the pair has no modifier.
        var modifier = FindModifier(projectile, effect, isCampaign);
        if (modifier != null)
        {
            modifier.Shoot();
        }
    }

    /// <summary>
    /// The modifier loaded in the selected turret's weapon.
    /// </summary>
    public ModifierEffect GetCurrentModifierEffect()
    {
        var turret = TurretHelper.SelectedTurret;
        // Returns none when no turret is selected or the turret has no weapon.
        if (turret != null && turret.CurrentWeapon != null)
        {
            return turret.CurrentWeapon.CurrentModifier;
        }
        return ModifierEffect.none;
    }

    private Modifier FindModifier(ProjectileType projectile, ModifierEffect effect, bool isCampaign)
    {
        foreach (var modifier in isCampaign ? campaignModifiers : modifiers)
        {
            if (modifier.AffectProjectiles == projectile && modifier.Effect == effect)
            {
                return modifier;
            }
        }
        return null;
    }

    #endregion

    private static void Add<T>(Dictionary<T, int> counts, T key, int count)
    {
        // A missing key counts as 0, so the first Add creates the entry. Add(shots, M2, 1) called
        // twice gives 2.
        int old;
        counts.TryGetValue(key, out old);
        counts[key] = old + count;
    }

    #region Serialize/Deserialize

    public string Serialize()
    {
        var sb = new StringBuilder(1000);
        // The name and the FPS text are escaped because they are free text; the other values are
        // numbers, bools or enum names.
        sb.AppendFormat("<profile name=\"{0}\" avatar=\"{1}\" lang=\"{2}\" money=\"{3}\" xp=\"{4}\" unlockall=\"{5}\" fps=\"{6}\">",
                        SecurityElement.Escape(ProfileName), Avatar, Language, Money, Experience, UnlockAll, SecurityElement.Escape(SentFPSStatistics));
        sb.Append(GraphicsSettings.Seralize());
        // The campaign shield is never written.
        if (installedShield != null)
        {
            sb.Append(installedShield.Serialize());
        }
        foreach (var a in achievements)
        {
            sb.AppendFormat("<achievement n=\"{0}\"/>", a);
        }
        // The count dictionaries share one element shape with t for the key and n for the value,
        // which ReadCounts reads back.
        WriteCounts(sb, "weapon", weapons);
        WriteCounts(sb, "shieldlvl", shields);
        WriteCounts(sb, "support", supports);
        WriteCounts(sb, "shots", shots);
        // Only bought modifiers are saved.
        foreach (var m in modifiers)
        {
            sb.AppendFormat("<modifier p=\"{0}\" e=\"{1}\" n=\"{2}\"/>", m.AffectProjectiles, m.Effect, m.ModifiersCount);
        }
        foreach (var k in kills)
        {
            sb.AppendFormat("<kill u=\"{0}\" w=\"{1}\" n=\"{2}\"/>", k.Key.Key, k.Key.Value, k.Value);
        }
        foreach (var b in stageBonuses)
        {
            foreach (var bonus in b.Value)
            {
                sb.AppendFormat("<bonus s=\"{0}\" b=\"{1}\"/>", b.Key, bonus);
            }
        }
        foreach (var p in progress.Values)
        {
            foreach (var s in p.OpenedStages)
            {
                // One element per opened stage and mode, with its last wave.
                sb.AppendFormat("<stage l=\"{0}\" c=\"{1}\" i=\"{2}\" w=\"{3}\"/>", p.Level, s.isCampaign, s.stageIndex, s.lastWave);
            }
        }
        sb.Append("</profile>");
        return sb.ToString();
    }

    public static Profile Deserialize(XmlElement el)
    {
        var p = new Profile(el.GetAttribute("name"));
        // The constructor's starting RPK is dropped, and its starting money is overwritten below.
        p.weapons.Clear();
        // int.Parse, bool.Parse and Enum.Parse throw on a missing or malformed attribute, so a
        // damaged save fails the whole load.
        p.Avatar = int.Parse(el.GetAttribute("avatar"));
        p.Language = Parse<Language>(el.GetAttribute("lang"));
        p.money = int.Parse(el.GetAttribute("money"));
        p.experience = int.Parse(el.GetAttribute("xp"));
        p.UnlockAll = bool.Parse(el.GetAttribute("unlockall"));
        p.SentFPSStatistics = el.GetAttribute("fps");
        p.GraphicsSettings = GraphicsSettings.Deserealize(el);
        p.installedShield = Shield.Deserialize(el);
        foreach (XmlElement e in el.SelectNodes("achievement"))
        {
            p.achievements.Add(Parse<AchievementName>(e.GetAttribute("n")));
        }
        ReadCounts(el, "weapon", p.weapons);
        ReadCounts(el, "shieldlvl", p.shields);
        ReadCounts(el, "support", p.supports);
        ReadCounts(el, "shots", p.shots);
        foreach (XmlElement e in el.SelectNodes("modifier"))
        {
            p.modifiers.Add(new Modifier(int.Parse(e.GetAttribute("n")), Parse<ModifierEffect>(e.GetAttribute("e")), Parse<ProjectileType>(e.GetAttribute("p"))));
        }
        foreach (XmlElement e in el.SelectNodes("kill"))
        {
            // Dictionary.Add throws if the same unit and weapon pair appears twice.
            p.kills.Add(new KeyValuePair<UnitName, PlayersWeapons>(Parse<UnitName>(e.GetAttribute("u")), Parse<PlayersWeapons>(e.GetAttribute("w"))), int.Parse(e.GetAttribute("n")));
        }
        foreach (XmlElement e in el.SelectNodes("bonus"))
        {
            // Goes through AddStageBonus, so repeated bonus elements collapse into one.
            p.AddStageBonus(int.Parse(e.GetAttribute("s")), Parse<Bonus>(e.GetAttribute("b")));
        }
        foreach (XmlElement e in el.SelectNodes("stage"))
        {
            // Stage creates the record, so every saved stage is opened again with its wave.
            p.Stage(Parse<Level>(e.GetAttribute("l")), int.Parse(e.GetAttribute("i")), bool.Parse(e.GetAttribute("c"))).lastWave = int.Parse(e.GetAttribute("w"));
        }
        return p;
    }

    private static void WriteCounts<T>(StringBuilder sb, string tag, Dictionary<T, int> counts)
    {
        foreach (var pair in counts)
        {
            sb.AppendFormat("<{0} t=\"{1}\" n=\"{2}\"/>", tag, pair.Key, pair.Value);
        }
    }

    private static void ReadCounts<T>(XmlElement el, string tag, Dictionary<T, int> counts)
    {
        foreach (XmlElement e in el.SelectNodes(tag))
        {
            // The indexer is used, so a repeated key keeps the last value read.
            counts[Parse<T>(e.GetAttribute("t"))] = int.Parse(e.GetAttribute("n"));
        }
    }

    private static T Parse<T>(string value)
    {
        // Throws for a name that is not a member of T.
        return (T)Enum.Parse(typeof(T), value);
    }

    #endregion
}
