/*
 * Carries one leaderboard entry: a player's name, rank, score and faction camp. Newtonsoft.Json
 * fills these through the private setters, and the entry can be formatted as a line for debug
 * logs.
 */
using Gunplay.Game;
using Newtonsoft.Json;
using EvtaRio.Library.DataTransmission;

namespace Gunplay.DataTransferObject
{
    public class LeaderboardData
    {
        [JsonProperty]
        public string Name { get; private set; }

        [JsonProperty]
        public int Ranking { get; private set; }

        [JsonProperty]
        public int Score { get; private set; }

        [JsonProperty]
        public WorldWarCamp Camp { get; private set; }

        public LeaderboardData(string pName, int pRanking, int pScore, WorldWarCamp pCamp)
        {
            Name = pName;
            Ranking = pRanking;
            Score = pScore;
            Camp = pCamp;
        }

        public string ToDebugMessage()
        {
            // The text starts with a newline, so entries joined one after another land one per
            // line, e.g. "\n P1 #3 Score:1200 (Camp: X)".
            return string.Format("\n {0} #{1} Score:{2} (Camp: {3})", Name, Ranking, Score, Camp);
        }
    }
}
