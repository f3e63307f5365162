// Stand-in for the Scoreloop leaderboard SDK (not the SDK): the service cannot be had, so the
// scores it is sent are only recorded and printed.
using System.Collections.Generic;

namespace Scoreloop
{
    public class Score
    {
        public double Result;
        public int Mode;
    }

    public static class ScoreController
    {
        public static readonly List<Score> Submitted = new List<Score>();

        public static void SubmitScore(double result, int mode)
        {
            Submitted.Add(new Score { Result = result, Mode = mode });
            System.Console.WriteLine("Leaderboard: score " + result + " in mode " + mode);
        }
    }
}
