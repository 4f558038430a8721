/*
 * Defines replacing an accessory slot: the request names the wearing type, the member, the goods
 * and the slot index, sent to the MASTER server as a POST to api/accessory/replace. The reply
 * carries a failure reason and the affected team member.
 */
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;

namespace Gunplay.DataTransferObject
{
    /// <summary>
    /// 取代裝備欄位的請求DTO
    /// </summary>
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.POST)]
    [Route("api/accessory/replace")]
    public class ReplaceAccessoryRequestDTO : BaseRequestDTO
    {
        /// <summary>
        /// Values are stored as given; ReplacedSlot is not range-checked here.
        /// </summary>
        public ReplaceAccessoryRequestDTO(BaseUserData User, CharacterWearing WearingType, string MemberId, string GoodsId, int ReplacedSlot) : base(User)
        {
            this.WearingType = WearingType;
            this.MemberId = MemberId;
            this.GoodsId = GoodsId;
            this.ReplacedSlot = ReplacedSlot;
        }

        public CharacterWearing WearingType { get; private set; }
        public string MemberId { get; private set; }
        public string GoodsId { get; private set; }
        public int ReplacedSlot { get; private set; }
    }

    /// <summary>
    /// 取代裝備欄位的回傳DTO
    /// </summary>
    public class ReplaceAccessoryResponseDTO
    {
        public ReplaceAccessoryResponseDTO(ReplaceAccessoryFailReasonType pFailReason, TeamMemberData pTeamMember)
        {
            FailReason = pFailReason;
            TeamMember = pTeamMember;
        }

        /// <summary>
        /// 回應的結果，確認有沒有成功取代裝備欄位
        /// </summary>
        [JsonProperty]
        public ReplaceAccessoryFailReasonType FailReason { get; private set; }

        /// <summary>
        /// 被取代裝備欄位所屬的隊員
        /// </summary>
        [JsonProperty]
        public TeamMemberData TeamMember { get; private set; }

        /// <summary>
        /// 取代裝備欄位後的debug字串
        /// </summary>
        public string ToDebugMessage()
        {
            string debugMessage = string.Empty;

            // NONE is success, and only then is TeamMember read, so a successful reply needs a
            // non-null member; its ToString yields the member's JSON, inventory included.
            if (FailReason == ReplaceAccessoryFailReasonType.NONE)
            {
                debugMessage += "Replace accessory success";
                debugMessage += string.Format("\n{0}", TeamMember.ToString());
            }
            else
            {
                debugMessage += "Replace accessory fail!";
                debugMessage += string.Format("\nReason: {0}", FailReason.ToString());
            }
            debugMessage += "\n";

            return debugMessage;
        }
    }
}
