/*
 * Sent with GameEvent.CHANGED_CONTROL_PLAYER: the character the player now controls.
 */
using EvtaRio.Library;
using Gunplay.Game;

namespace Gunplay.Data
{
    public class ChangeControlPlayerEventData : EventData
    {
        public CharacterInputController CharController { get; private set; }

        public ChangeControlPlayerEventData(CharacterInputController pCharController)
        {
            CharController = pCharController;
        }
    }
}
