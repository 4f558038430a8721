/*
 * Parameterless callback raised through the ShapeUpdatedHandler signature.
 */
namespace TrueSync.Physics3D
{
    public delegate void ShapeUpdatedHandler();
}
