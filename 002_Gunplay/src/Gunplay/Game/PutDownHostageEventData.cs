/*
 * Sent with GameEvent.PUT_DOWN_HOSTAGE: where the hostage was put down, its camp and, when a
 * leader was carried, the leader itself.
 */
using EvtaRio.Library;
using TrueSync;

namespace Gunplay.Game
{
    public class PutDownHostageEventData : EventData
    {
        public TSVector KidnapperPosition { get; private set; }
        public byte HostageCamp { get; private set; }
        public BasedController Hostage { get; private set; }

        public PutDownHostageEventData(TSVector pKidnapperPosition, byte pHostageCamp, BasedController pHostage = null)
        {
            KidnapperPosition = pKidnapperPosition;
            HostageCamp = pHostageCamp;
            Hostage = pHostage;
        }
    }
}
