namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Defines a continuity when create curve keys.
    /// </summary>
    public enum CurveContinuity
    {
        /// <summary>
        /// This type of curve continuity will create smooth transition between curve segments.
        /// </summary>
        Smooth = 0,

        /// <summary>
        /// This type of curve continuity will create a stepped transition between curve segments.
        /// </summary>
        Step = 1,
    }
}
