/*
 * Who sends a request: the player id, the session token (empty until the servers hand one out)
 * and the version of the client's data protocol. Sent inside every request DTO.
 */
using Newtonsoft.Json;

namespace EvtaRio.Library.DataTransmission
{
    public class BaseUserData
    {
        public BaseUserData(string pPlayerId, string pToken, int pVersion)
        {
            PlayerId = pPlayerId;
            Token = pToken;
            Version = pVersion;
        }

        [JsonProperty]
        public string PlayerId { get; private set; }
        [JsonProperty]
        public string Token { get; private set; }
        [JsonProperty]
        public int Version { get; private set; }
    }
}
