/*
 * Makes the TrueSync simulator ignore collisions for layers 10 through 13, calling
 * SetIgnoreCollisionLayer once per layer.
 */
using Gunplay.Data;
using TrueSync;
using TrueSync.Physics3D;
using UnityEngine;

namespace Gunplay.Game
{
    public class CollisionUtility
    {
        public static void SetIgnoreCollisionAllStuff(PhysicalSimulator pSimulator)
        {
            for (byte layerIndex = 10; layerIndex < 14; ++layerIndex)
            {
                pSimulator.SetIgnoreCollisionLayer(layerIndex);
            }
        }
    }
}
