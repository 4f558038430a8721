/*
 * Holds the top-score reply: the caller's own entry plus the ranked list, both filled by
 * Newtonsoft.Json through private setters. ToDebugMessage joins the caller's entry, the list count
 * and every listed entry into one log text.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Gunplay.DataTransferObject
{
    public class TopScoreResponseDTO
    {
        [JsonProperty]
        public LeaderboardData SelfScore { get; private set; }

        [JsonProperty]
        public List<LeaderboardData> TopScores { get; private set; }

        public TopScoreResponseDTO(LeaderboardData pSelfScore, List<LeaderboardData> pTopScores)
        {
            SelfScore = pSelfScore;
            TopScores = pTopScores;
        }

        public string ToDebugMessage()
        {
            var _Message = string.Empty;

            _Message += "\n\nSelf Score";
            _Message += SelfScore.ToDebugMessage();

            _Message += string.Format("\n\nTop Score Data Count: {0}", TopScores.Count);
            // Entries are appended in list order, and each one starts its own line. An empty list
            // leaves only the "Count: 0" line after the self entry.
            for (var _Index = 0; _Index < TopScores.Count; _Index++)
            {
                var _Score = TopScores[_Index];
                _Message += _Score.ToDebugMessage();
            }

            _Message += "\n";

            return _Message;
        }

    }
}
