/*
 * Two battlefield kinds in Gunplay.Data: Normal at 0, Activity at 1.
 */
namespace Gunplay.Data
{
    public enum BattlefieldType {
        Normal,
        Activity
    }
}
