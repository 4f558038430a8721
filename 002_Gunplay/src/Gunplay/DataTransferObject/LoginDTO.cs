/*
 * Describes login as a GET to api/login on the MASTER server that carries only the user data and
 * is answered with the player's full information.
 */
using EvtaRio.Library.DataTransmission;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.GET)]
    [Route("api/login")]
    public class LoginRequestDTO : BaseRequestDTO
    {
		public LoginRequestDTO(BaseUserData User) : base(User)
		{
		}
	}

	public class LoginResponseDTO
	{
		public LoginResponseDTO(PlayerInformation pInformation)
        {
            Information = pInformation;
        }

        [Newtonsoft.Json.JsonProperty]
        public PlayerInformation Information { get; private set; }
	}
}
