/*
 * Enum of the tasks a ground unit group can be working on, from moving between trigger zones to
 * crafting, spawning and attacking a sector, plus None.
 */
using UnityEngine;

public enum GroundUnitObjectiveState      // \brief Задачи для наземных юнитов.
{
    MovingToNextTriggerZone,              // \brief Движение к следующему указателю.
    DestroyingMinorTargets,               // \brief Уничтожение второстепенных воздушных целей.
    DestroyingTurretTarget,               // \brief Уничтожение башни.
    Crafting,                             // \brief Ожидание создания отряда.
    NewUnitCreation,                      // \brief Создание отряда и запуск их к следующему указателю.
    SectorEngage,                         // \brief Атака сектора.
    None,
}
