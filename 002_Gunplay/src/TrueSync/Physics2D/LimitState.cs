/*
 * Limit states valued 0 to 3. Inactive is the default.
 */
namespace TrueSync.Physics2D
{
    public enum LimitState
    {
        Inactive,
        AtLower,
        AtUpper,
        Equal,
    }
}
