/*
 * Enum of the in-game ranks in ascending order from Recruit to Overlord. Each numeric value is its
 * position, which ListEx.Free compares by casting to int.
 */
using UnityEngine;

public enum Rank                  // \brief Ранги во внутриигровой иерархии условных званий.
{
    Recruit,  //стартовый ранг
    Corporal,
    Sergeant,
    StaffSergeant,
    OfficerThirdClass,
    OfficerSecondClass,
    OfficerFirstClass,
    LieutenantJuniorGrade,
    Lieutenant,
    LieutenantCommander,
    Captain,
    Major,
    LieutenantColonel,
    Colonel,
    General,
    GeneralArmy,
    Generalissimo,
    SupremeCommander,
    Overlord,   //последний ранг
}
