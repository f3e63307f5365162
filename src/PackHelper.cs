/*
 * Holds a fixed table of packs keyed by PackName, each with a name key, an Sl number, an optional
 * set of modifier effects with counts and an optional set of weapons. The static constructor of
 * PackHelper fills the table once, on first use of the class, and GetPackInfo is the only way
 * callers read it. Pack and PackModifier are plain holders whose properties hand back the very
 * values and arrays they were built with.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Read-only holder for one pack; either array may be null, since several entries in PackHelper
/// pass null for modifiers or weapons, so callers must check before iterating.
/// </summary>
public class Pack
{
    private string name;
    private int sl;
    private PackModifier[] packModifiers;
    private PlayersWeapons[] weaponses;

    /// <summary>
    /// Stores the arrays by reference, so later changes to an array passed in show through the
    /// matching property.
    /// </summary>
    public Pack(string name, int sl, PackModifier[] packModifiers, PlayersWeapons[] weaponses)
    {
        this.name = name;
        this.sl = sl;
        this.packModifiers = packModifiers;
        this.weaponses = weaponses;
    }

    public string Name
    {
        get { return name; }
    }

    public int Sl
    {
        get { return sl; }
    }

    public PackModifier[] PackModifiers
    {
        get { return packModifiers; }
    }

    /// <summary>
    /// Returns the stored array itself, so writing into it changes the shared table entry seen by
    /// every later GetPackInfo call.
    /// </summary>
    public PlayersWeapons[] Weaponses
    {
        get { return weaponses; }
    }
}

/// <summary>
/// Pairs one modifier effect with how many of it the pack holds, such as BulletPlusOne with 8 in
/// the PackPiercingRain entry.
/// </summary>
public class PackModifier
{
    private int count;
    private ModifierEffect effect;

    public PackModifier(ModifierEffect effect, int count)
    {
        this.effect = effect;
        this.count = count;
    }

    public int Count
    {
        get { return count; }
    }

    public ModifierEffect Effect
    {
        get { return effect; }
    }
}

public class PackHelper
{
    /// <summary>
    /// Filled once by the static constructor and only read afterwards; each Pack in it is one
    /// shared instance.
    /// </summary>
    private static readonly Dictionary<PackName, Pack> Packs; 

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so each PackName can be listed only once; a
    /// duplicate would make the static constructor fail and leave the type unusable.
    /// </summary>
    static PackHelper()
    {
        var dictionary = new Dictionary<PackName, Pack>();
        dictionary.Add(PackName.Pack5000, new Pack("pack_5000", 5000, null, null));
        dictionary.Add(PackName.Pack25000, new Pack("pack_25000",25000,null,null));
        dictionary.Add(PackName.Pack50000, new Pack("pack_50000",50000,null,null));
        dictionary.Add(PackName.PackPiercingRain, new Pack("pack_hard_rain",0,
            new [] {new PackModifier(ModifierEffect.BulletPlusOne,8),new PackModifier(ModifierEffect.BulletPlusTwo,6)}, null));
        dictionary.Add(PackName.PackPiersingStorm, new Pack("pack_hard_volley",0,
            new[] { new PackModifier(ModifierEffect.ShellTenPercent, 6), new PackModifier(ModifierEffect.ShellUranimThirtyPercent, 4)}, null));
        dictionary.Add(PackName.PackImChief, new Pack("pack_Im_chief",0,
            new[] { new PackModifier(ModifierEffect.FShellFiftyPercent, 4), new PackModifier(ModifierEffect.FShellEmp,   1) }, null));
        dictionary.Add(PackName.PackPyromaniac, new Pack("pack_pyromaniac",0,
            new[] { new PackModifier(ModifierEffect.RayPlusOne, 10), new PackModifier(ModifierEffect.RayExpandFiftyPercent, 4)  }, null));
        dictionary.Add(PackName.PackRocketStrike, new Pack("pack_missilestrike",0,
            new[] { new PackModifier(ModifierEffect.RocketFurious, 5), new PackModifier(ModifierEffect.RocketEmp, 2) }, null));
        dictionary.Add(PackName.PackNovice, new Pack("pack_beginner",0,
            new[] { new PackModifier(ModifierEffect.BulletPlusOne, 2)  }, new[] { PlayersWeapons.RPK}));
        dictionary.Add(PackName.PackGunner, new Pack("pack_gunner", 0,
            new[] {new PackModifier(ModifierEffect.BulletPlusOne,  4),new PackModifier(ModifierEffect.BulletPlusTwo,  2) },
            new[] { PlayersWeapons.M2 }));
        dictionary.Add(PackName.PackIntimidator, new Pack("pack_intimidator", 0,
           new[] { new PackModifier(ModifierEffect.BulletPlusOne, 2) },
            new[] { PlayersWeapons.Minigun }));
        dictionary.Add(PackName.PackPiroman, new Pack("pack_burning",0,
            new[] {new PackModifier(ModifierEffect.RayPlusOne,  2) },new[] { PlayersWeapons.LaserMinigun })); 
        dictionary.Add(PackName.PackRocketman, new Pack("pack_rocketman",0,
            new[] { new PackModifier(ModifierEffect.RocketFurious, 2)}, new[] { PlayersWeapons.RocketLauncher}));
        dictionary.Add(PackName.PackAntitank, new Pack("pack_antitank", 0,
           new[] { new PackModifier(ModifierEffect.ShellTenPercent, 2) }, new[] { PlayersWeapons.PTGun }));
        dictionary.Add(PackName.PackArtilleryman, new Pack("pack_artilleryman",0,
            new[] {new PackModifier(ModifierEffect.FShellFiftyPercent,  4)},new[] { PlayersWeapons.Howitzer}));
        dictionary.Add(PackName.PackDestroyer, new Pack("pack_destroyer", 0,
          new[] { new PackModifier(ModifierEffect.ShellTenPercent, 2) }, new[] { PlayersWeapons.GAU8 }));
        dictionary.Add(PackName.DeathSpike, new Pack("pack_sting_of_death", 0,
            null, new[] { PlayersWeapons.GaussianGun }));
        // This entry combines a nonzero Sl with both modifiers and weapons; its ten modifier
        // entries add up to 34 items and its weapon list holds nine weapons.
        dictionary.Add(PackName.PackApocalypse, new Pack("pack_Apocalypse", 20000, 
            new[] { new PackModifier(ModifierEffect.BulletPlusOne,5), new PackModifier(ModifierEffect.BulletPlusTwo,3) ,
            new PackModifier(ModifierEffect.ShellTenPercent,5), new PackModifier(ModifierEffect.ShellUranimThirtyPercent,3) ,
            new PackModifier(ModifierEffect.FShellFiftyPercent,3), new PackModifier(ModifierEffect.FShellEmp,1) ,
            new PackModifier(ModifierEffect.RayPlusOne,5), new PackModifier(ModifierEffect.RayExpandFiftyPercent,3) ,
            new PackModifier(ModifierEffect.RocketFurious,4), new PackModifier(ModifierEffect.RocketEmp,2)},
            new[] { PlayersWeapons.RPK, PlayersWeapons.RocketLauncher, PlayersWeapons.GAU8, PlayersWeapons.GaussianGun,
            PlayersWeapons.Howitzer ,PlayersWeapons.LaserMinigun,PlayersWeapons.M2,PlayersWeapons.Minigun,PlayersWeapons.PTGun } 
        ));

        Packs = dictionary;
    }

    /// <summary>
    /// Looks the name up in the table and returns the shared Pack; a PackName with no entry logs an
    /// error and yields null, so callers must handle a null result.
    /// </summary>
    public static Pack GetPackInfo(PackName name)
    {
        if (Packs.ContainsKey(name))
        {
            return Packs[name];
        }
        Debug.LogError("No info set for pack " + name);
        return null;
    }
}
