/*
 * Time-of-impact result: a TOIOutputState and an FP value T.
 */
namespace TrueSync.Physics2D
{
    public struct TOIOutput
    {
        public TOIOutputState State;
        public FP T;
    }
}
