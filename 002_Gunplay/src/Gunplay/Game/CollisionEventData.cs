/*
 * Sent with GameEvent.COLLISION: the two simulators whose bodies overlap.
 */
using EvtaRio.Library;

namespace Gunplay.Game
{
    public class CollisionEventData : EventData
    {
        public PhysicalSimulator Current { get; private set; }
        public PhysicalSimulator Other { get; private set; }

        public CollisionEventData(PhysicalSimulator pCurrent, PhysicalSimulator pOther)
        {
            Current = pCurrent;
            Other = pOther;
        }
    }
}
