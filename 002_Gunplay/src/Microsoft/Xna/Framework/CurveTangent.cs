/*
 * Curve key tangent kinds with explicit values: Flat 0, Linear 1, Smooth 2.
 */
namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Defines a tangent type for curve key.
    /// </summary>
    public enum CurveTangent
    {
        Flat = 0,
        Linear = 1,
        Smooth = 2
    }
}
