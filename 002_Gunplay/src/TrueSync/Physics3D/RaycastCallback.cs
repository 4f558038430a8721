/*
 * Ray cast callback given the hit body, normal and fraction, returning bool.
 */
namespace TrueSync.Physics3D
{
    public delegate bool RaycastCallback(
        RigidBody body,
        TSVector normal,
        FP fraction);
}
