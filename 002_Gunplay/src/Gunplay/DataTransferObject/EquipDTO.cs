/*
 * Puts a weapon or an equip on a team member. The wearing is sent as JSON text (EquipData), which
 * the server reads back as the weapon or equip that WearingType names. The reply tells why it
 * failed (NONE when it succeeded) and carries the player's information afterwards.
 */
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.POST)]
    [Route("api/equip")]
    public class EquipRequestDTO : BaseRequestDTO
    {
        public EquipRequestDTO(BaseUserData User, CharacterWearing WearingType, string MemberId, WearingData pWearingData) : base(User)
        {
            this.WearingType = WearingType;
            this.MemberId = MemberId;
            EquipData = JsonConvert.SerializeObject(pWearingData);
        }

        public CharacterWearing WearingType { get; private set; }
        public string MemberId { get; private set; }
        public string EquipData { get; private set; }
    }

    public class EquipResponseDTO
    {
        public EquipResponseDTO(EquipFailReasonType pFailReason, PlayerInformation pInformation)
        {
            FailReason = pFailReason;
            Information = pInformation;
        }

        [JsonProperty]
        public EquipFailReasonType FailReason { get; private set; }

        [JsonProperty]
        public PlayerInformation Information { get; private set; }

        public string ToDebugMessage()
        {
            string debugMessage = string.Empty;

            if (FailReason == EquipFailReasonType.NONE)
            {
                debugMessage += "Equip success";
                debugMessage += Information.ToDebugMessage();
            }
            else
            {
                debugMessage += "Equip fail!";
                debugMessage += string.Format("\nReason: {0}", FailReason.ToString());
            }
            debugMessage += "\n";

            return debugMessage;
        }
    }
}
