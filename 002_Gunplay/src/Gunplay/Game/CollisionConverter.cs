/*
 * Builds TrueSync TSBounds, either from a Unity BoxCollider's world bounds converted to TSVector
 * or from a TSCollider's center and bounds size.
 */
using UnityEngine;
using TrueSync;

namespace Gunplay.Game
{
    public class CollisionConverter
    {
        public static TSBounds ConvertToBounds(BoxCollider pCollider)
        {
            return new TSBounds(pCollider.bounds.center.ToTSVector(), pCollider.bounds.size.ToTSVector());
        }

        public static TSBounds ConvertToBounds(TSCollider pCollider)
        {
            return new TSBounds(pCollider.Center, pCollider.bounds.size);
        }
    }
}
