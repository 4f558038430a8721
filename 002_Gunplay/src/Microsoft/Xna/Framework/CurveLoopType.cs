namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Defines a type of curve loop for the region before the first key or after the last key in the curve.
    /// </summary>
    public enum CurveLoopType
    {
        /// <summary>
        /// Maintains the value of the nearest key. For example, the curve returns the y-value of the first key for all x-values less than the first key.
        /// </summary>
        Constant = 0,

        /// <summary>
        /// Copies the curve, starting at the opposite end.
        /// </summary>
        Cycle = 1,

        /// <summary>
        /// Copies the curve, starting at the opposite end and adding the offset of the last key.
        /// </summary>
        CycleOffset = 2,

        /// <summary>
        /// Makes the curve ping-pong between the first key and last keys.
        /// </summary>
        Oscillate = 3,

        /// <summary>
        /// Copies the tangent of the nearest key.
        /// </summary>
        Linear = 4,
    }
}
