/*
 * Small enums shared across the game for sliders, volume, zoom, play actions, levels, attack
 * states, weapon users and settings tabs.
 */
using UnityEngine;

public enum SliderDir { X, Y, Z }
public enum VolumeOf { Music, Sounds }
/// <summary>
/// The zoom states carry 0, 1 and 2, not the factors 2 or 4.
/// </summary>
public enum ZoomState { None = 0, x2 = 1, x4 = 2 }
public enum PlayAction { StartOver, Continue }
public enum Level { Menu, Level0, Level1 }                              // \brief Названия уровней.
public enum AttackState { toTarget, Attack, toSafe }                    // \brief Состояние атаки испытателей.
public enum WeaponsFraction { Player, GroundUnit, Support, Helicopter } // \brief Классификация оружий по юнитам-пользователям.
public enum TabElementType
{
    weapon,
    armor,
    modif,
    money,
    settingsContols,
    settingsLocale,
    settingsGame,
    settingsGraphics,
    StrikeSelect,
}
