/*
 * Grants a daily login reward once per run. The first instance asks a game server for its current
 * UTC time in ticks and compares it with the time and streak day saved in player prefs. It then
 * advances the streak, restarts it or keeps it. SetShowBonus saves the new day, pays it out and
 * opens the bonus screen. The component removes itself once the request finishes, whatever the
 * outcome.
 */
using UnityEngine;

public class DailyBonus : UnityBehaviour
{
    /// <summary>
    /// Player prefs key holding the server tick count with the streak day appended as one final
    /// digit.
    /// </summary>
    private static readonly string PrefName = "dbn";

    /// <summary>
    /// Money for days 1 to 4, indexed by day minus one.
    /// </summary>
    public static int[] BonusSL = new[] { 500, 600, 800, 1100 };
    public static int Days;
    public static ModifierEffect Effect;
    /// <summary>
    /// Static, so only the first instance in a process sends the request; later ones remove
    /// themselves in Awake.
    /// </summary>
    private static bool run;

    /// <summary>
    /// Server base address, taken from the environment when set, otherwise a local default.
    /// </summary>
    public static string ServerUrl = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://localhost:8780";
    private WWW www;

    public void Awake()
    {
        if (!DailyBonus.run)
        {
            DailyBonus.run = true;
            this.www = new WWW(ServerUrl + "/TournamentService.svc/Tournament/GetServerUtcDateTimeTicks");
        }
        else
        {
            Destroy(this);
        }
    }


    public void Update()
    {
        if (this.www.isDone)
        {
            if (this.www.error != null)
            {
                Debug.LogWarning("No connection:" + this.www.error);
            }
            else
            {
                string cDate = this.www.text;

                try
                {
                    var newTime = long.Parse(cDate);
                    if (PlayerPrefs.HasKey(PrefName))
                    {
                        string recString = PlayerPrefs.GetString(PrefName);
                        // The streak day is the last character, which leaves the ticks in front of
                        // it; any parse failure falls to the catch below.
                        char ch = recString[recString.Length - 1];
                        int days = int.Parse(string.Empty + ch);
                        recString = recString.Remove(recString.Length - 1);
                        var oldTime = new System.DateTime(long.Parse(recString));
                        var now = new System.DateTime(newTime);
                        var ts = now - oldTime;
                        // Whole hours between saved and current server time. 20 to 44 hours
                        // advances the streak and wraps day 5 to 1, over 44 or negative restarts
                        // at day 1, and 0 to 19 grants nothing. Example: saved day 3 and 30 hours
                        // later gives day 4.
                        var hr = ts.Days * 24 + ts.Hours;
                        if (hr >= 20 && hr <= 44)
                        {
                            days++;
                            if (days > 5)
                            {
                                days = 1;
                            }
                            SetShowBonus(newTime, days);
                        }
                        else if (hr > 44 || hr < 0)
                        {
                            SetShowBonus(newTime, 1);
                        }
                    }
                    else
                    {
                        SetShowBonus(newTime, 1);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning(e);
                }
            }
            // Reached on success, network error and parse error alike, so Update stops polling
            // after one result.
            Destroy(this);
        }
    }

    private static void SetShowBonus(long time, int days)
    {
        Profile profile = Profile.Current;
        if (profile != null)
        {
            DailyBonus.Days = days;
            // Nothing is saved or granted when no profile is loaded.
            PlayerPrefs.SetString(PrefName, time + days.ToString());
            // Days 1 to 4 pay money and a mine, so day 4 pays BonusSL[3], 1100; day 5 gives a
            // random modifier and turret support instead.
            if (days < 5)
            {
                profile.AddMoney(BonusSL[days - 1]);
                profile.AddSupport(AircraftSupportWeaponType.Mine, 1, false);
            }
            else
            {
                int maxval = System.Enum.GetValues(typeof(ModifierEffect)).Length;
                var rnd = new System.Random();
                // Next has an exclusive upper bound: an effect from 1 to the last value, never 0
                // (none).
                Effect = (ModifierEffect)rnd.Next(1, maxval);
                profile.AddModifier(ModifiersHelper.GetTypeOfModifierEffect(Effect), Effect, ModifiersHelper.GetModifierNumInPack(Effect), false);
                profile.AddSupport(AircraftSupportWeaponType.TurretSupport, 1, false);
            }
            GuiManager.ShowGUIScreen(GUIScreen.DailyBonusScreen);
        }
    }
}
