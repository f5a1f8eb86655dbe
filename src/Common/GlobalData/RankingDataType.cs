/*
 * Ranking data kinds with implicit values 0, 1 and 2 in order.
 */
namespace Game.Common.GlobalData
{
    public enum RankingDataType
    {
        MonthlyRankingData,
        TotalRankingData,
        VoteRankingData
    }
}
