/*
 * Maps each support weapon type to a display name and an in-game sprite name, using two static
 * lookup tables built once in the static constructor. An unmapped type logs an error and gets an
 * empty string. BuySupport takes no argument and reads the static supporToBy field, so callers set
 * that field first. It charges the current profile the support's price only when the money covers
 * it. Consumable supports are added five at a time; other supports are added singly and mark the
 * clicked tab grid element as bought.
 */
using UnityEngine;
using System.Collections.Generic;

public class AircraftSupportHelper
{
    private static readonly Dictionary<AircraftSupportWeaponType, string> SupportNames;
    private static readonly Dictionary<AircraftSupportWeaponType, string> SupportNamesIngame;

    static AircraftSupportHelper()
    {
        SupportNames
            = new Dictionary<AircraftSupportWeaponType, string>()
        {
            {AircraftSupportWeaponType.Artillery, "Shelling"},
            {AircraftSupportWeaponType.Rockets, "Rocketing"},
            {AircraftSupportWeaponType.LaserBeam, "Laser"},
            {AircraftSupportWeaponType.EMP, "EMP"},
            {AircraftSupportWeaponType.Mine, "Mine"},
            {AircraftSupportWeaponType.TurretSupport, "TurretSupport"},
        };

        SupportNamesIngame
            = new Dictionary<AircraftSupportWeaponType, string>()
        {
            {AircraftSupportWeaponType.Artillery, "supportShelling"},
            {AircraftSupportWeaponType.Rockets, "supportRocket"},
            {AircraftSupportWeaponType.LaserBeam, "supportLaser"},
            {AircraftSupportWeaponType.EMP, "supportEmp"},
            {AircraftSupportWeaponType.Mine, "supportMines"},
            {AircraftSupportWeaponType.TurretSupport, "supportTurret"},
        };
    }

    public static string GetSupportName(AircraftSupportWeaponType type)
    {
        // A missing key logs an error and returns string.Empty instead of throwing, so callers get
        // an empty name for any type left out of the table.
        if (SupportNames.ContainsKey(type))
        {
            return SupportNames[type];
        }

        Debug.LogError("No support " + type + " name set in AircraftSupportHelper");
        return string.Empty;
    }


    /// <summary>
    /// Holds the support that BuySupport will buy; it must be set before each BuySupport call.
    /// </summary>
    public static AircraftSupportWeaponType supporToBy;
    public static string GetIngameSupportSpriteName(AircraftSupportWeaponType type)
    {
        if (SupportNamesIngame.ContainsKey(type))
        {
            return SupportNamesIngame[type];
        }

        Debug.LogError("No spritename for support " + type + " name set in AircraftSupportHelper");
        return string.Empty;
    }

    public static void BuySupport()
    {
        if (AircraftSupportManager.IsConsumableSupport(supporToBy) == true)
        {
            int currentCost = PriceManager.GetSupportCost(supporToBy);

            Profile profile = Profile.Current;

            // Exact money is enough: with 100 money a support costing 100 is bought and leaves 0.
            // When money is short, nothing changes and nothing is logged.
            if (profile.Money - currentCost >= 0)
            {
                // One price buys a batch of five consumable units.
                profile.AddSupport(supporToBy, 5, false);
                profile.SubMoney(currentCost);
            }


            // Returning here keeps the single-unit purchase below for non-consumable supports
            // only.
            return;
        }

        {
            int currentCost = PriceManager.GetSupportCost(supporToBy);

            Profile profile = Profile.Current;

            if (profile.Money - currentCost >= 0)
            {
                profile.AddSupport(supporToBy);
                profile.SubMoney(currentCost);

                // The purchase may not have started from a tab grid, so marking is skipped when no
                // element was clicked.
                if (TabGridContainer.clickedTabGridElement != null)
                {
                    TabGridContainer.clickedTabGridElement.SetAsBought();
                }
            }
        }
    }
}
