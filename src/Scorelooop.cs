using Scoreloop;

/// <summary>
/// Posts to the Scoreloop leaderboards: the stage's experience to the main board (mode 0), and a
/// survival stage's stars to that stage's board.
/// </summary>
public static class Scorelooop
{
    public static void PostScore()
    {
        ScoreController.SubmitScore(ScoreloopHelper.StageExp, 0);
    }

    public static void PostStageScore(int stars, int stageNumber)
    {
        ScoreController.SubmitScore(stars, stageNumber);
    }
}
