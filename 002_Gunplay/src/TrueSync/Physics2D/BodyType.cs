/*
 * Body kinds with explicit values: Static 0, Kinematic 1, Dynamic 2. Static is the zero default.
 */
namespace TrueSync.Physics2D
{
    public enum BodyType
    {
        Static = 0,
        Kinematic = 1,
        Dynamic = 2,
    }
}
