/*
 * Requests battlefield scores with a GET to api/score on the MASTER server; the reply maps each
 * battlefield id to a list of per-camp scores, which GetTotalScores sums per camp.
 */
using Gunplay.Game;
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.GET)]
    [Route("api/score")]
    public class ScoreRequestDTO : BaseRequestDTO
    {
        public ScoreRequestDTO(BaseUserData User) : base(User)
        {
        }
    }

    public class ScoreResponseDTO
    {
        public ScoreResponseDTO(Dictionary<string, List<int>> pBattlefieldScores)
        {
            BattlefieldScores = pBattlefieldScores;
        }
        
        [JsonProperty]
        public Dictionary<string, List<int>> BattlefieldScores { get; private set; }
        
        public Dictionary<WorldWarCamp, int> GetTotalScores()
        {
            Dictionary<WorldWarCamp, int> totalScores = new Dictionary<WorldWarCamp, int>();
            foreach (var item in BattlefieldScores)
            {
                // Only indexes 0 and 1 are read, cast to WorldWarCamp through byte, so each list
                // needs at least two entries and extra ones are ignored. Example: {A:[3,5],
                // B:[2,1]} totals camp 0 = 5 and camp 1 = 6; no battlefields give an empty map.
                for (int i = 0; i < 2; i++)
                {
                    int score = item.Value[i];
                    if(!totalScores.ContainsKey((WorldWarCamp)(byte)i))
                    {
                        totalScores.Add((WorldWarCamp)(byte)i, 0);
                    }
                    totalScores[(WorldWarCamp)(byte)i] += score;
                }
            }

            return totalScores;
        }
    }
}
