/*
 * Sends the player's formation to the MASTER server as a POST to api/formation, carrying the
 * character sequences in a public array that is stored as given.
 */
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.POST)]
    [Route("api/formation")]
    public class FormationRequestDTO : BaseRequestDTO
    {
		public string[] CharacterSequences;

		public FormationRequestDTO(BaseUserData User, string[] CharacterSequences) : base(User)
		{
			this.CharacterSequences = CharacterSequences;
		}
	}
}
