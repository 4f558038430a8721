/*
 * Equipment upgrade failure reasons valued 0 to 3. NONE is the zero default.
 */
namespace Gunplay.DataTransferObject
{
    public enum EquipUpgradeFailReasonType
    {
        NONE,
        UNLOCK_NOT_YET,
        LEVEL_MAX,
        NOT_ENOUGH_MATERIALS,
    }
}
