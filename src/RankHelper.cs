/// <summary>
/// Experience needed for each rank and the turret hit points it gives.
/// </summary>
public static class RankHelper
{
    /// <summary>
    /// Rank n needs 500 * (1 + 2 + ... + n) XP: Corporal 500, Sergeant 1500, StaffSergeant 3000.
    /// </summary>
    public static int GetRankXp(Rank rank)
    {
        int r = (int)rank;
        return 500 * r * (r + 1) / 2;
    }

    public static float GetRankHP(Rank rank)
    {
        return 1000f + 250f * (int)rank;
    }

    public static Rank GetRank(int experience)
    {
        Rank rank = Rank.Recruit;
        while (rank < Rank.Overlord && experience >= GetRankXp(rank + 1))
        {
            rank++;
        }
        return rank;
    }
}
