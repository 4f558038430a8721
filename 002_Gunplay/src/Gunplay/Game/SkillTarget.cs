/*
 * How an instant skill finds where it lands: along a fixed direction or on a tracked target.
 */
namespace Gunplay.Game
{
    public enum SkillTarget
    {
        FIXED_DIRECTION,
        TRACKING_TARGET,
    }
}
