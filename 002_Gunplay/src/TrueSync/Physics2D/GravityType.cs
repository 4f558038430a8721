/*
 * Two gravity kinds, Linear 0 and DistanceSquared 1.
 */
namespace TrueSync.Physics2D
{
    public enum GravityType
    {
        Linear,
        DistanceSquared
    }
}
