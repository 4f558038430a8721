/*
 * Step timing data held in three FP fields.
 */
namespace TrueSync.Physics2D
{
    public struct TimeStep
    {
        public FP dt;
        public FP dtRatio;
        public FP inv_dt;
    }
}
