/*
 * Upgrades a team member's weapon or equip by one level; answered by EquipUpgradeResponseDTO.
 */
using EvtaRio.Library.DataTransmission;

namespace Gunplay.DataTransferObject
{
    /// <summary>
    /// Routed to the master server as a POST to api/equip/upgrade; the route and method come from
    /// these attributes.
    /// </summary>
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.POST)]
    [Route("api/equip/upgrade")]
    public class EquipUpgradeRequestDTO : BaseRequestDTO
    {
        /// <summary>
        /// Unlike EquipRequestDTO, nothing is serialized here: the item is named only by GoodsId,
        /// beside the member and the wearing type.
        /// </summary>
        public EquipUpgradeRequestDTO(BaseUserData User, CharacterWearing WearingType, string MemberId, string GoodsId) : base(User)
        {
            this.WearingType = WearingType;
            this.MemberId = MemberId;
            this.GoodsId = GoodsId;
        }

        public CharacterWearing WearingType { get; private set; }
        public string MemberId { get; private set; }
        public string GoodsId { get; private set; }
    }
}
