/*
 * Looks up reward records by id in the reward table, singly or for an array of ids. The list keeps
 * the ids' order with one entry per id, repeats included, and a null array throws when enumerated.
 */
using System.Collections.Generic;
using Gunplay.Data;

namespace MasterWebApplication.Helpers
{
    public class RewardDataHelper
    {
        public static RewardData GetRewardData(string pRewardId)
        {
            return RewardDataManager.Instance.Find(pRewardId);
        }

        public static List<RewardData> GetRewardDataList(string[] pRewardIds)
        {
            List<RewardData> rewardDataList = new List<RewardData>();

            foreach (var pRewardId in pRewardIds)
            {
                rewardDataList.Add(RewardDataManager.Instance.Find(pRewardId));
            }

            return rewardDataList;
        }
    }
}
