/*
 * Reports a cleared stage to the MASTER server as a POST to api/stage/completed. The request
 * bundles the stage id with three small holders: activity details, battlefield and camp-task ids,
 * and kill statistics. The reply returns a log id, the score gained and the rewards earned, and
 * ToDebugMessage formats them.
 */
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Gunplay.DataTransferObject
{
    /// <summary>
    /// ActivityType is kept as a raw byte; no mapping to names is done here.
    /// </summary>
    public class ActivityInformation
    {
        public ActivityInformation(byte ActivityType, string ActivityID)
        {
            this.ActivityType = ActivityType;
            this.ActivityID = ActivityID;
        }

        public byte ActivityType { get; private set; }
        public string ActivityID { get; private set; }
    }

    /// <summary>
    /// Fixed after construction: the setters are private and both ids are taken as given.
    /// </summary>
    public class StageExtraInformation
    {
        public StageExtraInformation(string BattlefieldID, string CampTaskID)
        {
            this.BattlefieldID = BattlefieldID;
            this.CampTaskID = CampTaskID;
        }

        public string BattlefieldID { get; private set; }
        public string CampTaskID { get; private set; }
    }

    /// <summary>
    /// Only the kill count is recorded, and its value is not checked.
    /// </summary>
    public class StatisticalInformation
    {
        public StatisticalInformation(int NumberOfKills)
        {
            this.NumberOfKills = NumberOfKills;
        }

        public int NumberOfKills { get; private set; }
    }

    /// <summary>
    /// 通關關卡的請求DTO
    /// </summary>
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.POST)]
    [Route("api/stage/completed")]
    public class StageCompletedRequestDTO : BaseRequestDTO
    {
        /// <summary>
        /// None of the arguments is checked, so null holders are stored as given.
        /// </summary>
        public StageCompletedRequestDTO(BaseUserData User, 
            string StageID, ActivityInformation ActivityInformation, 
            StageExtraInformation ExtraInformation, StatisticalInformation StatisticalInformation)
            : base(User)
        {
            this.StageID = StageID;
            this.ActivityInformation = ActivityInformation;
            this.ExtraInformation = ExtraInformation;
            this.StatisticalInformation = StatisticalInformation;
        }

        /// <summary>
        /// 玩家通關的關卡ID
        /// </summary>
        public string StageID { get; private set; }

        /// <summary>
        /// 紀錄玩家通關時的活動資訊
        /// </summary>
        public ActivityInformation ActivityInformation { get; private set; }

        /// <summary>
        /// 紀錄玩家通關時的額外資訊
        /// </summary>
        public StageExtraInformation ExtraInformation { get; private set; }

        /// <summary>
        /// 紀錄玩家通關時的統計資訊
        /// </summary>
        public StatisticalInformation StatisticalInformation { get; private set; }
    }

    /// <summary>
    /// 回傳通關關卡的DTO資訊
    /// </summary>
    public class StageCompletedResponseDTO
    {
        /// <summary>
        /// Unlike the other replies, this one has no failure reason and carries only results.
        /// </summary>
        public StageCompletedResponseDTO(string pLogID, int pGainScore, Dictionary<string, int> pRewards)
        {
            LogID = pLogID;
            GainScore = pGainScore;
            Rewards = pRewards;
        }

        /// <summary>
        /// 本次通關活動的LogID
        /// </summary>
        [JsonProperty]
        public string LogID { get; private set; }

        /// <summary>
        /// 本次通關活動獲得的分數
        /// </summary>
        [JsonProperty]
        public int GainScore { get; private set; }

        /// <summary>
        /// 本次通關活動獲得的獎勵
        /// </summary>
        [JsonProperty]
        public Dictionary<string, int> Rewards { get; private set; }

        /// <summary>
        /// 通關關卡DTO的debug字串
        /// </summary>
        public string ToDebugMessage()
        {
            // Unlike the player and mail reports, this report starts with no leading newline;
            // rewards are printed through ResourcesDebugger after the log id and score.
            string debugMessage = string.Format("Log ID: {0}", LogID);
            debugMessage += string.Format("\n\nGain Score: {0}", GainScore);
            debugMessage += string.Format("\n\nGain Rewards");
            debugMessage += ResourcesDebugger.ToDebugMessage(Rewards);
            debugMessage += "\n";
            return debugMessage;
        }
    }
}
