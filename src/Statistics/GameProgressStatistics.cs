using System.Collections.Generic;

namespace Statistics
{
    /// <summary>
    /// The stages of one level the player has opened, in campaign and survival.
    /// </summary>
    public class GameProgressStatistics
    {
        public class OpenedStageInfo
        {
            public bool isCampaign;
            public int stageIndex;
            public int lastWave;
        }

        public Level Level;
        public List<OpenedStageInfo> OpenedStages = new List<OpenedStageInfo>();
    }
}
