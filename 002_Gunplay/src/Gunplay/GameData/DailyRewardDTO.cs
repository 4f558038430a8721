/*
 * Claims the daily reward for a login date; the reply lists the rewards given (resource key ->
 * amount).
 */
using EvtaRio.Library.DataTransmission;
using Gunplay.DataTransferObject;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Gunplay.GameData
{
    /// <summary>
    /// Request and reply for claiming the daily reward, posted to the master server at
    /// api/reward/daily. The base request is built from the user data, and the login date goes as a
    /// plain string.
    /// </summary>
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.POST)]
    [Route("api/reward/daily")]
    public class DailyRewardRequestDTO : BaseRequestDTO
    {
        public DailyRewardRequestDTO(BaseUserData User, string LoginDate) : base(User)
        {
            this.LoginDate = LoginDate;
        }

        public string LoginDate { get; private set; }
    }

    public class DailyRewardResponseDTO
    {
        public DailyRewardResponseDTO(Dictionary<string, int> pRewards)
        {
            Rewards = pRewards;
        }

        /// <summary>
        /// JsonProperty lets Json.NET fill this private setter from the reply's reward map.
        /// </summary>
        [JsonProperty]
        public Dictionary<string, int> Rewards { get; private set; }

        public string ToDebugMessage()
        {
            // The "Daily Rewards" label is followed by ResourcesDebugger's text for the map and
            // ends with a newline.
            return "Daily Rewards" + ResourcesDebugger.ToDebugMessage(Rewards) + "\n";
        }
    }
}
