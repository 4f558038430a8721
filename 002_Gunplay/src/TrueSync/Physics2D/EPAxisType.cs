/*
 * Axis kinds valued 0 to 2. Unknown is 0, the default.
 */
namespace TrueSync.Physics2D
{
    public enum EPAxisType
    {
        Unknown = 0,
        EdgeA = 1,
        EdgeB = 2,
    }
}
