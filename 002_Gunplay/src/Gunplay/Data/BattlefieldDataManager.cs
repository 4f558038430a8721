/*
 * Table of battlefields that also decides whether a battlefield is finished, by checking that each
 * of its Camp0 attack stages appears in a list of completed stage IDs.
 */
using System;
using System.Collections.Generic;
namespace Gunplay.Data
{
	public class BattlefieldDataManager : CynoFen.StaticBase<string, BattlefieldData, BattlefieldDataManager>
	{
        /// <summary>
        /// Stage ints are compared as their decimal strings. Stages [101, 102] checked against
        /// ["101"] give false, and a battlefield with no stages gives true.
        /// </summary>
        public bool IsBattlefieldCompleted(string pBattlefieldID, List<string> pStageCompletedList)
        {
            if (string.IsNullOrEmpty(pBattlefieldID) || pStageCompletedList == null)
            {
                return false;
            }
            bool flag = true;
            int[] stages = GetStages(pBattlefieldID);
            for (int i = 0; i < stages.Length; i++)
            {
                string id = stages[i].ToString();
                if (!pStageCompletedList.Contains(id))
                {
                    flag = false;
                }
            }
            return flag;
        }

        /// <summary>
        /// Returns only Camp0AttackStages, so Camp1 stages never count toward completion.
        /// </summary>
        private int[] GetStages(string pBattlefieldID)
        {
            BattlefieldData battlefieldData = Find(pBattlefieldID);
            return battlefieldData.Camp0AttackStages;
        }
	}
}
