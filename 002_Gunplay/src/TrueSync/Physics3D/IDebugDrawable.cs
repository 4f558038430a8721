/*
 * Contract for objects that draw themselves through a supplied IDebugDrawer.
 */
namespace TrueSync.Physics3D
{
    public interface IDebugDrawable
    {
        void DebugDraw(IDebugDrawer drawer);
    }
}
