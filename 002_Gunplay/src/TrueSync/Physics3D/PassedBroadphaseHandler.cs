/*
 * Broadphase pair callback whose bool result answers for the two entities.
 */
namespace TrueSync.Physics3D
{
    public delegate bool PassedBroadphaseHandler(
        IBroadphaseEntity entity1,
        IBroadphaseEntity entity2);
}
