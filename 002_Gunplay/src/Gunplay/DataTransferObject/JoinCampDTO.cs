/*
 * Pairs a request to join a world-war camp, sent as a POST to api/camp/join, with a reply giving
 * whether the join succeeded and whether the player ranked top in the previous war; the reply's
 * ToDebugMessage prints both flags.
 */
using Gunplay.Game;
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.POST)]
    [Route("api/camp/join")]
    public class JoinCampRequestDTO : BaseRequestDTO
    {
        public JoinCampRequestDTO(BaseUserData User, WorldWarCamp Camp) : base(User)
        {
            this.Camp = Camp;
        }

        public WorldWarCamp Camp { get; private set; }
    }

    public class JoinCampResponseDTO
    {
        public JoinCampResponseDTO(bool pResult, bool pIsPreviousWarTopPlayer)
        {
            Result = pResult;
            IsPreviousWarTopPlayer = pIsPreviousWarTopPlayer;
        }

        [JsonProperty]
        public bool Result { get; private set; }

        [JsonProperty]
        public bool IsPreviousWarTopPlayer { get; private set; }

        public string ToDebugMessage()
        {
            string debugMessage = string.Empty;

            // Both flags are printed whatever Result is, so a failed join still shows the
            // previous-war flag.
            debugMessage += string.Format("Join Result: {0}", Result);
            debugMessage += string.Format("\n\nIs Previous War Top Player? {0}", IsPreviousWarTopPlayer);
            debugMessage += "\n";

            return debugMessage;
        }
    }
}
