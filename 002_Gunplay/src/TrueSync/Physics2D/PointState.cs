/*
 * Point states valued 0 to 3. Null is the zero default.
 */
namespace TrueSync.Physics2D
{
    public enum PointState
    {
        Null,
        Add,
        Persist,
        Remove
    }
}
