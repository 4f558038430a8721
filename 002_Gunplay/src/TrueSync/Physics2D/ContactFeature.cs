/*
 * Four bytes, an index and a type for each of two sides, describing a contact feature.
 */
namespace TrueSync.Physics2D
{
    public struct ContactFeature
    {
        public byte IndexA;
        public byte IndexB;
        public byte TypeA;
        public byte TypeB;
    }
}
