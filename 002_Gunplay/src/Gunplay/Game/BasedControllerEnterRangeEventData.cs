/*
 * Sent when a player's character enters or leaves the range of a leader, banner or vehicle: the
 * target controller and the character. The character's camp is read when asked, as the character
 * may be missing.
 */
using EvtaRio.Library;

namespace Gunplay.Game
{
    public class BasedControllerEnterRangeEventData : EventData
    {
        public BasedController Target { get; private set; }
        public CharacterInputController Controller { get; private set; }

        public byte PlayerCamp
        {
            get { return Controller.Camp; }
        }

        public BasedControllerEnterRangeEventData(BasedController pTarget, CharacterInputController pController)
        {
            Target = pTarget;
            Controller = pController;
        }
    }
}
