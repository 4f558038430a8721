/*
 * Sent with GameEvent.GAME_PLAY_ENEMY_DEAD: the character that died.
 */
using EvtaRio.Library;

namespace Gunplay.Game
{
    public class EnemyEventData : EventData
    {
        /// <summary>
        /// Set once by the constructor and read-only from outside, so every listener of the event
        /// sees the same character.
        /// </summary>
        public CharacterInputController DeadCharData { get; private set; }

        public EnemyEventData(CharacterInputController pDeadCharData)
        {
            DeadCharData = pDeadCharData;
        }
    }
}
