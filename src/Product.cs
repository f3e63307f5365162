/*
 * Builds the store catalogue once, in the static constructor. There is one Product per PackName
 * value, and its bundle id is a fixed prefix plus the lowercased pack name. Lookups run by linear
 * scan in both directions: from a store bundle id back to its product, and from a pack to its id.
 * ProcessPurchase then credits a profile with the pack's contents as PackHelper describes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store catalogue: one product per pack, sold under its bundle id.
/// </summary>
public class Product
{
    private const string BundlePrefix = "com.example.turretdefence.";

    private static readonly List<Product> Products = new List<Product>();

    static Product()
    {
        foreach (PackName name in Enum.GetValues(typeof(PackName)))
        {
            // Every enum value gets an entry, so each pack always has exactly one id.
            Products.Add(new Product(name, BundlePrefix + name.ToString().ToLower()));
        }
    }

    private Product(PackName pack, string bundleId)
    {
        Pack = pack;
        BundleId = bundleId;
    }

    public PackName Pack { get; private set; }

    public string BundleId { get; private set; }

    public static Product GetProductBybundle(string bundleId)
    {
        foreach (var product in Products)
        {
            if (product.BundleId == bundleId)
            {
                return product;
            }
        }
        // An unknown id logs an error and returns null, so callers must check the result.
        Debug.LogError("No product with bundle id " + bundleId);
        return null;
    }

    public static string GetPackBundleId(PackName name)
    {
        foreach (var product in Products)
        {
            if (product.Pack == name)
            {
                return product.BundleId;
            }
        }
        return null;
    }

    /// <summary>
    /// Gives the profile what the pack holds: its money, its modifiers and the weapons it lacks.
    /// </summary>
    public void ProcessPurchase(Profile profile)
    {
        Pack info = PackHelper.GetPackInfo(Pack);
        // A pack with no info grants nothing.
        if (info == null)
        {
            return;
        }
        // Money is added only when positive, so a pack without money does not trigger AddMoney's
        // achievement check.
        if (info.Sl > 0)
        {
            profile.AddMoney(info.Sl);
        }
        if (info.PackModifiers != null)
        {
            foreach (var modifier in info.PackModifiers)
            {
                // Modifiers go to the bought stock, not the campaign one, with the projectile type
                // derived from each effect.
                profile.AddModifier(ModifiersHelper.GetTypeOfModifierEffect(modifier.Effect), modifier.Effect, modifier.Count, false);
            }
        }
        if (info.Weaponses != null)
        {
            foreach (var weapon in info.Weaponses)
            {
                // A weapon already owned keeps its upgrade level, and a new one starts at level 0.
                if (!profile.HasWeapon(weapon, false))
                {
                    profile.AddWeapon(weapon, 0);
                }
            }
        }
    }
}
