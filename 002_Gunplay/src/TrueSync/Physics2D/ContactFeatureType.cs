/*
 * Byte-backed feature kinds whose values fit ContactFeature's TypeA and TypeB byte fields.
 */
namespace TrueSync.Physics2D
{
    internal enum ContactFeatureType : byte
    {
        Vertex = 0,
        Face = 1,
    }
}
