/*
 * Enum of named packs, kept in a fixed order since each member's numeric value is its position.
 */
using UnityEngine;

public enum PackName
{
    Pack5000,
    Pack25000,
    Pack50000,
    PackPiercingRain,
    PackPiersingStorm,
    PackImChief,
    PackPyromaniac,
    PackRocketStrike,
    PackNovice,
    PackGunner,
    PackIntimidator,
    PackPiroman,
    PackRocketman,
    PackAntitank,
    PackArtilleryman,
    PackDestroyer,
    DeathSpike,
    PackApocalypse,
}
