/*
 * 3D collision callback receiving both bodies, two points, a normal and an FP penetration.
 */
namespace TrueSync.Physics3D
{
    public delegate void CollisionDetectedHandler(
        RigidBody body1, 
        RigidBody body2, 
        TSVector point1, 
        TSVector point2, 
        TSVector normal, 
        FP penetration);
}
