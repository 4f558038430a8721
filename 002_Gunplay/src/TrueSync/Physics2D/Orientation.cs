/*
 * Internal orientation kinds: CW 0, CCW 1, Collinear 2.
 */
namespace TrueSync.Physics2D
{
    internal enum Orientation
    {
        CW,
        CCW,
        Collinear,
    }
}
