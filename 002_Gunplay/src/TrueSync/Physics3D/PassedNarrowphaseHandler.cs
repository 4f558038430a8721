/*
 * Narrowphase callback. Point and normal arrive by ref, so the handler can alter them.
 */
namespace TrueSync.Physics3D
{
    public delegate bool PassedNarrowphaseHandler(
        RigidBody body1,
        RigidBody body2,
        ref TSVector point,
        ref TSVector normal,
        FP penetration);
}
