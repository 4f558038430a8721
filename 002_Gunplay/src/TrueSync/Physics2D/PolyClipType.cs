/*
 * Internal clip operations with explicit values: Intersect 0, Union 1, Difference 2.
 */
namespace TrueSync.Physics2D
{
    internal enum PolyClipType
    {
        Intersect = 0,
        Union = 1,
        Difference = 2,
    }
}
