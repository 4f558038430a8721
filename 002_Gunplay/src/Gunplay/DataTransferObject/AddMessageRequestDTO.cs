/*
 * Adds a message to the activity record of the camp the player joined, e.g. that the previous
 * war's top player has joined.
 */
using EvtaRio.Library.DataTransmission;
using Gunplay.Game;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.POST)]
    [Route("api/activity/record/add")]
    public class AddMessageRequestDTO : BaseRequestDTO
    {
        public AddMessageRequestDTO(BaseUserData User, BattlefieldActivityRecordCondition Condition, WorldWarCamp Camp) : base(User)
        {
            this.Condition = Condition;
            this.Camp = Camp;
        }

        public BattlefieldActivityRecordCondition Condition { get; private set; }
        public WorldWarCamp Camp { get; private set; }
    }
}
