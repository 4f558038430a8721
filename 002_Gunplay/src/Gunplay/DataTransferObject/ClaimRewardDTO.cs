/*
 * Claims the reward of a personal task or of a mail (Id, plus the mail's SequenceNumber; -1 for
 * tasks). The reply tells why a claim failed (NONE when it succeeded) and carries the player's
 * information afterwards.
 */
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.POST)]
    [Route("api/reward/claim")]
    public class ClaimRewardRequestDTO : BaseRequestDTO
    {
        public ClaimRewardRequestDTO(BaseUserData User, ClaimType Type, string Id, int SequenceNumber) : base(User)
        {
            this.Type = Type;
            this.Id = Id;
            this.SequenceNumber = SequenceNumber;
        }

        public ClaimType Type { get; private set; }
        public string Id { get; private set; }
        public int SequenceNumber { get; private set; }
    }

    public class ClaimRewardResponseDTO
    {
        public ClaimRewardResponseDTO(ClaimFailReasonType pFailReason, PlayerInformation pInformation)
        {
            FailReason = pFailReason;
            Information = pInformation;
        }

        [JsonProperty]
        public ClaimFailReasonType FailReason { get; private set; }

        [JsonProperty]
        public PlayerInformation Information { get; private set; }

        public string ToDebugMessage()
        {
            string debugMessage = string.Empty;

            if (FailReason == ClaimFailReasonType.NONE)
            {
                debugMessage += "Claim reward success";
                debugMessage += Information.ToDebugMessage();
            }
            else
            {
                debugMessage += "Claim reward fail!";
                debugMessage += string.Format("\nReason: {0}", FailReason.ToString());
            }
            debugMessage += "\n";

            return debugMessage;
        }
    }
}
