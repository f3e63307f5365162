using System.Collections.Generic;
using System.Text;
using System.Xml;
using UnityEngine;

/// <summary>
/// All profiles, the active one, and the last weapon id, kept together as XML in one PlayerPrefs
/// string. On the first run a profile is made so the menu can open.
/// </summary>
public static class ProfileManager
{
    private const string PrefKey = "profiles";
    private const string DefaultProfileName = "Player";

    private static int lastWeaponUniqueId;

    public static List<Profile> Profiles { get; private set; }

    /// <summary>
    /// Reads the saved profiles; returns false on the first run, when none were saved.
    /// </summary>
    public static bool Load()
    {
        Profiles = new List<Profile>();
        lastWeaponUniqueId = 0;
        Profile active = null;
        string saved = PlayerPrefs.GetString(PrefKey);
        if (!string.IsNullOrEmpty(saved))
        {
            var doc = new XmlDocument();
            doc.LoadXml(saved);
            lastWeaponUniqueId = int.Parse(doc.DocumentElement.GetAttribute("lastweaponid"));
            foreach (XmlElement el in doc.DocumentElement.SelectNodes("profile"))
            {
                Profiles.Add(Profile.Deserialize(el));
            }
            int activeIndex = int.Parse(doc.DocumentElement.GetAttribute("active"));
            if (activeIndex >= 0 && activeIndex < Profiles.Count)
            {
                active = Profiles[activeIndex];
            }
        }
        if (Profiles.Count == 0)
        {
            CreateProfile(DefaultProfileName);
            return false;
        }
        SetActiveProfile(active ?? Profiles[0]);
        return true;
    }

    public static Profile CreateProfile(string name)
    {
        var profile = new Profile(name);
        Profiles.Add(profile);
        SetActiveProfile(profile);
        return profile;
    }

    public static void SetActiveProfile(Profile profile)
    {
        Profile.Current = profile;
        Localization.instance.currentLanguage = profile.Language.ToString();
        Save();
    }

    public static void SetLastWeaponUniqueId(int id)
    {
        lastWeaponUniqueId = id;
    }

    public static int GetLastWeaponUniqueId()
    {
        return lastWeaponUniqueId;
    }

    public static void Save()
    {
        var sb = new StringBuilder();
        sb.AppendFormat("<profiles active=\"{0}\" lastweaponid=\"{1}\">", Profiles.IndexOf(Profile.Current), lastWeaponUniqueId);
        foreach (var profile in Profiles)
        {
            sb.Append(profile.Serialize());
        }
        sb.Append("</profiles>");
        PlayerPrefs.SetString(PrefKey, sb.ToString());
        PlayerPrefs.Save();
    }
}
