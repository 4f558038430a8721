/*
 * Sent with GameEvent.GAME_TIME_UP and passed to the game-finish checks: whether the time is up.
 */
using EvtaRio.Library;

namespace Gunplay.Game
{
    public class GameTimeUpEventData : EventData
    {
        public bool IsTimeUp { get; private set; }

        public GameTimeUpEventData(bool pIsTimeUp)
        {
            IsTimeUp = pIsTimeUp;
        }
    }
}
