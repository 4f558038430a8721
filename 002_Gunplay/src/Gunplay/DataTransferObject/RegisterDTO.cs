/*
 * Registers a device with the LOGIN server rather than MASTER, as a POST to api/register. The
 * request implements IRequest directly, so unlike the other requests it carries no user data; the
 * reply returns only a player id.
 */
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.LOGIN)]
    [HTTPMethod(HTTPMethodType.POST)]
    [Route("api/register")]
    public class RegisterRequestDTO : IRequest
    {
		public RegisterRequestDTO(string DeviceId, AccountType ThridPartyAccountType, string ThridPartyAccountId)
		{
			this.DeviceId = DeviceId;
			this.ThridPartyAccountType = ThridPartyAccountType;
			this.ThridPartyAccountId = ThridPartyAccountId;
		}

        public string DeviceId { get; private set; }
        public AccountType ThridPartyAccountType { get; private set; }
        public string ThridPartyAccountId { get; private set; }
    }

    public class RegisterResponseDTO
    {
        public RegisterResponseDTO(string pPlayerId)
        {
            PlayerId = pPlayerId;
        }

        [JsonProperty]
        public string PlayerId { get; private set; }
    }
}
