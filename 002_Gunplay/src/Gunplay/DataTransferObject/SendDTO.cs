/*
 * Holds a POST to api/send on the MASTER server naming a recipient and a content id, and
 * BoolResponseDTO, an IResponse carrying one boolean result.
 */
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.POST)]
    [Route("api/send")]
    public class SendContentRequestDTO : BaseRequestDTO
    {
		public string RecipientId;
		public string ContentId;
		public SendContentRequestDTO(BaseUserData User, string RecipientId, string ContentId) : base(User)
		{
			this.RecipientId = RecipientId;
			this.ContentId = ContentId;
		}
	}

    public class BoolResponseDTO : IResponse
    {
        public BoolResponseDTO(bool pResult)
        {
            Result = pResult;
        }

        [JsonProperty]
        public bool Result { get; private set; }
    }
}
