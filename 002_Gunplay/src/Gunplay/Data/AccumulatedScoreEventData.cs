/*
 * Sent with GameEvent.CHECK_GAME_ACCUMULATED_SCORE: the game score reached so far.
 */
using EvtaRio.Library;

namespace Gunplay.Data
{
    public class AccumulatedScoreEventData : EventData
    {
        public int GameScore { get; private set; }

        public AccumulatedScoreEventData(int pGameScore)
        {
            GameScore = pGameScore;
        }
    }
}
