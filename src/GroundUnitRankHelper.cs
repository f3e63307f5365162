/*
 * Holds per-unit-type balance figures. Rank bonuses sit in a static dictionary filled once by the
 * static constructor; starting health, experience and money come from switch statements. Bonus
 * figures are multiplied by Difficulty.Multiplier when each GroundUnitRankInfo is built, so stored
 * entries keep the multiplier in force when the class is first used. Experience and money are
 * scaled on every call, while health is not scaled at all.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Утилита расчётов бонусов в зависимости от ранга юнита
/// </summary>
public class GroundUnitRankHelper
{
    /// <summary>
    /// Словарь бонусов юнитов. Ключ - тип юнита(имя в подразделении или имя класса юнита, если оно отличается). Value - бонусы для юнита
    /// </summary>
    private static Dictionary<UnitName, GroundUnitRankInfo> RankInfos;
    public GroundUnitRankHelper() { }

    static GroundUnitRankHelper()
    {
        // базовые бонусы юнитов, назначатся в соответствии с типом
        RankInfos = new Dictionary<UnitName, GroundUnitRankInfo>();
        // Add throws on a repeated key, and each UnitName appears once here. The four figures are
        // the HP, damage, experience and money increases, in constructor order.
        RankInfos.Add(UnitName.Soldier, new GroundUnitRankInfo(0.5f, 2, 1, 0.5f));
        RankInfos.Add(UnitName.NavySoldier, new GroundUnitRankInfo(0, 0, 0, 0));
        RankInfos.Add(UnitName.Engineer, new GroundUnitRankInfo(2, 0, 2, 1));
        RankInfos.Add(UnitName.Hummer, new GroundUnitRankInfo(5, 3, 2, 5));
        RankInfos.Add(UnitName.LPTV7, new GroundUnitRankInfo(4, 3, 2, 6));
        RankInfos.Add(UnitName.Abrams, new GroundUnitRankInfo(5, 20, 10, 10));
        RankInfos.Add(UnitName.M109, new GroundUnitRankInfo(5, 30, 7, 13));
        RankInfos.Add(UnitName.Destroyer, new GroundUnitRankInfo(10, 20, 10, 20));
        RankInfos.Add(UnitName.Apache, new GroundUnitRankInfo(5, 15, 10, 20));
        RankInfos.Add(UnitName.Gepard, new GroundUnitRankInfo(10, 20, 10, 20));
		RankInfos.Add(UnitName.Giant, new GroundUnitRankInfo(500, 20, 0, 0));
    }

    /// <summary>
    /// Метод вычисления базовых бонусов для юнита
    /// </summary>
    /// <param name="unit">имя типа юнита</param>
    /// <returns>Возвращает базовые бонусы для юнита</returns>
    public static GroundUnitRankInfo GetUnitRankInfo(UnitName unit)
    {
        // The stored instance itself is returned, so changing its fields changes the bonus for
        // every later caller of that unit type.
        if (RankInfos.ContainsKey(unit))
        {
            return RankInfos[unit];
        }
        else
        {
            // An unknown name logs an error and yields a fresh bonus of zeros rather than
            // throwing.
            Debug.LogError("Can't get unit rank info cause unit name \" " + unit + "\" not found");
            return new GroundUnitRankInfo(0, 0, 0, 0);
        }
    }

    public static float GetInitialHealthInfo(UnitName unit)
    {        
        // Names without a case keep 1, and the value is not scaled by difficulty.
        float health = 1;

        switch (unit)
        {
            case UnitName.Apache:
                health = 45;
                break;
               
            case UnitName.Abrams:
                health = 80;
                break;               

            case UnitName.Destroyer:
                health = 100;
                break;
                
            case UnitName.Engineer:
                health = 5;
                break;

            case UnitName.Hummer:
                health = 20;
                break;

            case UnitName.LPTV7:
                health = 35;                
                break;

            case UnitName.M109:
                health = 50;
                break;

            case UnitName.NavySoldier:
                health = 3;
                break;

            case UnitName.Soldier:
                health = 1;
                break;

            case UnitName.Gepard:
                health = 110;
                break;

			case UnitName.Giant:
				health = 5000;
				break;

        }

        return health;
    }

    public static int GetInitialExpInfo(UnitName unit)
    {
        // Names without a case start from 1 before the difficulty scaling below.
        float exp = 1;

        switch (unit)
        {
            case UnitName.Apache:
                exp = 100;
                break;

            case UnitName.Abrams:
                exp = 20;
                break;

            case UnitName.Destroyer:
                exp = 30;
                break;

            case UnitName.Engineer:
                exp = 5;
                break;

            case UnitName.Hummer:
                exp = 15;
                break;

            case UnitName.LPTV7:
                exp = 7;
                break;

            case UnitName.M109:
                exp = 15;
                break;

            case UnitName.NavySoldier:
                exp = 3;
                break;

            case UnitName.Soldier:
                exp = 2;
                break;

            case UnitName.Gepard:
                exp = 150;
                break;

			case UnitName.Giant:
				exp = 3000;
				break;
        }

        // The product is clamped to at least 1, then truncated. Engineer's 5 at a multiplier of
        // 0.5 gives 2; Soldier's 2 at 0.3 gives 0.6, which is clamped to 1.
        return (int)Mathf.Clamp(exp * Difficulty.Multiplier, 1, float.MaxValue);
    }

    public static int GetInitialMoneyInfo(UnitName unit)
    {
        float mon = 1;

        switch (unit)
        {
            case UnitName.Apache:
                mon = 100;
                break;

            case UnitName.Abrams:
                mon = 50;
                break;

            case UnitName.Destroyer:
                mon = 100;
                break;

            case UnitName.Engineer:
                mon = 5;
                break;

            case UnitName.Hummer:
                mon = 5;
                break;

            case UnitName.LPTV7:
                mon = 20;
                break;

            case UnitName.M109:
                mon = 70;
                break;

            case UnitName.NavySoldier:
                mon = 3;
                break;

            case UnitName.Soldier:
                mon = 1;
                break;

            case UnitName.Gepard:
                mon = 150;
                break;

			case UnitName.Giant:
				mon = 2000;
				break;
        }

        // Same scaling as experience: Abrams' 50 at a multiplier of 1.5 gives 75, and any product
        // below 1 becomes 1.
        return (int)Mathf.Clamp(mon * Difficulty.Multiplier, 1, float.MaxValue);
    }
}
/// <summary>
/// Bonus set for one unit type; each field is the constructor argument times Difficulty.Multiplier
/// at construction time.
/// </summary>
public class GroundUnitRankInfo
{    
    public float HPIncrease;
    public float DamageIncrease;
    public float ExperienceIncrease;
    public float MoneyIncrease;

    public GroundUnitRankInfo(float hp, float dmg, float exp, float mon)
    {
        // Scaling happens once here, so a later change of Difficulty.Multiplier does not update an
        // existing instance.
        HPIncrease = hp * Difficulty.Multiplier;
        DamageIncrease = dmg * Difficulty.Multiplier;
        ExperienceIncrease = exp * Difficulty.Multiplier;
        MoneyIncrease = mon * Difficulty.Multiplier;
    }
}
