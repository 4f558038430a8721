/*
 * Base of the request DTOs that act for a signed-in player: each carries the sender's user data.
 */
using EvtaRio.Library.DataTransmission;

namespace Gunplay.DataTransferObject
{
    public class BaseRequestDTO : IRequest
    {
        public BaseRequestDTO(BaseUserData User)
        {
            this.User = User;
        }

        public BaseUserData User { get; private set; }
    }
}
