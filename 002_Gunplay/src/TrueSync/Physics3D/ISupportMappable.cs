/*
 * Shape contract for support-mapping collision queries: a support point for a direction, and an
 * interior center, both returned through out parameters. The direction is passed by ref, so an
 * implementation that writes to it changes the caller's vector.
 */
namespace TrueSync.Physics3D
{
    public interface ISupportMappable
    {
        /// <summary>
        /// Support mapping function. Finds the point in the shape furthest away from the given direction.
        /// Must be implemented for every shape.
        /// </summary>
        /// <param name="direction">The direction.</param>
        /// <param name="result">The result.</param>
        void SupportMapping(ref TSVector direction, out TSVector result);

        /// <summary>
        /// Calculates the center. The center should be some point definitely
        /// inside the shape.
        /// </summary>
        /// <param name="center">The center.</param>
        void SupportCenter(out TSVector center);
    }
}
