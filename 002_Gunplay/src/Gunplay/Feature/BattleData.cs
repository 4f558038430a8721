/*
 * What the player has chosen to fight, kept across scene loads: the activity (world war or
 * activity stage) and its id, the battlefield, the camp task and the stage, plus the world war's
 * expiry time, the battlefield scores of both camps and the battlefield's message list.
 */
using EvtaRio.Library;
using Gunplay.DataTransferObject;
using System;
using System.Collections.Generic;

namespace Gunplay.Feature
{
    public class BattleData : Singleton<BattleData>
    {
        public ActivityType CurActivityType { get; private set; }
        public string CurActivityID { get; private set; }
        public string CurBattlefieldID { get; private set; }
        public string CurCampTaskID { get; private set; }
        public int CurStageID { get; private set; }
        public DateTime WarExpireTime { get; private set; }
        public List<MessageTime> MessageList { get; private set; }

        /// <summary>
        /// Battlefield ID -> ticks of the newest message seen there.
        /// </summary>
        public Dictionary<string, long> latestMessageTickDict = new Dictionary<string, long>();

        /// <summary>
        /// Battlefield ID -> scores of camp 0 (blue) and camp 1 (red).
        /// </summary>
        private Dictionary<string, List<int>> battlefieldScores = new Dictionary<string, List<int>>();
        private int interfereTaskProgress;
        private int supplyTaskProgress;

        public void SetActivityID(ActivityType pActivityType, string pActivityID)
        {
            CurActivityType = pActivityType;
            CurActivityID = pActivityID;
        }

        public void SetBattlefieldID(string pBattlefieldID)
        {
            CurBattlefieldID = pBattlefieldID;
        }

        public void SetCampTaskAndStageID(string pCampTaskID, int pStageID)
        {
            CurCampTaskID = pCampTaskID;
            CurStageID = pStageID;
        }

        public void SetWarExpireTime(DateTime pExpireTime)
        {
            WarExpireTime = pExpireTime;
        }

        public void SetBattlefieldScores(Dictionary<string, List<int>> pBattlefieldScores)
        {
            battlefieldScores = pBattlefieldScores;
        }

        public void SetCampTaskProgress(int pInterfereTaskProgress, int pSupplyTaskProgress)
        {
            interfereTaskProgress = pInterfereTaskProgress;
            supplyTaskProgress = pSupplyTaskProgress;
        }

        public void SetMessageList(List<MessageTime> pMessageList)
        {
            MessageList = pMessageList;
        }

        /// <summary>
        /// Red camp's share of the battlefield's scores, from 0 (blue holds all) to 1 (red holds
        /// all); 0.5 while neither camp has scored there.
        /// </summary>
        public float GetBattlefieldScoresRatio(string pBattlefieldID)
        {
            List<int> scores;
            if (!battlefieldScores.TryGetValue(pBattlefieldID, out scores) || scores[0] + scores[1] == 0)
            {
                return 0.5f;
            }
            return (float)scores[1] / (scores[0] + scores[1]);
        }
    }
}
