/*
 * Holds static tables for modifier packs: how many charges one purchase gives, and which effects
 * belong to each projectile type. Lookups search these tables and log an error with a fallback for
 * unknown input. BuyModifier uses them to charge the profile for the effect in toBuy, then shows a
 * purchase alert whose first button calls BuyModifier again.
 */
using System.Collections.Generic;
using Assets.Scripts.Audio;
using UnityEngine;
using Time = UnityEngine.Time;

public class ModifiersHelper
{
    /// <summary>
    /// BuyModifier reads the effect to buy from here, so it must be set before the call.
    /// </summary>
    public static ModifierEffect toBuy;

    private static readonly Dictionary<ModifierEffect, int> ModifiersPack;
    private static readonly Dictionary<ProjectileType, ModifierEffect[]> TypeModifiers;
    static ModifiersHelper()
    {
        // Charges granted per purchased pack, e.g. one BulletPlusOne pack adds 500.
        ModifiersPack = new Dictionary<ModifierEffect, int>
        {
            {ModifierEffect.BulletPlusOne, 500},
            {ModifierEffect.BulletPlusTwo, 400},
            {ModifierEffect.BulletSlowing, 400},
            {ModifierEffect.ShellTenPercent, 300},
            {ModifierEffect.ShellUranimThirtyPercent, 200},
            {ModifierEffect.ShellEMP, 200},
            {ModifierEffect.FShellEmp, 150},
            {ModifierEffect.FShellFiftyPercent, 100},
            {ModifierEffect.RayExpandFiftyPercent, 400},
            {ModifierEffect.RayPlusOne, 500},
            {ModifierEffect.RocketEmp, 200},
            {ModifierEffect.RocketFurious, 300}
        };

        TypeModifiers = new Dictionary<ProjectileType, ModifierEffect[]>
        {
            {ProjectileType.Bullet, new[] {ModifierEffect.BulletPlusOne, ModifierEffect.BulletPlusTwo, ModifierEffect.BulletSlowing}},
            {ProjectileType.FShells, new[] {ModifierEffect.FShellEmp, ModifierEffect.FShellFiftyPercent}},
            {ProjectileType.Rocket, new[] {ModifierEffect.RocketEmp, ModifierEffect.RocketFurious}},
            {ProjectileType.Ray, new[] {ModifierEffect.RayPlusOne, ModifierEffect.RayExpandFiftyPercent}},
            {ProjectileType.Shells, new[] {ModifierEffect.ShellTenPercent, ModifierEffect.ShellEMP, ModifierEffect.ShellUranimThirtyPercent}},
        };
    }
    public static ProjectileType GetTypeOfModifierEffect(ModifierEffect effect)
    {
        // Linear search over the table; for an effect not listed, such as none, it logs and
        // returns Bullet.
        foreach (var kvp in TypeModifiers)
        {
            ProjectileType type = kvp.Key;
            ModifierEffect[] modifierEffects = kvp.Value;
            foreach (ModifierEffect modEffect in modifierEffects)
            {
                if (modEffect == effect)
                {
                    return type;
                }
            }
        }

        Debug.LogError("Unsupported ModifierEffect (" + effect + "). Return Bullet.");
        return ProjectileType.Bullet;
    }

    public static HashSet<ModifierEffect> GetEffectsByProjectileType(ProjectileType projectileType)
    {
        if (TypeModifiers.ContainsKey(projectileType))
        {
            // A new set on each call, so callers can change it without touching the table. Types
            // without an entry, such as ACSRockets, give null.
            return new HashSet<ModifierEffect>(TypeModifiers[projectileType]);
        }
        Debug.LogError("Unsupported ProjectileType. Return null.");
        return null;
    }

    public static string GetModifierSpriteName(ModifierEffect effect)
    {
        string spriteName;
        // The sprite follows the projectile group, not the individual effect.
        ProjectileType type = GetTypeOfModifierEffect(effect);
        switch (type)
        {
            case ProjectileType.Bullet:
                spriteName = "bullets_modifier_small";
                break;
            case ProjectileType.Shells:
                spriteName = "shell_modifier_small";
                break;
            case ProjectileType.Rocket:
                spriteName = "rocket_modifier_small";
                break;
            case ProjectileType.FShells:
                spriteName = "buckshot_modifier_small";
                break;
            case ProjectileType.Ray:
                spriteName = "beam_modifier_small";
                break;
            default:
                spriteName = null;
                break;
        }
        return spriteName;
    }

    public static int GetModifierNumInPack(ModifierEffect effect)
    {
        if (ModifiersPack.ContainsKey(effect))
        {
            return ModifiersPack[effect];
        }
        Debug.LogError("No " + effect + " settings in packs");
        // Unknown effects yield a pack of 0 after the error.
        return 0;
    }


    public static void BuyModifier()
    {
        int cost = PriceManager.GetModifierCost(toBuy);
        Profile p = Profile.Current;
        // The purchase happens at once when the money covers the cost; the alert below is shown
        // whether or not it did.
        if (p.Money - cost >= 0)
        {
            Analytics.LogEvent("SL Buying", "Buy modifier", toBuy.ToString(), 0);
            p.AddModifier(GetTypeOfModifierEffect(toBuy), toBuy, GetModifierNumInPack(toBuy), false);
            p.SubMoney(cost);
        }

        int newCount = GetModifierNumInPack(toBuy);
        string name = Modifier.GetModifierName(toBuy);
        // Checked after the purchase, so it tells whether one more pack is affordable. With 1000
        // money and cost 400, the first call buys, leaves 600 and still shows BuySimple. With 300
        // money nothing is bought and NoMoney is shown.
        bool enoughMoney = p.Money - cost >= 0;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        Localization loc = Localization.instance;
        sb.Append(loc.Get(name));
        sb.AppendLine().AppendLine();//! название еще останется в поле alert'a
        sb.AppendFormat(loc.Get("By_modifier_count"), newCount, PriceManager.GetModifierCost(toBuy));
        sb.AppendLine();
        // Counts what the profile holds after any purchase.
        sb.AppendFormat(loc.Get("Now_modifier_count"), Profile.Current.GetModifiersCount(GetTypeOfModifierEffect(toBuy), toBuy));
        // The first button's action is BuyModifier itself, so it buys another pack of the same
        // toBuy and rebuilds this alert.
        GuiManager.ShowAlert(name + "_name", sb.ToString(), new[] { enoughMoney ? "BuySimple" : "NoMoney", "Cancel" },
            new System.Action[] { BuyModifier, null }, new[] { true, false });
    }
}
