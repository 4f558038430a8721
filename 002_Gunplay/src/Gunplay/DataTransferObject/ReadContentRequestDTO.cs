/*
 * Sends a list of sequence numbers to the MASTER server as a POST to api/read; the array is kept
 * by reference, without copying.
 */
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.POST)]
    [Route("api/read")]
    public class ReadContentRequestDTO : BaseRequestDTO
    {
        public ReadContentRequestDTO(BaseUserData User, int[] SequenceNumbers) : base(User)
        {
            this.SequenceNumbers = SequenceNumbers;
        }
        
        public int[] SequenceNumbers { get; private set; }
    }
}
