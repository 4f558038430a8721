/*
 * Effect kinds fixed at 0 to 3: instant, buff, status, action.
 */
namespace Gunplay.Data
{
    public enum EffectType
    {
        Instant = 0,
        Buff = 1,
        Status = 2,
        Action = 3
    }
}
