/*
 * Joint kinds with explicit values 0 to 18. Unknown is 0, so an unset field reads as Unknown. The
 * Fixed variants occupy 12 to 18.
 */
namespace TrueSync.Physics2D
{
    public enum JointType
    {
        Unknown = 0,
        Revolute = 1,
        Prismatic = 2,
        Distance = 3,
        Pulley = 4,
        Gear = 5,
        Wheel = 6,
        Weld = 7,
        Friction = 8,
        Rope = 9,
        Motor = 10,
        Angle = 11,
        FixedMouse = 12,
        FixedRevolute = 13,
        FixedDistance = 14,
        FixedLine = 15,
        FixedPrismatic = 16,
        FixedAngle = 17,
        FixedFriction = 18,
    }
}
