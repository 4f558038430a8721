/*
 * Asks the master server for the top scores with an HTTP GET to api/score/top, sending only the
 * base user data.
 */
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.GET)]
    [Route("api/score/top")]
    public class TopScoreRequestDTO : BaseRequestDTO
    {

        #region Functions:

        public TopScoreRequestDTO(BaseUserData User) : base(User)
        {
            
        }


        #endregion

    }
}
