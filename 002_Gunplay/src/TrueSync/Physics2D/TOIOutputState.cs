/*
 * Time-of-impact states with explicit values 0 to 4. Unknown is the default.
 */
namespace TrueSync.Physics2D
{
    public enum TOIOutputState
    {
        Unknown = 0,
        Failed = 1,
        Overlapped = 2,
        Touching = 3,
        Seperated = 4,
    }
}
