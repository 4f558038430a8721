/*
 * Run by PhysicalUpdater after each physics step: every moving body that may not overlap others
 * is tested against the other such bodies (on layers it does not ignore); each overlap is raised
 * as GameEvent.COLLISION, which CollisionForwarder hands to the moving body's owner.
 */
using EvtaRio.Library;
using TrueSync;
using UnityEngine;

namespace Gunplay.Game
{
    public class CollisionScheduler
    {
        public void Update()
        {
            TrueSyncBaseBehaviour[] behaviours = Object.FindObjectsOfType<TrueSyncBaseBehaviour>();
            for (int i = 0; i < behaviours.Length; i++)
            {
                PhysicalSimulator current = behaviours[i].Simulator;
                if (current == null || current.Movement == null || !current.IsForbiddenOverlap)
                {
                    continue;
                }

                for (int j = 0; j < behaviours.Length; j++)
                {
                    PhysicalSimulator other = behaviours[j].Simulator;
                    if (j == i || other == null || !other.IsForbiddenOverlap || current.IgnoreCollisionLayer.Contains((byte)other.LayerIndex))
                    {
                        continue;
                    }

                    if (Overlaps(current, other))
                    {
                        EventCenter.Notify(GameEvent.COLLISION, new CollisionEventData(current, other));
                    }
                }
            }
        }

        private static bool Overlaps(PhysicalSimulator pCurrent, PhysicalSimulator pOther)
        {
            TSVector min = pCurrent.Movement.Position - pCurrent.CollisionBounds.Extents;
            TSVector max = pCurrent.Movement.Position + pCurrent.CollisionBounds.Extents;
            return min.x <= pOther.CollisionBounds.Max.x && max.x >= pOther.CollisionBounds.Min.x
                && min.z <= pOther.CollisionBounds.Max.z && max.z >= pOther.CollisionBounds.Min.z;
        }
    }
}
