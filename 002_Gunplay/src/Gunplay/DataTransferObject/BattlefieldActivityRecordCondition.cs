/*
 * Battlefield activity record condition with one explicitly valued member, 6.
 */
namespace Gunplay.DataTransferObject
{
    public enum BattlefieldActivityRecordCondition
    {
        TOP_PLAYER_JOIN = 6,
    }
}
