/*
 * Finds the exp ceiling as the largest Exp across all rank records, e.g. Exp values 100, 300 and
 * 250 give 300; an empty table gives 0.
 */
using Gunplay.Data;

namespace MasterWebApplication.Helpers
{
    public class RankDataHelper
    {
        public static int GetExpMaximum()
        {
            var rankDatas = RankDataManager.Instance.ToArray();
            var result = 0;
            foreach (var rankData in rankDatas)
            {
                if (rankData.Exp > result)
                {
                    result = rankData.Exp;
                }
            }

            return result;
        }
    }
}
