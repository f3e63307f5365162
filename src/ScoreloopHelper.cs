using UnityEngine;

/// <summary>
/// The score of the stage being played: the experience earned in it, and at its end the stars,
/// one to three by how much of the turrets' health is left.
/// </summary>
public static class ScoreloopHelper
{
    public static int StageExp { get; private set; }

    public static void StartStage()
    {
        StageExp = 0;
    }

    public static void AddExp(int exp)
    {
        StageExp += exp;
    }

    public static int FinishStage()
    {
        float health = 0;
        var turrets = TurretHelper.GetLoadedTurrets();
        foreach (Turret turret in turrets)
        {
            health += turret.ThisObjectiveObject.HitPoints01;
        }
        health = turrets.Count > 0 ? health / turrets.Count : 0;
        return health >= 0.9f ? 3 : (health >= 0.5f ? 2 : 1);
    }
}
