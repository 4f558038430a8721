/*
 * Requests the faction-war event status from the master server with an HTTP GET to
 * api/activity/status/war, sending only the base user data.
 */
using EvtaRio.Library.DataTransmission;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.GET)]
    [Route("api/activity/status/war")]
    public class WorldWarActivityStatusRequestDTO : BaseRequestDTO
    {

        #region Functions:

        public WorldWarActivityStatusRequestDTO(BaseUserData User) : base(User)
        {
            
        }


        #endregion

    }
}
