/*
 * Special sensor modes with explicit values 0 to 2. None is 0, the default.
 */
namespace TrueSync.Physics2D
{
    public enum BodySpecialSensor
    {
        None = 0,
        ActiveOnce = 1,
        ActiveAll = 2,
    }
}
