/*
 * Sent with GameEvent.PLAYER_FIRED: the owner id of the character that fired.
 */
using EvtaRio.Library;

namespace Gunplay.Game
{
    public class PlayerFiredEventData : EventData
    {
        public byte ControllerId { get; private set; }

        public PlayerFiredEventData(byte pControllerId)
        {
            ControllerId = pControllerId;
        }
    }
}
