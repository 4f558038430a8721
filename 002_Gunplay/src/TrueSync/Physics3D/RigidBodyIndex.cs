/*
 * Body slot indices with explicit values: RigidBody1 is 0 and RigidBody2 is 1.
 */
namespace TrueSync.Physics3D
{
    public enum RigidBodyIndex
    {
        RigidBody1 = 0,
        RigidBody2 = 1,
    }
}
